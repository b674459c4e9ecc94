/*
 * Active skill with id 84, class -5, assignable at level 10. initialize parses magic through
 * Extrema after the base keys, and use returns true without acting.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Magic attack (SP) currently offensive from wizard
	public sealed class SkillInsaneSasta : Skill
	{
		public SkillInsaneSasta()
		{
			this._class				= -5;
			this._id				= 84;
			this._passive			= false;
			this._assignable_level	= 10;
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
