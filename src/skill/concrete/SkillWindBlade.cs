/*
 * Active attack with id 44, class 4, assignable at level 20. use runs one CharacterAttack on dst
 * with its damage bounds raised by the attack factor for the current level. The speed table,
 * parsed as Int32, is not read.
 */
using System.Collections;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Long range attack or too short, 5%, you are doomed to miss all your attacks.
	public sealed class SkillWindBlade : Skill
	{
		public SkillWindBlade()
		{
			this._class				= 4;
			this._id				= 44;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
			this.bind("System.Int32", "speed");
		}
		
		public override bool use(Player p, Character dst)
		{
			Character	src;
			double	value;
			
			src						= p.client.character;
			
			CharacterAttack	attack	= new CharacterAttack(src, dst);
			// Example: a factor of 0.35 raises min 20 to 27 and max 33 to 44, since 11.55
			// truncates to 11. A level with no entry makes the unbox throw.
			value					= (double)((Hashtable)this._effects["attack"])[p.actual_skill_level(this._id)];
			attack.attack_min		+= (int)(attack.attack_min * value);
			attack.attack_max		+= (int)(attack.attack_max * value);
			attack.execute();

			return true;
		}
	}
}
