/*
 * Passive skill with id 2, class -1, assignable at level 10. It binds only the base keys, and its
 * load does nothing.
 */
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Increases character's accuracy
	public sealed class SkillIncreaseAccuracy : Skill
	{
		public SkillIncreaseAccuracy()
		{
			this._class				= -1;
			this._id				= 2;
			this._passive			= true;
			this._assignable_level	= 10;
		}
		
		public override void load(PlayerStatusCalculator psc, Player p)
		{
		}
	}
}
