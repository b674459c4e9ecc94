/*
 * Active attack with id 29, class 2, assignable at level 10. use runs one CharacterAttack from the
 * caster to dst, with its damage range raised by the attack factor for the caster's current skill
 * level.
 */
using System.Collections;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Double hit but the second has 50% of the damage
	public sealed class SkillCrushingFall : Skill
	{
		public SkillCrushingFall()
		{
			this._class				= 2;
			this._id				= 29;
			this._passive			= false;
			this._assignable_level	= 10;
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
			// A level with no entry yields null, and unboxing null throws. Example: a factor of
			// 0.15 turns min 100 into 115 and max 150 into 172, since the fraction is truncated.
			value					= (double)((Hashtable)this._effects["attack"])[p.actual_skill_level(this._id)];
			attack.attack_min		+= (int)(attack.attack_min * value);
			attack.attack_max		+= (int)(attack.attack_max * value);
			attack.execute();
			
			return true;
		}
	}
}
