/*
 * Passive skill with id 24, class 2, assignable at level 20. It parses per-level dodge as Double
 * and keeps the base's empty load.
 */
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillFeatherStep : Skill
	{
		public SkillFeatherStep()
		{
			this._class				= 2;
			this._id				= 24;
			this._passive			= true;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "dodge");	
		}
	}
}
