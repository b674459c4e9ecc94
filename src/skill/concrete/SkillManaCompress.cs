/*
 * Active skill with id 35, class 3, assignable at level 20. initialize parses mp_cost_reduction as
 * Double after the base keys, and use returns true without applying it.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;
using jalbenex.serverpacket;

namespace jalbenex.skill.concrete
{
	///	Reduce next magic MP cost.
	public sealed class SkillManaCompress : Skill
	{
		public SkillManaCompress()
		{
			this._class				= 3;
			this._id				= 35;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "mp_cost_reduction");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
