/*
 * Self buff with id 63, class -3, assignable at level 10. use sends a SkillState packet for the
 * caster, sets the damage absortion flag from the second flag set, and queues a StatusChange
 * action. The parsed damage table and dst go unused here.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;
using jalbenex.serverpacket;

namespace jalbenex.skill.concrete
{
	public sealed class SkillDamageAbsortion : Skill
	{
		public SkillDamageAbsortion()
		{
			this._class				= -3;
			this._id				= 63;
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
			SkillState	skill_state;
			
			//	First, put the skill use state
			skill_state						= new SkillState();
			skill_state.character_id 		= p.client.character.id;
			skill_state.skill_id			= (uint)this.id;
			// The level comes from the p.skill entry for this id, not from actual_skill_level.
			skill_state.skill_level			= (ushort)(int)p.skill[this.id];
			p.client.connection.push_packet(skill_state);
			
			//	Activate damage absortion flag
			p.client.character.add_status_flag(Character.CharacterFlag2.cf_damage_absortion);

			//	Pushes the action for status notification and required updates
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			
			return true;
		}
	}
}
