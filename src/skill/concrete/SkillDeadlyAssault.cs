/*
 * Active attack with id 26, class 2, assignable at level 20. use performs a single CharacterAttack
 * on dst with its damage bounds scaled by the attack table. The durability values are parsed but
 * not read.
 */
using System.Collections;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Double hit equipment lose.
	public sealed class SkillDeadlyAssault : Skill
	{
		public SkillDeadlyAssault()
		{
			this._class				= 2;
			this._id				= 26;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
			this.bind("System.Double", "durability");
		}

		public override bool use(Player p, Character dst)
		{
			Character	src;
			double	value;
			
			src						= p.client.character;
			
			CharacterAttack	attack	= new CharacterAttack(src, dst);
			// The current skill level must have an entry, or the unbox fails. Example: a factor of
			// 0.5 lifts min 40 to 60 and max 55 to 82, since 27.5 is truncated to 27.
			value					= (double)((Hashtable)this._effects["attack"])[p.actual_skill_level(this._id)];
			attack.attack_min		+= (int)(attack.attack_min * value);
			attack.attack_max		+= (int)(attack.attack_max * value);
			attack.execute();
			
			return true;
		}
	}
}
