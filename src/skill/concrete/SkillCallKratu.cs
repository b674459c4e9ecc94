/*
 * Active skill with id 20, class 1, assignable from level 5. initialize parses attack and hp as
 * Double, and use returns true without reading them.
 */
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillCallKratu : Skill
	{
		public SkillCallKratu()
		{
			this._class				= 1;
			this._id				= 20;
			this._passive			= false;
			this._assignable_level	= 5;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
			this.bind("System.Double", "hp");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
