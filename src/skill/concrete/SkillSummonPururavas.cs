/*
 * Active skill with id 39, class 3, assignable at level 10. initialize parses magic as plain
 * Double, and use returns true without acting.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillSummonPururavas : Skill
	{
		public SkillSummonPururavas()
		{
			this._class				= 3;
			this._id				= 39;
			this._passive			= false;
			this._assignable_level	= 10;
		}

		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "magic");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
