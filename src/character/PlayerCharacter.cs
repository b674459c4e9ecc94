/*
 * Represents a character controlled by a connected player and keeps that player's client in step
 * with what the character can see and with its own stats. Visibility changes arrive through appear
 * and disappear for characters and dropped items, which only queue them; report_character_fov
 * later flushes the queues, sends the packets and updates the viewing tables. refresh rebuilds
 * every derived stat from class data, level, status values, weapon and PlayerStatusCalculator
 * bonuses, and stores the calculator for make_character_final_status. Movement, attacks and death
 * go out to viewing players, while health changes go to the owner and to teammates in view.
 */
using System;
using System.Collections;
using System.Data;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.connection;
using jalbenex.game;
using jalbenex.item;
using jalbenex.log;
using jalbenex.map;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.character
{
	public class PlayerCharacter : Character
	{
		/// <summary>
		/// Upper limits applied at the end of refresh; for the vs-element values, which
		/// make_character_final_status sends as bytes, the cap also keeps them inside a byte's
		/// range, though there is no lower bound.
		/// </summary>
		public const int MAX_CRITICAL_RATE = 75;
		public const int MAX_CANCEL_DAMAGE = 75;
		public const int MAX_VS_ELEMENT = 75;

		protected Player _player;
		protected PlayerCharacterClass _class_data;
		/// <summary>
		/// Set only by refresh; make_character_final_status reads it, so refresh must run at least
		/// once before that packet is built.
		/// </summary>
		protected PlayerStatusCalculator _status;
		protected int _cancel_damage;
		protected int _weight_max;
		protected int _absorb_mp;
		protected int _absorb_hp;
		protected int _absorb_fame;
		protected string _auction;
		protected Team _team;
		protected Interaction _interaction;

		/// <summary>
		/// Pending and current visibility sets keyed by character id; appear and disappear fill the
		/// pending ones, and report_character_fov moves them into _viewing_characters and
		/// _viewing_player_characters.
		/// </summary>
		protected Hashtable _appearing_characters;
		protected Hashtable _disappearing_characters;
		/// <summary>
		/// Subset of _viewing_characters holding only players, used by dispatch_player_viewers so
		/// packets fan out only to characters that have a client connection.
		/// </summary>
		protected Hashtable _viewing_player_characters;

		/// <summary>
		/// Same pending/current scheme for dropped items, keyed by item_id.
		/// </summary>
		protected Hashtable _disappearing_items;
		protected Hashtable _appearing_items;
		protected Hashtable _viewing_items;

		public Player player
        {
            get
            {
                return _player;
            }
        }

        public PlayerCharacterClass class_data
        {
            get
            {
                return _class_data;
            }            
        }

        public string auction
        {
            get
            {
                return _auction;
            }
            set
            {
                _auction = value;
            }
        }

        public Team team
        {
            get
            {
                return _team;
            }
        }

        public Interaction interaction
        {
            get
            {
                return _interaction;
            }
            set
            {
                _interaction = value;
            }
        }

		public Hashtable viewing_player_characters
        {
            get
            {
                return _viewing_player_characters;
            }
        }

		public Hashtable viewing_items
        {
            get
            {
                return _viewing_items;
            }
        }

        public PlayerCharacter(GameServer gs, int id, string name, Player p) 
            : base(gs, id, name)
        {			
			_player = p;

			_disappearing_characters = new Hashtable();
			_appearing_characters = new Hashtable();
			_viewing_player_characters = new Hashtable();

			_disappearing_items = new Hashtable();
			_appearing_items = new Hashtable();
			_viewing_items = new Hashtable();
		}

        /// <summary>
        /// The class data is looked up by the row's class id; a null lookup leaves _class_data
        /// null, and an id belonging to a non-player class makes the cast throw an
        /// InvalidCastException.
        /// </summary>
        public void load(DataRow r)
        {
            _hp = (int)r["hp"];
            _mp = (int)r["mp"];
            _name = (string)r["name"];            
            _character_class = (int)r["character_class"];
            _class_data = (PlayerCharacterClass)CharacterClasses.instance[_character_class];
        }

		public void save(jalbenex.database.Database database)
		{
		}

        /// <summary>
        /// Only queues the character; the client hears about it when report_character_fov runs, and
        /// a later call for the same id overwrites the queued entry.
        /// </summary>
        public sealed override void appear(Character c)
        {
            _appearing_characters[c.id] = c;
        }

		public sealed override void disappear(Character c)
        {
            _disappearing_characters[c.id] = c;
        }

		public void appear(DroppedItem di)
        {
            _appearing_items[di.item_id] = di;
        }

		public void disappear(DroppedItem di)
        {
            _disappearing_items[di.item_id] = di;
        }

        public void process_appearing_item(DroppedItem di)
        {
            appear(di);
            di.add_viewer(this);
        }

        public void process_disappearing_item(DroppedItem di)
        {
            disappear(di);
            di.remove_viewer(this);
        }

        public override void leave_area()
        {
            _area.leave(this);

            _area = null;

            foreach (DictionaryEntry de in _viewing_characters)
            {
                Character c = (Character)de.Value;
                process_disappearing_character(c);
            }

            _viewing_characters.Clear();

			// process_disappearing_item queues an item exit and unregisters this character from
			// the item; that queue survives the Clear below, so the next report_character_fov
			// still sends the exit packets.
			foreach (DictionaryEntry de in _viewing_items)
			{
				DroppedItem di = (DroppedItem)de.Value;
                process_disappearing_item(di);
            }

            _viewing_items.Clear();
        }

		public override void enter_area()
		{
			_area = _new_area;
			_new_area = null;

			// enter_area expects the caller to have set _new_area; it becomes _area and is
			// cleared. Unlike an NPC, a player is shown players, NPCs and dropped items in every
			// area of its field of view.
			_area.enter(this);
			_map_engine = _game_server.map_manager[_area.map_id];
			_fov = _game_server.map_manager[_area.map_id].
				retrieve_field_of_view(_area);

			foreach (MapArea ma in _fov)
			{
				foreach (DictionaryEntry de in ma.player_characters)
				{
					Character c = (Character)de.Value;
					process_appearing_character(c);
				}

				foreach (DictionaryEntry de in ma.non_player_characters)
				{
					Character c = (Character)de.Value;
					process_appearing_character(c);
				}

				foreach (DictionaryEntry de in ma.items)
				{
					DroppedItem di = (DroppedItem)de.Value;
					process_appearing_item(di);
				}
			}

			// A player who enters an area while dead is revived at full hp on arrival.
			if (_dead)
				revive();
		}

		public override void change_area(MapArea ma)
        {
			Hashtable disappear = new Hashtable();
			Hashtable appear = new Hashtable();

			// The delta is taken between the old _area and ma before any move, so _area may only
			// be replaced after the visibility work and the leave/enter pair.
			_map_engine.retrieve_delta_field_of_view(_area, ma, appear, disappear);

            // disappearance            
			foreach (DictionaryEntry de in disappear)
            {
                MapArea ar = (MapArea)de.Key;

                foreach (DictionaryEntry b in ar.player_characters)
                {
                    Character c = (Character)b.Value;
                    process_disappearing_character(c);                    
                }

                foreach (DictionaryEntry b in ar.non_player_characters)
                {
                    Character c = (Character)b.Value;
                    process_disappearing_character(c);                    
                }

				foreach (DictionaryEntry de2 in ar.items)
				{
					DroppedItem di = (DroppedItem)de2.Value;
					process_disappearing_item(di);
				}
            }

            // appearance
            foreach (DictionaryEntry de in appear)
            {
                MapArea ar = (MapArea)de.Key;

                foreach (DictionaryEntry b in ar.player_characters)
                {
                    Character c = (Character)b.Value;
                    process_appearing_character(c);                    
                }

                foreach (DictionaryEntry b in ar.non_player_characters)
                {
                    Character c = (Character)b.Value;
                    process_appearing_character(c);                    
                }

				foreach (DictionaryEntry de2 in ar.items)
				{
					DroppedItem di = (DroppedItem)de2.Value;
					process_appearing_item(di);
				}
            }
            
            
            _area.leave(this);            
            ma.enter(this);
            _area = ma;
        }        
        
		public override void report_character_fov()
        {
			// Exits are flushed before entries, so a character that left and came back within one
			// tick is removed and then re-added, ending up visible with a fresh entry packet and
			// profile.
			ClientConnection cc = _player.client.connection;

			// disappearance
            foreach (DictionaryEntry de in _disappearing_characters)
            {
                Character c = (Character)de.Value;

                cc.push_packet(c.make_character_exit());

                _viewing_characters.Remove(de.Key);
				_viewing_player_characters.Remove(de.Key);
            }

			_disappearing_characters.Clear();

			foreach (DictionaryEntry de in _disappearing_items)
			{
				DroppedItem di = (DroppedItem)de.Value;

				cc.push_packet(di.make_item_exit());

				_viewing_items.Remove(di.item_id);
			}

			_disappearing_items.Clear();

			// appearance
			foreach (DictionaryEntry de in _appearing_characters)
            {
                Character c = (Character)de.Value;

                // Each newly seen character costs an entry packet plus whatever its send_profile
                // pushes; for a monster or actor, that is a profile and a health packet.
                cc.push_packet(c.make_character_entry());
				c.send_profile(_player.client);

				_viewing_characters[c.id] = c;

				if (c is PlayerCharacter)
					_viewing_player_characters[c.id] = c;
            }

            _appearing_characters.Clear();

			foreach (DictionaryEntry de in _appearing_items)
			{
				DroppedItem di = (DroppedItem)de.Value;

				cc.push_packet(di.make_item_entry());

				_viewing_items[di.item_id] = di;
			}

			_appearing_items.Clear();
		}
        
        public override void report_movements()
        {
			if (_new_position != null)
			{
				CharacterPosition p = make_character_position(_new_position);

				// Only player viewers are sent the position, since an NPC has no client connection
				// to push to.
				foreach (DictionaryEntry de in _viewing_characters)
				{
					if (de.Value is PlayerCharacter)
					{
						PlayerCharacter c = (PlayerCharacter)de.Value;
						c.player.client.connection.push_packet(p);
					}
				}

				if (_team != null)
				{
					foreach (PlayerCharacter pc in _team.members)
					{
						// Team members on the same map who don't already view this character still
						// get the position; members in view were served by the loop above, so
						// nobody gets it twice, and a member with no area is skipped.
						if (pc != this && pc.area != null && pc.area.map_id == this.area.map_id &&
							!_viewing_characters.ContainsKey(pc.id))
						{
							pc.player.client.connection.push_packet(p);
						}
					}
				}
                
                _position = _new_position;
                _new_position = null;
            }
        }

		public override void refresh()
		{
			// The calculator is built from the client's current character and supplies the status
			// values, weapon and shift bonuses read below.
			PlayerStatusCalculator psc = new PlayerStatusCalculator(
				_player.client.character);

			PlayerCharacterClass pcc = (PlayerCharacterClass)CharacterClasses.instance[
				_character_class];

			// Per-level growth starts at level 1: a level 1 character gets none, and a level 5 one
			// gets 4 times each per-level value.
			int level_adjust = _player.character_level - 1;

			// default values
			_critical = pcc._critical_base;
			// These resets, with _critical above, keep bonuses from an earlier refresh from piling
			// up; every other derived value is rebuilt from base data below.
			_vs_fire = 0;
			_vs_lightning = 0;
			_vs_poison = 0;
			_vs_water = 0;

			_add_fire = 0;
			_add_water = 0;
			_add_lightning = 0;
			_add_poison = 0;

			_cancel_damage = 0;
			_absorb_mp = 0;
			_absorb_hp = 0;
			_absorb_fame = 0;

			_player.skill_revision.Clear();
			    
			psc.calculate_actual_status();

			// Fractional growth is truncated per term: with hp_base 100, 2.5 hp per level at level
			// 3, and 1.5 per sta with 11 sta, hp_max is 100 + 5 + 16 = 121.
			_hp_max = pcc._hp_base + (int)(pcc._hp_per_level * level_adjust) +
                (int)(pcc._hp_per_sta * psc._ssta);

			_mp_max = pcc._mp_base + (int)(pcc._mp_per_level * level_adjust) +
                (int)(pcc._mp_per_int * psc._sint);

			_defense = pcc._defense_base + (int)(pcc._defense_per_sta * psc._ssta);
			_accuracy = pcc._accuracy_base + (int)(pcc._accuracy_per_dex * psc._sdex);
			_dodge = pcc._dodge_base + (int)(pcc._dodge_per_dex * psc._sdex);
			_weight_max = pcc._weight_base + (int)(pcc._weight_per_sta * psc._ssta)
				+ (int)(pcc._weight_per_level * level_adjust);

			int raw_attack;            			
			// Without a weapon, attack is a single value from base and strength; with one, the
			// weapon's calculated attack is added to both ends of its prototype range, and the
			// weapon's accuracy is added on top.
			if (psc._weapon == null)
			{
				_attack_max = _attack_min = pcc._attack_base +
                (int)(pcc._attack_per_str * psc._sstr);
			}
			else
			{
				raw_attack = psc._weapon.calculate_attack(psc);
				_accuracy += psc._weapon.prototype._accuracy;
				_attack_min = psc._weapon.prototype._attack_min + raw_attack;
				_attack_max = psc._weapon.prototype._attack_max + raw_attack;
			}

			// Equipment, shifter and skill bonuses are gathered only after the base attack is set,
			// so the percentage shifts below scale the weapon-inclusive values.
			psc.calculate_equipments();
			psc.calculate_shifters();
			psc.calculate_skills();

			if (psc._shift_attack_p != 0)
			{
				// Example: attack 20-40 with a 25 percent shift becomes 25-50; a further flat
				// shift of 5 makes it 30-55, because flat shifts are added after percentages and
				// are not scaled. Each percentage part is truncated, so 25 percent of 7 adds 1.
				double r = psc._shift_attack_p / 100.0;
				_attack_max += (int)(r * _attack_max);
				_attack_min += (int)(r * _attack_min);
			}

			if (psc._shift_accuracy_p != 0)
			{
				_accuracy += (int)(psc._shift_accuracy_p / 100.0 * _accuracy);
			}

			if (psc._shift_dodge_p != 0)
			{
				_dodge += (int)(psc._shift_dodge_p / 100.0 * _dodge);
			}

			if (psc._shift_defense_p != 0)
			{
				_defense += (int)(psc._shift_defense_p / 100.0 * _defense);
			}

			if (psc._shift_hp_p != 0)
			{
				_hp_max += (int)(psc._shift_hp_p / 100.0 * _hp_max);
			}

			if (psc._shift_mp_p != 0)
			{
				_mp_max += (int)(psc._shift_mp_p / 100.0 * _mp_max);
			}

			_attack_max += psc._shift_attack;
			_attack_min += psc._shift_attack;
			_accuracy += psc._shift_accuracy;
			_dodge += psc._shift_dodge;
			_defense += psc._shift_defense;
			_hp_max += psc._shift_hp;
			_mp_max += psc._shift_mp;

			// set normal boundaries
			_critical = Math.Min(MAX_CRITICAL_RATE, _critical);
			// Along with the critical cap just above, only upper bounds are enforced here;
			// negative totals pass through unchanged.
			_cancel_damage = Math.Min(MAX_CANCEL_DAMAGE, _cancel_damage);
			_vs_fire = Math.Min(MAX_VS_ELEMENT, _vs_fire);
			_vs_lightning = Math.Min(MAX_VS_ELEMENT, _vs_lightning);
			_vs_poison = Math.Min(MAX_VS_ELEMENT, _vs_poison);
			_vs_water = Math.Min(MAX_VS_ELEMENT, _vs_water);

			// Current hp and mp are clamped to the new maxima, so losing a bonus can lower them,
			// while raising the maxima never refills them.
			if (_hp > _hp_max)
				_hp = _hp_max;

			if (_mp > _mp_max)
				_mp = _mp_max;

			_status = psc;

			// Every refresh is logged; clients in debug mode are also told the same numbers in
			// short form.
			LogFile.instance.add(new InfoEvent(_name + " - hp_max: " +
				_hp_max + ", mp_max: " + _mp_max + ", status: " + psc._sstr + "/" +
				psc._sdex + "/" + psc._ssta + "/" + psc._sint + ", att: " + _attack_min +
				"-" + _attack_max +	", acc: " + _accuracy + ", def: " + _defense +
				", ddg: " + _dodge));

			if (_player.client.debug_mode)
			{
				_player.client.tell("hp=" + _hp_max + " mp=" + _mp_max +
					" st=" + psc._sstr + "-" + psc._sdex + "-" + psc._ssta + "-" + psc._sint +
					" at=" + _attack_min + "-" + _attack_max + " ac=" + _accuracy +
					" df=" + _defense + " dg=" + _dodge);
			}
		}

		public override void use_skill(jalbenex.skill.Skill s, Character target)
        {
            // A player's skill is used through the Player object, unlike an NPC, which passes
            // itself.
            s.use(_player, target);
        }      

		public CharacterFinalStatus make_character_final_status(Client c)
		{
			CharacterFinalStatus cfs = new CharacterFinalStatus();

			// Values are cast to the packet's field widths, so an hp_max above 65535, for
			// instance, would wrap when cast to ushort.
			cfs.level = (byte)_player.character_level;
			cfs.hp_max = (ushort)_hp_max;
			cfs.mp_max = (ushort)_mp_max;
			cfs.status_str = (ushort)_status._sstr;			
			cfs.status_dex = (ushort)_status._sdex;
			cfs.status_sta = (ushort)_status._ssta;
			cfs.status_int = (ushort)_status._sint;
			cfs.fame = (uint)_player.fame;

			cfs.attack_min = (ushort)_attack_min;
			cfs.attack_max = (ushort)_attack_max;
			cfs.accuracy = (ushort)_accuracy;
			cfs.defense = (ushort)_defense;
			cfs.dodge = (ushort)_dodge;
			cfs.vs_fire = (byte)_vs_fire;
			cfs.vs_water = (byte)_vs_water;
			cfs.vs_lightning = (byte)_vs_lightning;
			cfs.vs_poison = (byte)_vs_poison;
			cfs.weight_max = (uint)_weight_max;
			cfs.data42 = 0x14;

			return cfs;
		}

		public override CharacterProfile make_character_profile()
		{
			CharacterProfile cp = new CharacterProfile();
            PlayerCharacterClass cc = (PlayerCharacterClass)CharacterClasses.instance[_character_class];
            
            cp.character_id = (ushort)_id;            
			cp.character_class = (ushort)_character_class;
			// Each equipment slot of the body container is read by slot index; an empty slot is
			// sent as 0xFFFF, otherwise the item prototype's id is sent.
			ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_body];
			ItemInstance ii;

			ii = ic[(int)ItemPrototype.EquipmentType.e_weapon];
            if (ii == null)
            {
				cp.equipment_weapon = 0xFFFF;
            }
            else
            {
				cp.equipment_weapon = (ushort)ii.prototype._id;
            }

			ii = ic[(int)ItemPrototype.EquipmentType.e_shield];
			if (ii == null)
			{
				cp.equipment_buckler = 0xFFFF;
			}
			else
			{
				cp.equipment_buckler = (ushort)ii.prototype._id;
			}

			ii = ic[(int)ItemPrototype.EquipmentType.e_body];
			if (ii == null)
			{
				cp.equipment_body = 0xFFFF;
			}
			else
			{
				cp.equipment_body = (ushort)ii.prototype._id;
			}

			ii = ic[(int)ItemPrototype.EquipmentType.e_head];
			if (ii == null)
			{
				cp.equipment_head = 0xFFFF;
			}
			else
			{
				cp.equipment_head = (ushort)ii.prototype._id;
			}

			ii = ic[(int)ItemPrototype.EquipmentType.e_arms];
			if (ii == null)
			{
				cp.equipment_arms = 0xFFFF;
			}
			else
			{
                cp.equipment_arms = (ushort)ii.prototype._id;
            }

			ii = ic[(int)ItemPrototype.EquipmentType.e_legs];
			if (ii == null)
			{
				cp.equipment_legs = 0xFFFF;
			}
			else
            {
				cp.equipment_legs = (ushort)ii.prototype._id;
            }
            
            cp.pos_x = (short)_position._x;
            cp.pos_y = (short)_position._y;
			cp.pos_z = (short)_position._z;
            cp.rotation = 0;
            cp.health = (ushort)_hp;
            cp.flag1 = _status_flag[0];
            cp.flag2 = _status_flag[1];
			cp.motion_speed = (byte)cc._movement_speed;
            cp.data39 = 14;
            cp.fame = 5;
            cp.data42 = 1;
            
            // Players mark their first profile with entry = 2, where NPC profiles use 1.
            if (this._first_entry)
            {   
                cp.entry = 2;
            }

            return cp;
        }            

        public override SkillUsing make_skill_using(jalbenex.skill.Skill s)
        {
            SkillUsing su = new SkillUsing();
            
            su.skill_id = (uint)s.id;
            su.source_character_id = _id;
			su.skill_level = (ushort)_player.actual_skill_level(s.id);
			return su;
        }

		public override void send_profile(Client c)
		{
			ClientConnection cc = c.connection;

			cc.push_packet(make_character_profile());

			// The auction text is sent as a chat line from this character, prefixed with '%', and
			// only when it is non-empty.
			if (_auction != null && _auction.Length != 0)
			{
				cc.push_packet(Chat.make_chat_packet(_id, _name, "%" + _auction));
			}

			// Team packets go out only through the leader's profile, so a viewer learns of a team
			// once per leader rather than once per member.
			if (_team != null && _team.leader == this)
			{
				cc.push_packet(_team.make_team_type());
				cc.push_packet(_team.make_team_status());
			}
		}            

        public override void die()
        {
            if (_dead)
                return;
            
            // Unlike a monster, a dead player is announced to viewing players at once and handed
            // to the game server's character manager rather than to the map engine.
            _dead = true;
            _hp = 0;
            dispatch_player_viewers(make_character_death());                
            _game_server.character_manager.add_dead(this);
        }

        public override void report_hp_change()
        {
            // The owner gets make_health, while teammates in view get the make_character_health
            // packet; teammates out of view get nothing.
            _player.client.connection.push_packet(make_health());

            if (_team != null)
            {
                CharacterHealth ch = make_character_health();

                foreach (PlayerCharacter pc in _team.members)
                {
                    if (pc != this && _viewing_characters.ContainsKey(pc.id))
                    {
                        pc.player.client.connection.push_packet(ch);
                    }
                }
            }
        }

        public void revive()
        {
            _dead = false;
            _hp = _hp_max;
            report_hp_change();
        }

        public override void dispatch_player_viewers(jalbenex.packet.Packet[] packets)
        {
            foreach (DictionaryEntry de in _viewing_player_characters)
            {
                PlayerCharacter c = (PlayerCharacter)de.Value;
                jalbenex.connection.ClientConnection conn = c.player.client.connection;
                
                foreach (jalbenex.packet.Packet p in packets)
                {
                    conn.push_packet(p);
                }
            }
        }

        public override void receive_attack(jalbenex.serverpacket.Attacking a)
        {
            // The attack goes to viewing players, then the new hp goes to the owner and visible
            // teammates.
            dispatch_player_viewers(a);
            report_hp_change();
        }

        public void join_team(Team t)
        {
            // Joining is ignored while already in a team; leave_team likewise does nothing without
            // one.
            if (_team != null)
                return;

            _team = t;
            _team.add_member(this);
        }

        public void leave_team()
        {
            if (_team == null)
                return;

            _team.remove_member(this);
            _team = null;
        }

        public void make_team()
        {
            // make_team and free_team only set or clear the reference, without the add_member and
            // remove_member calls that join_team and leave_team make.
            _team = new Team(this);
        }

        public void free_team()
        {
            _team = null;
        }
    }
}
