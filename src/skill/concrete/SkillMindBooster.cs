/*
 * Active skill with id 191, class -2, assignable from level 5. Unlike the buffs that set flags,
 * use only sends a SkillState packet with the caster's id, this skill's id and its level from
 * p.skill. It sets no flag, queues no StatusChange and reads neither the parsed hp nor the mp
 * table.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;
using jalbenex.serverpacket;

namespace jalbenex.skill.concrete
{
	///	Recovers HP, MP.
	public sealed class SkillMindBooster : Skill
	{
		public SkillMindBooster()
		{
			this._class				= -2;
			this._id				= 191;
			this._passive			= false;
			this._assignable_level	= 5;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "hp");
			this.bind("System.Double", "mp");
		}
		
		public override bool use(Player p, Character dst)
		{
			SkillState	skill_state;
			
			//	First, put the skill use state
			skill_state						= new SkillState();
			skill_state.character_id 		= p.client.character.id;
			skill_state.skill_id			= (uint)this.id;
			skill_state.skill_level			= (ushort)(int)p.skill[this.id];
			p.client.connection.push_packet(skill_state);
			
			return true;
		}
	}
}
