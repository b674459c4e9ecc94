/*
 * Self buff with id 13, class 1, assignable at level 20. use sends the client a SkillState packet,
 * adds the life up flag to the caster, then queues a StatusChange action. The hp table parsed as
 * Double is not read in use.
 */
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;
using jalbenex.serverpacket;

namespace jalbenex.skill.concrete
{
	public sealed class SkillLifeUp : Skill
	{
	public SkillLifeUp()
		{
			this._class				= 1;
			this._id				= 13;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "hp");
		}
		
		public override bool use(Player p, Character dst)
		{
			SkillState	skill_state;
			
			//	First, put the skill use state
			skill_state						= new SkillState();
			skill_state.character_id 		= p.client.character.id;
			skill_state.skill_id			= (uint)this.id;
			// The level in the packet comes from p.skill, not actual_skill_level.
			skill_state.skill_level			= (ushort)(int)p.skill[this.id];
			p.client.connection.push_packet(skill_state);
			
			//	Activate life up flag
			p.client.character.add_status_flag(Character.CharacterFlag1.cf_life_up);

			//	Pushes the action for status notification and required updates
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			
			return true;
		}
	}
}
