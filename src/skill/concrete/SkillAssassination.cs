/*
 * Active skill with id 72, class -4, assignable at level 10. initialize parses per-level attack
 * values as Double, but use ignores them and returns true.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	10% probability to one-hit.
	public sealed class SkillAssassination : Skill
	{
		public SkillAssassination()
		{
			this._class				= -4;
			this._id				= 72;
			this._passive			= false;
			this._assignable_level	= 10;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}		
	}
}
