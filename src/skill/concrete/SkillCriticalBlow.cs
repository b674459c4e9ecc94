/*
 * Passive skill with id 18, class 1, assignable at level 20. initialize parses per-level critical
 * as Double, and load leaves the status calculator untouched.
 */
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillCriticalBlow : Skill
	{
		public SkillCriticalBlow()
		{
			this._class				= 1;
			this._id				= 18;
			this._passive			= true;
			this._assignable_level	= 20;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "critical");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}
}
