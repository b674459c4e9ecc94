/*
 * Supplies the behaviour shared by actors and monsters: area entry and exit, field-of-view
 * bookkeeping, movement broadcast and a per-tick process hook. An NPC tracks only player
 * characters as viewers: enter_area and change_area walk just the player_characters of each area,
 * and appear and disappear update _viewing_characters at once instead of queuing as players do.
 * Packets about the NPC go straight to each viewing player's connection, and process runs whatever
 * activity the subclasses set in report_character_fov.
 */
using System.Collections;
using jalbenex.character.activity;
using jalbenex.game;
using jalbenex.packet;
using jalbenex.map;

namespace jalbenex.character
{
	public abstract class NonPlayerCharacter : Character
	{
		public const int NPC_MOVEMENT_SPEED = 8;
        public const int NPC_REACTION_TIME_MIN = 100;

        protected NPCActivity _activity;

		public abstract CharacterEntry npc_entry
        {
            get;
        }
        
        public NPCActivity activity
        {
            get
            {
                return _activity;
            }
            set
            {
                _activity = value;
            }
        }

        public NonPlayerCharacter(GameServer gs, int id, string name) 
            : base(gs, id, name)
        {
        }

        /// <summary>
        /// Each viewer is told through disappear, which for a player queues an exit packet sent on
        /// its next report_character_fov; the list is then emptied because the NPC is no longer in
        /// any area.
        /// </summary>
        public override void leave_area()
        {
            _area.leave(this);

            _area = null;

            foreach (DictionaryEntry de in _viewing_characters)
            {
                Character c = (Character)de.Value;
                c.disappear(this);
            }

            _viewing_characters.Clear();            
        }

        public override void enter_area()
        {
            _area = _new_area;
            _new_area = null;

            _area.enter(this);
            _map_engine = _game_server.map_manager[_area.map_id];
            // The field of view is the set of areas around _area; only the players in them are
            // processed, matching the player-only viewer list.
            _fov = _game_server.map_manager[_area.map_id].
				retrieve_field_of_view(_area);

            foreach (MapArea ma in _fov)
            {
                foreach (DictionaryEntry de in ma.player_characters)
                {
                    Character c = (Character)de.Value;
                    process_appearing_character(c);
                }
            }            
        }

        public override void appear(Character c)
        {
            _viewing_characters[c.id] = c;
        }

        public override void disappear(Character c)
        {
            _viewing_characters.Remove(c.id);
        } 

        public override void change_area(MapArea ma)
        {
			Hashtable disappear = new Hashtable();
			Hashtable appear = new Hashtable();

			// The delta is computed while _area still holds the old area, which is why _area is
			// reassigned only after the leave and enter calls at the end.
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
            }
            
            
            _area.leave(this);            
            ma.enter(this);
            _area = ma;
        }        

        public override void report_movements()
        {
            if (_new_position != null)
            {
                jalbenex.serverpacket.CharacterPosition p = make_character_position(_new_position);

                // The cast to PlayerCharacter relies on every viewer being a player, which holds
                // while appear is only fed from player lists as in enter_area and change_area.
                foreach (DictionaryEntry b in _viewing_characters)
                {
                    PlayerCharacter c = (PlayerCharacter)b.Value;
                    c.player.client.connection.push_packet(p);                
                }
                
                // The new position is committed only after it has been broadcast; with no pending
                // move, nothing is sent.
                _position = _new_position;
                _new_position = null;
            }
        }

        public virtual void process()
        {
            // A dead NPC, one with no activity (nobody in view), or an activity that reports
            // itself not runnable is skipped for this tick.
            if (_dead || _activity == null || !_activity.runnable)
                return;
            
            _activity.run();
        }

        public override void dispatch_player_viewers(jalbenex.packet.Packet[] packets)
        {
            foreach (DictionaryEntry de in _viewing_characters)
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
            // Viewers get the attack first and then the target's updated health.
            jalbenex.packet.Packet[] pa = new jalbenex.packet.Packet[2]
            {
                a, 
                make_character_health()
            };

            dispatch_player_viewers(pa);
        }

        public override void use_skill(jalbenex.skill.Skill s, Character target)
        {
            s.use(this, target);
        }
	}
}
