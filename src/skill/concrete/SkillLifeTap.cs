using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Steals from an enemy the amount of damage done and adds to own HP.
	public sealed class SkillLifeTap : Skill
	{
		/// <summary>
		/// Active skill with id 22 and class 2, level limit 20.
		/// </summary>
		public SkillLifeTap()
		{
			this._class				= 2;
			this._id				= 22;
			this._passive			= false;
			this._assignable_level	= 20;
		}

		public override void initialize()
		{
			base.initialize();
			// The damage and drain tables are both required, and an absent table fails on null.
			this.bind("System.Double", "damage");
			this.bind("System.Double", "drain");
		}
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
