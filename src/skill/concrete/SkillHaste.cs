using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.character;
using jalbenex.game;
using jalbenex.serverpacket;

namespace jalbenex.skill.concrete
{
	///	Increases both accuracy and speed, and decreases defense.
	public sealed class SkillHaste : Skill
	{
		/// <summary>
		/// Active skill with id 21 and class 2, level limit 20. Using it notifies the client and
		/// sets the haste flag.
		/// </summary>
		public SkillHaste()
		{
			this._class				= 2;
			this._id				= 21;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("System.Double", "accuracy");
			// Speed is bound as an integer while accuracy is a double, so speed entries must not
			// carry decimals.
			this.bind("System.Int32", "speed");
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
			
			//	Activate haste flag
			p.client.character.add_status_flag(Character.CharacterFlag1.cf_haste);

			//	Pushes the action for status notification and required updates
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			
			return true;
		}
	}
}
