/*
 * Passive skill with id 5, class -1, assignable at level 10. initialize parses per-level mp as
 * Double, but load is empty, so nothing applies it here.
 */
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Recharges character's MP.
	public sealed class SkillManaRecharge : Skill
	{
		public SkillManaRecharge()
		{
			this._class				= -1;
			this._id				= 5;
			this._passive			= true;
			this._assignable_level	= 10;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "mp");
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}	
}
