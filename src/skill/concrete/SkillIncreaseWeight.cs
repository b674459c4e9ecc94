/*
 * Passive skill with id 1, class -1, assignable at level 10. initialize parses per-level weight as
 * Double, but the empty load applies nothing to the status calculator.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Increases character's max weight.
	public sealed class SkillIncreaseWeight : Skill
	{
		public SkillIncreaseWeight()
		{
			this._class				= -1;
			this._id				= 1;
			this._passive			= true;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "weight");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
