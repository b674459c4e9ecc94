/*
 * Active attack with id 11, class 1, assignable at level 20. use executes one CharacterAttack on
 * dst, with both bounds of its damage range increased by the attack factor for the current skill
 * level.
 */
using System.Collections;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Magic attack that hits accordining to the sui pizarra.
	public sealed class SkillManaCrush : Skill
	{
		public SkillManaCrush()
		{
			this._class				= 1;
			this._id				= 11;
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
			// Example: a factor of 0.25 lifts min 41 to 51 (10.25 truncated) and max 60 to 75. A
			// level with no entry makes the unbox throw.
			value					= (double)((Hashtable)this._effects["attack"])[p.actual_skill_level(this._id)];
			attack.attack_min		+= (int)(attack.attack_min * value);
			attack.attack_max		+= (int)(attack.attack_max * value);
			attack.execute();
			
			return true;
		}
	}
}
