using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Stop all enemies, involving the target, with more than 5 meters with 10% probability.
	public sealed class SkillBurst : Skill
	{
		public SkillBurst()
		{
			// Active skill with id 27 and class 2, level limit 20. It binds no effects beyond the
			// shared ones.
			this._class				= 2;
			this._id				= 27;
			this._passive			= false;
			this._assignable_level	= 20;
		}

		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
