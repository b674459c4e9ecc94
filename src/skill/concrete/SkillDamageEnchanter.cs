using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;
using jalbenex.serverpacket;

namespace jalbenex.skill.concrete
{
	///	Increases your left hand damage
	public sealed class SkillDamageEnchanter : Skill
	{
		public SkillDamageEnchanter()
		{
			// Active skill with id 71 and class -4, level limit 10. Using it sets a flag from the
			// second flag set.
			this._class				= -4;
			this._id				= 71;
			this._passive			= false;
			this._assignable_level	= 10;
		}

		public override void initialize()
		{
			base.initialize();
			// The attack table holds integers here, unlike the other attack tables, which hold
			// doubles.
			this.bind("System.Int32", "attack");
		}
		
		public override bool use(Player p, Character dst)
		{
			SkillState	skill_state;
			
			//	First, put the skill use state
			skill_state						= new SkillState();
			skill_state.character_id 		= p.client.character.id;
			skill_state.skill_id			= (uint)this.id;
			// The stored level is unboxed as an int and then narrowed to ushort, and a missing
			// entry throws here.
			skill_state.skill_level			= (ushort)(int)p.skill[this.id];
			p.client.connection.push_packet(skill_state);
			
			//	Activate damage enchanter flag
			p.client.character.add_status_flag(Character.CharacterFlag2.cf_damage_enchanter);

			//	Pushes the action for status notification and required updates
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			
			return true;
		}
	}
}
