/*
 * Passive skill with id 3, class -1, assignable at level 10. It binds only the base keys, and load
 * is empty.
 */
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Add dodge.
	public sealed class SkillIncreaseDodge : Skill
	{
		public SkillIncreaseDodge()
		{
			this._class				= -1;
			this._id				= 3;
			this._passive			= true;
			this._assignable_level	= 10;
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}
}
