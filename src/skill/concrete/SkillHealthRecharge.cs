/*
 * Passive skill with id 4, class -1, assignable at level 10. initialize parses per-level hp as
 * Double, and load is empty, so nothing applies it here.
 */
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Recharges character's HP.
	public sealed class SkillHealthRecharge : Skill
	{
		public SkillHealthRecharge()
		{
			this._class				= -1;
			this._id				= 4;
			this._passive			= true;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "hp");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
