/*
 * Active skill with id 42, class 4, assignable at level 20. initialize parses per-level defense as
 * Double, and use returns true without applying anything.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Increases enemies aggresivity within the radius range.
	public sealed class SkillShoutOfAngry : Skill
	{
		public SkillShoutOfAngry()
		{
			this._class				= 4;
			this._id				= 42;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "defense");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
