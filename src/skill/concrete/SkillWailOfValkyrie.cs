/*
 * Active skill with id 28, class 2, assignable at level 20. initialize parses magic through
 * Extrema and rate as Double, and use returns true without reading either.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Heavy spell to stop enemy.
	public sealed class SkillWailOfValkyrie : Skill
	{
		public SkillWailOfValkyrie()
		{
			this._class				= 2;
			this._id				= 28;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("jalbenex.skill.Extrema", "magic");
			this.bind("System.Double", "rate");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
