/*
 * Passive skill with id 10, class -1, assignable at level 10. initialize parses per-level magic as
 * Double, and load is empty, so nothing reaches the status calculator.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Increases magic when equipped with a staff item.
	public sealed class SkillStaffMastery : Skill
	{
		public SkillStaffMastery()
		{
			this._class				= -1;
			this._id				= 10;
			this._passive			= true;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "magic");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
