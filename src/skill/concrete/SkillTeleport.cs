/*
 * Active skill with id 38, class 3, assignable at level 20. It binds only the base keys, and use
 * returns true.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillTeleport : Skill
	{
		public SkillTeleport()
		{
			this._class				= 3;
			this._id				= 38;
			this._passive			= false;
			this._assignable_level	= 20;
		}

		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
