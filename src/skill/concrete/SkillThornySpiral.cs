/*
 * Active attack with id 43, class 4, assignable at level 20. use reads both the attack and the
 * accuracy factor for the caster's current level, then raises the damage range and the accuracy of
 * one CharacterAttack on dst before executing it.
 */
using System.Collections;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Greedy. Moves around the victim adding attacks.
	public sealed class SkillThornySpiral : Skill
	{
		public	SkillThornySpiral()
		{
			this._class				= 4;
			this._id				= 43;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "attack");
			this.bind("System.Double", "accuracy");
		}
		
		public override bool use(Player p, Character dst)
		{
			Character			src;
			int					level;
			double				attack_factor;
			double				accuracy_factor;
			
			src						= p.client.character;
			// The level is read once and reused for both tables, so each table needs an entry for
			// it, or the unbox throws.
			level					= p.actual_skill_level(this.id);
			attack_factor			= (double)((Hashtable)this._effects["attack"])[level];
			accuracy_factor			= (double)((Hashtable)this._effects["accuracy"])[level];
			
			CharacterAttack	attack	= new CharacterAttack(src, dst);
			
			attack.attack_min		+= (int)(attack.attack_min * attack_factor);
			attack.attack_max		+= (int)(attack.attack_max * attack_factor);
			// Accuracy grows by the same truncating rule. Example: 80 with a factor of 0.1 becomes
			// 88, and 75 with 0.05 becomes 78.
			attack.accuracy			+= (int)(attack.accuracy * accuracy_factor);
			attack.execute();
			
			return true;
		}
	}
}
