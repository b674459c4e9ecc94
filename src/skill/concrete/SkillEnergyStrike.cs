/*
 * Active attack with id 41, class 4, assignable at level 20. use builds a CharacterAttack from the
 * caster to dst, raises both damage bounds by the attack factor for the current level, and
 * executes it.
 */
using System.Collections;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	public sealed class SkillEnergyStrike : Skill
	{
		public SkillEnergyStrike()
		{
			this._class				= 4;
			this._id				= 41;
			this._passive			= false;
			this._assignable_level	= 20;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
		}
		
		public override bool use(Player p, Character dst)
		{
			Character	src;
			double	value;
			
			src						= p.client.character;
			
			CharacterAttack	attack	= new CharacterAttack(src, dst);
			// Example: with a factor of 0.3, min 10 becomes 13 and max 17 becomes 22, because 5.1
			// truncates to 5. A level missing from the table makes the unbox throw.
			value					= (double)((Hashtable)this._effects["attack"])[p.actual_skill_level(this._id)];
			attack.attack_min		+= (int)(attack.attack_min * value);
			attack.attack_max		+= (int)(attack.attack_max * value);
			attack.execute();
			return true;
		}
	}
}
