/*
 * Passive skill with id 6, class -1, assignable at level 10. initialize parses attack and accuracy
 * as Double, but the empty load leaves them unapplied.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Increases attack when equipped with a two hand weapon.
	public sealed class SkillTwoHandMastery : Skill
	{
		public SkillTwoHandMastery()
		{
			this._class				= -1;
			this._id				= 6;
			this._passive			= true;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
			this.bind("System.Double", "accuracy");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
