/*
 * Builds a non-player actor from an ActorEntry. The constructor copies the entry's class id and
 * hp, and send_profile pushes a profile and a health packet to one client. report_character_fov
 * starts a Wander activity while any character views the actor and drops it when none does, so
 * NonPlayerCharacter.process has nothing to run for an unwatched actor.
 */
using jalbenex.character.activity;
using jalbenex.game;
using jalbenex.map;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.character
{
    public class ActorCharacter : NonPlayerCharacter
    {
        protected ActorEntry _actor_entry;

        public ActorEntry actor_entry
        {
            get
            {
                return _actor_entry;
            }
        }

        public override map.CharacterEntry npc_entry
        {
            get
            {
                return _actor_entry;
            }
        }

        /// <summary>
        /// The entry's hp serves as both current and maximum hp, so a fresh actor starts at full
        /// health.
        /// </summary>
        public ActorCharacter(GameServer gs, int id, ActorEntry ae) 
            : base(gs, id, ae._name)
        {
            _actor_entry = ae;
            _character_class = _actor_entry._character_id;
            _hp = _hp_max = _actor_entry._hp;            
        }

        public override void send_profile(Client c)
        {
            c.connection.push_packet(make_character_profile());
            c.connection.push_packet(make_character_health());
        }

        public override CharacterProfile make_character_profile()
        {
            CharacterProfile c = new CharacterProfile();
            
            c.character_id = (ushort)_id;            
            c.character_class = (ushort)_character_class;            
            c.equipment_weapon = 0x0004;
            c.pos_x = (short)_position._x;
            c.pos_y = (short)_position._y;
            c.pos_z = -2000;
            c.rotation = 0;
            c.health = (ushort)_hp;
            c.flag1 = _status_flag[0];
            c.flag2 = _status_flag[1];
            c.motion_speed = NonPlayerCharacter.NPC_MOVEMENT_SPEED;
            c.data39 = 0x0E;

            // Only the first profile after spawning carries entry = 1; later profiles leave entry
            // at its default.
            if (this._first_entry)
            {   
                c.entry = 1;
            }

            return c;
        }

        public override void report_character_fov()
        {
            if (_viewing_characters.Count > 0)
            {
                _map_engine.characters.add_active(this);

                // An existing activity is kept, so repeated reports while the actor is viewed
                // don't restart the wandering.
                if (_activity == null)
                    _activity = new Wander(this);
            }
            else
            {
                if (_activity != null)
                    _activity = null;
            }
        }        
    }
}
