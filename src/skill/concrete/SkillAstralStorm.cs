/*
 * Active skill with id 37, class 3, assignable at level 20. initialize parses magic through
 * Extrema after the base keys, and use just returns true.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Magic attack (SP)
	public sealed class SkillAstralStorm : Skill
	{
		public SkillAstralStorm()
		{
			this._class				= 3;
			this._id				= 37;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("jalbenex.skill.Extrema", "magic");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
