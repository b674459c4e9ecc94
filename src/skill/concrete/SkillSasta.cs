/*
 * Active skill with id 40, class 3, assignable from level 5. Its magic entries are parsed as plain
 * Double rather than Extrema, and use returns true.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillSasta : Skill
	{
		public SkillSasta()
		{
			this._class				= 3;
			this._id				= 40;
			this._passive			= false;
			this._assignable_level	= 5;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "magic");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
