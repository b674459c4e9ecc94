/*
 * Active skill with id 30, class 2, assignable from level 5. It binds only the base keys, and use
 * returns true without acting.
 */
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Lures the victim described aggresivity.
	public sealed class SkillShadow : Skill
	{
		public SkillShadow()
		{
			this._class				= 2;
			this._id				= 30;
			this._passive			= false;
			this._assignable_level	= 5;
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
