/*
 * Active skill with id 12, class 1, assignable at level 20. initialize parses per-level hp through
 * Extrema, and use returns true without reading it.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillMinorHealing : Skill
	{
		public SkillMinorHealing()
		{
			this._class				= 1;
			this._id				= 12;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("jalbenex.skill.Extrema", "hp");
		}
		
		public override bool use(Player p, Character dst)
		{			
			return true;
		}
	}
}
