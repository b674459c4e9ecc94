/*
 * Passive skill with id 8, class -1, assignable at level 10. initialize parses defense and dodge
 * as Double, but load is empty, so the status calculator gains nothing from them.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Increatest defense when equipped with an one-hand weapon.
	public sealed class SkillShieldMastery : Skill
	{
		public SkillShieldMastery()
		{
			this._class				= -1;
			this._id				= 8;
			this._passive			= true;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "defense");
			this.bind("System.Double", "dodge");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
