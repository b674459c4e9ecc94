/*
 * Active attack with id 61, class -3, assignable at level 10. use runs one CharacterAttack on dst,
 * scaling its damage range by a per-level factor.
 */
using System.Collections;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Damages and something.
	public sealed class SkillMortalCrush : Skill
	{
		public SkillMortalCrush()
		{
			this._class				= -3;
			this._id				= 61;
			this._passive			= false;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "damage");
		}
		
		public override bool use(Player p, Character dst)
		{
			Character	src;
			double	value;
			
			src						= p.client.character;
			
			CharacterAttack	attack	= new CharacterAttack(src, dst);
			// The damage table is read here, not attack. Example: a factor of 0.2 turns min 50
			// into 60 and max 73 into 87, since 14.6 truncates to 14.
			value					= (double)((Hashtable)this._effects["damage"])[p.actual_skill_level(this._id)];
			attack.attack_min		+= (int)(attack.attack_min * value);
			attack.attack_max		+= (int)(attack.attack_max * value);
			attack.execute();
			return true;
		}
	}
}
