/*
 * Builds a hostile non-player character from a MonsterEntry. Like the actor, it copies class id
 * and hp from its entry and registers itself with the map engine while viewed, but the activity it
 * starts is SearchEnemy. It adds range checks: can_see and can_attack test a point against the
 * current position using _fov_range and _attack_range. Death only marks the monster and hands it
 * to the map engine's dead list; no death packet is sent from here.
 */
using jalbenex.character.activity;
using jalbenex.game;
using jalbenex.map;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.character
{
	public class MonsterCharacter : NonPlayerCharacter
	{
		protected MonsterEntry _monster_entry;
        /// <summary>
        /// Both ranges stay 0 until set through their properties, since the constructor leaves them
        /// alone.
        /// </summary>
        protected int _attack_range;
        protected int _fov_range;

		public MonsterEntry monster_entry
        {
            get
            {
                return _monster_entry;
            }            
        }            

        public override map.CharacterEntry npc_entry
        {
            get
            {
                return _monster_entry;
            }
        }        

        public int attack_range
        {
            get
            {
                return _attack_range;
            }
            set
            {
                _attack_range = value;
            }
        }

        public int fov_range
        {
            get
            {
                return _fov_range;
            }
            set
            {
                _fov_range = value;
            }
        }

        public MonsterCharacter(GameServer gs, int id, MonsterEntry me) 
            : base(gs, id, me._name)
        {
			_monster_entry = me;
            _character_class = _monster_entry._character_id;
            _hp = _hp_max = _monster_entry._hp;            
        }

        public override void report_character_fov()
        {
            if (_viewing_characters.Count > 0)
            {
                _map_engine.characters.add_active(this);

                if (_activity == null)
                    _activity = new SearchEnemy(this);
            }
            else
            {
                if (_activity != null)
                    _activity = null;
            }
        }

        public override void send_profile(Client c)
        {
            c.connection.push_packet(make_character_profile());   
            c.connection.push_packet(make_character_health());	
        }

        public override CharacterProfile make_character_profile()
        {
            // Unlike the actor profile, no weapon is set, so equipment_weapon keeps its default.
            CharacterProfile c = new CharacterProfile();      
			c.character_id = (ushort)_id;
			c.character_class = (ushort)_character_class;            
            c.pos_x = (short)_position._x;
            c.pos_y = (short)_position._y;
            c.pos_z = -2000;
            c.rotation = 0;
            c.health = (ushort)_hp;
            c.flag1 = _status_flag[0];
            c.flag2 = _status_flag[1];

			if (_first_entry)
            {   
                c.entry = 1;
            }

            c.motion_speed = NonPlayerCharacter.NPC_MOVEMENT_SPEED;
            c.data39 = 0x0E;

            return c;
        }

        public override void die()
        {
            // The guard keeps a second lethal hit from adding the monster to the dead list twice.
            if (_dead)
                return;

            _hp = 0;            
            _dead = true;
            _map_engine.characters.add_dead(this);
       }

        /// <summary>
        /// Both overloads compare against the committed _position, not a pending _new_position, so
        /// a move queued this tick counts only after report_movements commits it.
        /// </summary>
        public bool can_see(Position p)
        {
            return _position.in_region(p._x, p._y, _fov_range);
        }

        public bool can_see(int x, int y)
        {
            return _position.in_region(x, y, _fov_range);
        }

        public bool can_attack(Position p)
        {
            return _position.in_region(p._x, p._y, _attack_range);
        }

        public bool can_attack(int x, int y)
        {
            return _position.in_region(x, y, _attack_range);
        }
    }
}
