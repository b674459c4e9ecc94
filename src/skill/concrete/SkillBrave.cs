/*
 * Passive skill with id 16, class 1, assignable at level 20. initialize parses per-level attack as
 * Double, but load is empty, so nothing applies it here.
 */
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillBrave : Skill
	{
		public SkillBrave()
		{
			this._class				= 1;
			this._id				= 16;
			this._passive			= true;
			this._assignable_level	= 20;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
