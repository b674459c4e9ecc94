/*
 * Holds one connected player's session and turns its requests into game changes and reply packets.
 * A session moves through ClientState: news goes out on the first network pass, then come login,
 * character selection, map loading and play, and it ends in cs_terminated, when the client is
 * removed from the client manager. process_network dispatches queued packets to PacketHandler each
 * tick. The request methods check input against the player's own containers and the characters and
 * items in view; much inconsistent input kicks the client, refused actions get a reply with flag
 * 1, and world changes are queued to the action manager rather than applied directly.
 */
using System;
using System.Collections;

namespace jalbenex.game
{
    using jalbenex;
    using jalbenex.connection;
    using jalbenex.database;
    using jalbenex.log;
    using jalbenex.item;
    using jalbenex.packet;
    using jalbenex.serverpacket;
    using jalbenex.character;
    using jalbenex.map;
    using jalbenex.skill;
    using jalbenex.action.concrete;

    public class Client
    {
        /// <summary>
        /// States in the order of a normal session; load_map and start_map switch between
        /// cs_loading_map and cs_playing again on every map change.
        /// </summary>
        public enum ClientState
        {
            cs_init,
            cs_log_in,
            cs_char_select,
            cs_loading_map,
            cs_playing,
            cs_terminated
        }

        protected GameServer _game_server;
        protected ClientConnection _connection;

        protected ClientState _state;
        protected Account _account;
        protected Player _player;
        protected PlayerCharacter _character;
        /// <summary>
        /// Characters on the account as last loaded by send_characters; select_character and
        /// create_character read it, so it must be filled first.
        /// </summary>
        protected ArrayList _characters_available;

        protected bool _debug_mode;

        /// <summary>
        /// Target map and entry point saved by load_map for start_map, which may run in a later
        /// call.
        /// </summary>
        protected int _map_id;
        protected int _map_entry_id;

        public GameServer game_server { get { return _game_server; } }
        public ClientState state { get { return _state; } }
        public Account account { get { return _account; } }
        public Player player { get { return _player; } }
        public PlayerCharacter character { get { return _character; } }
        public ClientConnection connection { get { return _connection; } }
        public bool debug_mode { get { return _debug_mode; } set { _debug_mode = value; } }

        public Client(GameServer gs, ClientConnection cc)
        {
            _state = ClientState.cs_init;
            _game_server = gs;
            _connection = cc;
            _account = null;
            _debug_mode = false;
            // The player object exists from construction on, before login, so its id can go into
            // the news packet.
            _player = _game_server.player_manager.make(this);
        }

        protected void terminate()
        {
            // The character is taken out of its area first; releasing player, account and team is
            // left to clean.
            if (_character != null)
            {
                if (_character.area != null)
                {
                    _character.leave_area();
                }
            }

            _state = ClientState.cs_terminated;
            _game_server.client_manager.remove_client(this);
        }

        public void kick()
        {
            if (_connection.state != TCPSocket.TCPSocketState.ss_closed)
            {
                // Close failures are ignored so terminate always runs.
                try
                {
                    _connection.close();
                }
                catch (Exception)
                {

                }
            }

            terminate();
        }

        public void clean()
        {
            // Each part is released only if it was acquired, so a client dropped before login or
            // before choosing a character releases just what it got.
            if (_player != null)
            {
                _game_server.player_manager.free(_player);
                _game_server.item_manager.unregister(_player);
            }
            if (_character != null)
            {
                if (_character.team != null)
                {
                    _character.team.remove_member(_character);
                }
                if (_character.interaction != null)
                {
                    _character.interaction.clear();
                }
                _game_server.character_manager.disconnect(_character);
            }
            if (_account != null)
            {
                _game_server.account_manager.free(_account);
            }
        }

        protected void check_alive()
        {
            // Any socket state other than open, not only closed, ends the session.
            if (_connection.state != TCPSocket.TCPSocketState.ss_open)
            {
                terminate();
            }
        }

        public void process_network()
        {
            check_alive();
            // A terminated client processes no packets, even if some are still queued.
            if (_state == ClientState.cs_terminated)
            {
                return;
            }

            if (_state == ClientState.cs_init)
            {
                send_news();
                _state = ClientState.cs_log_in;
            }

            // All received packets are handled before the outgoing queue; outgoing packets also
            // pass through the same handler.
            while (connection.received_packets.Count > 0)
            {
                Packet pc = (Packet)(connection.received_packets.Dequeue());

                PacketHandler.instance.handle(this, pc);
            }

            while (connection.sent_packets.Count > 0)
            {
                Packet ps = (Packet)(connection.sent_packets.Dequeue());

                PacketHandler.instance.handle(this, ps);
            }
        }

        public void send_news()
        {
            string news = _game_server.make_news(this);

            News _news = new News();

            _news.player_character_id = _player.id;
            _news.length = 0xFD0;
            _news.content = news;

            _connection.push_packet(_news);
        }

        public void authenticate(string username, string password)
        {
            Account acc = new Account(username, password);

            // Short-circuit: the account manager is asked to take the account only after the
            // credentials check passes; either failure kicks.
            if (acc.check(_game_server.database) && _game_server.account_manager.use(acc, this))
            {
                _account = acc;
            }
            else
            {
                kick();
                return;
            }

            send_authentication();

            send_characters();
        }

        public void send_authentication()
        {
            Authentication auth = new Authentication();

            auth.username = _account.username;

            _connection.push_packet(auth);
        }

        #region Characters
        public void send_characters()
        {
            // Returning to the list disconnects any character in use.
            if (_character != null)
            {
                _game_server.character_manager.disconnect(_character);
                _character = null;
            }

            _characters_available = _account.load_characters(_game_server.database);

            PlayerCharacterCount _pcc = new PlayerCharacterCount();

            _pcc.count = (byte)_characters_available.Count;

            _connection.push_packet(_pcc);

            foreach (AccountCharacter ac in _characters_available)
            {
                PlayerCharacterEntry _pce = new PlayerCharacterEntry();
                _pce.character_class = (byte)(ac._character_class);
                _pce.character_level = (byte)(ac._character_level);
                // Slots are stored from 0 but sent from 1, and select_character subtracts one
                // again. Example: slot 0 goes out as 1.
                _pce.index = (byte)(ac._index + 1);
                _pce.name = ac._character_name;

                _connection.push_packet(_pce);
            }

            _state = ClientState.cs_char_select;
        }

        public void select_character(int index)
        {
            // Turns the 1-based index sent to the client back into the stored slot.
            index--;

            foreach (AccountCharacter ac in _characters_available)
            {
                if (ac._index == index)
                {
                    _game_server.character_manager.connect(_player, ac);
                    // The connected character is looked up by the player's id; if no slot matches,
                    // _character stays null and the client is kicked.
                    _character = _game_server.character_manager[(int)_player.id];
                    break;
                }
            }

            if (_character == null)
            {
                kick();
                return;
            }

            try
            {
                // A failure loading the stored character data kicks the client.
                RetrieveCharacter rc = new RetrieveCharacter(_account.id, index);
                rc.execute(_game_server.database);
                _player.load(rc.data);
            }
            catch (Exception)
            {
                kick();
                return;
            }

            _connection.push_packet(_player.make_character_status(this));

            #region First Brush
            {
                // A new item from a fixed prototype is created into the body equipment slot on
                // every selection.
                ItemContainer _iepc = _player.item_containers[(int)Player.ContainerType.ct_body];

                _iepc[(int)ItemPrototype.EquipmentType.e_body] = ItemInstance.create(_game_server.item_manager, ItemPrototypes.instance[2399], _player);
            }
            #endregion

            // refresh comes first, then hp and mp are set to hp_max and mp_max, so a selected
            // character always starts full.
            _character.refresh();
            _character.hp = _character.hp_max;
            _character.mp = _character.mp_max;

            #region Send skill info
            {
                SkillsAvailable sa = new SkillsAvailable();
                SkillsLevel sl = new SkillsLevel();

                _player.fill_skill_info(sa, sl);

                _connection.push_packet(sa);
                _connection.push_packet(sl);
            }
            #endregion

            #region Send final status
            _connection.push_packet(_character.make_health());
            _connection.push_packet(_character.make_mana());
            _connection.push_packet(_character.make_character_final_status(this));

            #region Send inventory info
            {
                Weight w = new Weight();

                _connection.push_packet(w);
            }
            #endregion

            _connection.push_packet(_character.make_health());
            _connection.push_packet(_character.make_mana());

            // load_map targets the home map with entry -1; money, bank and experience are sent
            // after it.
            _connection.push_packet(new LoadGame());

            load_map(_player.home_map, -1);

            _connection.push_packet(_player.make_money_in_hand());
            _connection.push_packet(_player.make_money_in_bank());
            _connection.push_packet(_player.make_experience());
            #endregion
        }
        #endregion

        public void start_game()
        {
            // Sends one ItemInfo for every occupied slot of the body, hand, shared warehouse and
            // warehouse containers, in that order; empty slots send nothing.
            ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_body];

            #region Player equip
            for (int index = 0; index < ic.capacity; index++)
            {
                if (ic[index] != null)
                {
                    _connection.push_packet(ItemInfo.make(ic, index));
                }
            }
            #endregion

            ic = _player.item_containers[(int)Player.ContainerType.ct_hand];

            #region Player item
            for (int index = 0; index < ic.capacity; index++)
            {
                if (ic[index] != null)
                {
                    _connection.push_packet(ItemInfo.make(ic, index));
                }
            }
            #endregion

            ic = _player.item_containers[(int)Player.ContainerType.ct_shared_warehouse];

            #region Storage
            for (int index = 0; index < ic.capacity; index++)
            {
                if (ic[index] != null)
                {
                    _connection.push_packet(ItemInfo.make(ic, index));
                }
            }
            #endregion

            ic = _player.item_containers[(int)Player.ContainerType.ct_warehouse];

            #region Duel pack
            for (int index = 0; index < ic.capacity; index++)
            {
                if (ic[index] != null)
                {
                    _connection.push_packet(ItemInfo.make(ic, index));
                }
            }
            #endregion
        }

        #region Load map
        public void load_map(int map_id, int map_entry)
        {
            // leave is true when there is no current area or the target is another map. Example: a
            // warp within the current map leaves it false, so no LoadMap packet goes out and
            // start_map runs at once.
            bool leave = false;
            if (_character.area == null || _character.area.map_id != map_id)
            {
                leave = true;
            }

            _state = ClientState.cs_loading_map;

            // The current area is left in both cases, including a move within the same map.
            if (_character.area != null)
            {
                _character.leave_area();
            }

            _map_id = map_id;
            _map_entry_id = map_entry;

            if (leave)
            {
                // For a different map the client is told to load it, and the session stays in
                // cs_loading_map until start_map is called.
                LoadMap lm = new LoadMap();
                lm.map_id = _map_id;
                _connection.push_packet(lm);
            }
            else
            {
                start_map();
            }
        }

        public void start_map()
        {
            _state = ClientState.cs_playing;

            // The map engine gives the area for the entry and the static map data gives its
            // position, both from the ids saved by load_map.
            _character.new_area = _game_server.map_manager[_map_id][_map_entry_id];
            _character.new_position = (Position) (Maps.instance[_map_id].entry_points[_map_entry_id]);
        }
        #endregion

        #region Update position
        public void update_position(int x, int y, int z)
        {
            // Only the pending position is set here.
            _character.new_position = new Position(x, y, z);
        }
        #endregion

        #region Create character
        public void create_character(int character_class, string character_name)
        {
            int index = 0;

            // Picks the lowest slot index not used by any available character. Example: with slots
            // 0 and 2 taken, index becomes 1.
            for (; index < Database.CHARACTERS_PER_ACCOUNT; index++)
            {
                bool okay = true;

                foreach (AccountCharacter ac in _characters_available)
                {
                    if (ac._index == index)
                    {
                        okay = false;
                        break;
                    }
                }

                if (okay)
                {
                    break;
                }
            }

            // index reaches the limit only when every slot is taken, and the client is then
            // kicked.
            if (index == Database.CHARACTERS_PER_ACCOUNT)
            {
                kick();
                return;
            }

            try
            {
                CreateCharacter cc = new CreateCharacter(_account.id, index, character_name, character_class);
                cc.execute(_game_server.database);

            }
            catch (Exception)
            {
                kick();
                return;
            }

            // The list is reloaded so the new character appears in it.
            send_characters();
        }
        #endregion

        #region Equip
        public void equip(int item_id, int place)
        {
            // The item must be in the hand container; an id not found there kicks.
            ItemInstance ii = _player.item_containers[(int)Player.ContainerType.ct_hand].retrieve(item_id);
            if (ii == null)
            {
                kick();
                return;
            }

            if (!_player.can_equip(ii))
            {
                // A refusal echoes the requested place with flag 1 and changes nothing.
                ItemEquiping ie = new ItemEquiping();
                ie.equipment_type = (byte) place;
                ie.flag = 1;
                _player.client.connection.push_packet(ie);
                return;
            }

            // The change itself is queued and takes effect when the action manager executes.
            _game_server.action_manager.add(new EquipmentChange(_player, ii, place));
        }
        #endregion

        #region Unequip
        public void unequip(int item_id)
        {
            ItemInstance ii = _player.item_containers[(int)Player.ContainerType.ct_body].retrieve(item_id);

            if (ii == null)
            {
                kick();
                return;
            }

            // Unequipping queues the same EquipmentChange with place -1 in place of a slot; the
            // item must be in the body container.
            _game_server.action_manager.add(new EquipmentChange(_player, ii, -1));
        }
        #endregion

        #region Status
        public void assign_status(int status_id)
        {
            StatusAssigning sa = new StatusAssigning();

            // On success the confirmation goes out unflagged, followed by the refreshed skill
            // lists; on failure only a flagged confirmation is sent.
            if (_player.assign_status(status_id))
            {
                _character.refresh();

                SkillsAvailable sa1 = new SkillsAvailable();
                SkillsLevel sl = new SkillsLevel();

                _player.fill_skill_info(sa1, sl);

                _connection.push_packet(sa);
                _connection.push_packet(sa1);
                _connection.push_packet(sl);
            }
            else
            {
                sa.flag = 1;

                _connection.push_packet(sa);
            }
        }
        #endregion

        #region Skill assignment
        public void assign_skill(int skill_id)
        {
            // An unknown skill id kicks; a known skill that can't be assigned gets a flagged reply
            // instead.
            Skill s = Skills.instance[skill_id];

            if (s == null)
            {
                kick();
                return;
            }

            SkillAssigning sa = new SkillAssigning();

            if (_player.assign_skill(s))
            {
                _character.refresh();

                SkillsAvailable sa1 = new SkillsAvailable();
                SkillsLevel sl = new SkillsLevel();

                _player.fill_skill_info(sa1, sl);

                _connection.push_packet(sa);
                _connection.push_packet(sa1);
                _connection.push_packet(sl);
            }
            else
            {
                sa.flag = 1;

                _connection.push_packet(sa);
            }
        }
        #endregion

        #region Using skills
        public void use_skill(int skill_id, int character_id)
        {
            Character c = null;
            Skill s = Skills.instance[skill_id];

            if (s == null)
            {
                kick();
                return;
            }

            // A character that can't use skills right now is ignored without a reply.
            if (!_character.can_use_skill())
            {
                return;
            }

            // c stays null when the id isn't among viewed characters, and that null is passed on
            // as is to can_use_skill and SkillUse.
            if (_character.viewing_characters.ContainsKey(character_id))
            {
                c = (Character) (_character.viewing_characters[character_id]);
            }

            if (_player.can_use_skill(s, c))
            {
                _game_server.action_manager.add(new SkillUse(s, _character, c));
            }
        }
        #endregion

        #region Talk to NPC
        public void talk_to_npc(int npc_id)
        {
            // An id not in view is ignored; an id in view that is not an ActorCharacter kicks.
            if (!_character.viewing_characters.ContainsKey(npc_id))
            {
                return;
            }
            Character c = (Character) (_character.viewing_characters[npc_id]);

            if (!(c is ActorCharacter))
            {
                kick();
                return;
            }

            _connection.push_packet(((ActorCharacter) c).actor_entry.make_open_dialog());
        }
        #endregion

        #region Attack
        public void attack(int character_id)
        {
            if (!_character.viewing_characters.ContainsKey(character_id))
            {
                return;
            }
            Character c = (Character) (_character.viewing_characters[character_id]);

            // Any viewed character can be queued as a target here; this method makes no further
            // check.
            _game_server.action_manager.add(new CharacterAttack(_character, c));
        }
        #endregion

        #region Instant message
        public void tell(string message)
        {
            if (_state == ClientState.cs_playing)
            {
                // Sent only while playing, with an exclamation mark put before the text.
                _connection.push_packet(Chat.make_chat_packet(0, "croemu", "!" + message));
            }
        }
        #endregion

        public void restart()
        {
            // Only a dead character can restart, and it returns to the home map at entry -1.
            if (!_character.dead)
            {
                return;
            }

            load_map(_player.home_map, -1);
        }

        #region Warp
        public void warp(int warp_id)
        {
            if (_character.area == null)
            {
                return;
            }

            Map m = Maps.instance[_character.area.map_id];

            // An unknown warp id is reported to the player instead of kicking.
            if (!m.warp_points.ContainsKey(warp_id))
            {
                tell("no such warp id: " + warp_id);
                return;
            }
            WarpEntry we = (WarpEntry)(m.warp_points[warp_id]);

            // Goes through load_map, so a warp inside the current map starts at once and one to
            // another map waits in cs_loading_map.
            load_map(we._target_map, we._target_map_entry);
        }
        #endregion

        #region Throw item
        public void throw_item(int item_id)
        {
            ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_hand];

            ItemInstance ii = ic.retrieve(item_id);

            if (ii == null)
            {
                return;
            }

            // The item leaves the hand container first; the dropped item keeps the same id, and
            // pick_item later looks the instance up in item_manager by it.
            ic.dispose(ii);

            ItemThrowing it = new ItemThrowing();
            it.data2 = -1;

            _connection.push_packet(it);

            // Each coordinate lands between 5 below and 4 above the character's, e.g. x 100 gives
            // 95..104.
            int dx = GameRandom.instance.drop_position(_character.position._x);
            int dy = GameRandom.instance.drop_position(_character.position._y);

            MapEngine me = _game_server.map_manager[_character.area.map_id];
            MapArea ma = me.retrieve(dx, dy);

            DroppedItem di = new DroppedItem(_game_server, item_id, ma, dx, dy);
            // The thrower is recorded as owner of the dropped item.
            di.owner_character_id = _character.id;

            me.add_dropped_item(di);
        }
        #endregion

        #region Pick item
        public void pick_item(int item_id)
        {
            DroppedItem di = (DroppedItem)_character.viewing_items[item_id];

            ItemPicking ip = new ItemPicking();

            #region Check validity of the pick-up
            // A missing entry and an item this character may not pick both get a flagged reply.
            if (di == null || !di.can_be_picked(_character))
            {
                ip.flag = 1;

                _connection.push_packet(ip);
                return;
            }
            #endregion

            ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_hand];

            int free_slot = ic.free_slot();

            MapEngine me = _game_server.map_manager[_character.area.map_id];

            // Short-circuit: with a full hand the item is not taken off the map; a false from
            // remove_dropped_item also refuses the pick.
            if (free_slot == -1 || !me.remove_dropped_item(item_id))
            {
                ip.flag = 1;

                _connection.push_packet(ip);
                return;
            }

            ItemInstance ii = _game_server.item_manager[item_id];

            if (ii == null)
            {
                ip.flag = 1;

                _connection.push_packet(ip);
                return;
            }

            // The instance goes into the first free hand slot, and its info is sent after the
            // confirmation.
            ic[free_slot] = ii;

            _connection.push_packet(ip);
            _connection.push_packet(ItemInfo.make(ic, free_slot));
        }
        #endregion

        #region Buy item
        public void buy_item(int item_prototype_id, int count)
        {
            ItemPrototype ip = ItemPrototypes.instance[item_prototype_id];

            // Counts 0 through 99 are accepted; anything else, or an unknown prototype, kicks.
            if (count < 0 || count > 99 || ip == null)
            {
                kick();
                return;
            }

            ItemTrading it = new ItemTrading();
            ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_hand];

            int free_slot = ic.free_slot();

            // A full hand refuses with flag 1 and creates no item.
            if (free_slot == -1)
            {
                it.flag = 1;
                _connection.push_packet(it);
                return;
            }

            ItemInstance ii = ItemInstance.create(_game_server.item_manager, ip, _player);

            // The new instance carries the requested count and fills one slot.
            ii.count = count;

            ic[free_slot] = ii;

            _connection.push_packet(it);
            _connection.push_packet(ItemInfo.make(ic, free_slot));
        }
        #endregion

        #region Sell item
        public void sell_item(int item_id)
        {
            ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_hand];

            ItemInstance ii = ic.retrieve(item_id);

            ItemSelling iis = new ItemSelling();

            // An item not in the hand gets a flagged reply rather than a kick.
            if (ii == null)
            {
                iis.flag = 1;

                _connection.push_packet(iis);
                return;
            }

            ic.dispose(ii);

            _connection.push_packet(iis);
        }
        #endregion

        #region Use item
        public void use_item(int item_id)
        {
            ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_hand];

            ItemInstance ii = ic.retrieve(item_id);
            ItemUsing _iu = new ItemUsing();

            // Only consumption items in the hand can be used; anything else gets a flagged reply.
            if (ii == null || !(ii is ConsumptionItemInstance))
            {
                _iu.flag = 1;

                _connection.push_packet(_iu);
                return;
            }

            ConsumptionItemInstance cii = (ConsumptionItemInstance)ii;

            cii.use(_character);

            // The last unit removes the item, otherwise one is taken off the count. Example: count
            // 3 becomes 2, count 1 disposes it.
            if (cii.count == 1)
            {
                ic.dispose(cii);
            }
            else
            {
                cii.count--;
            }

            _connection.push_packet(_iu);
        }
        #endregion

        #region Team
        public void invite_team(int character_id)
        {
            Character c = _game_server.character_manager[character_id];
            // The target must be a known player character or the inviter is kicked; a target
            // already in a team is ignored.
            if (c == null || !(c is PlayerCharacter))
            {
                kick();
                return;
            }
            PlayerCharacter pc = (PlayerCharacter) c;

            if (pc.team != null)
            {
                return;
            }

            // An inviter without a team gets one made before the invitation is sent, so the team
            // exists whatever the reply; an inviter whose team has MAX_MEMBERS or more is ignored.
            if (_character.team == null)
            {
                _character.make_team();
            }
            else
            {
                Team t = _character.team;

                if (t.members.Count >= Team.MAX_MEMBERS)
                {
                    return;
                }
            }

            TeamInvitation i = new TeamInvitation(_game_server, _character);
            i.destination = pc;

            // The invitation is registered with the interaction manager before query is called.
            _game_server.interaction_manager.add(i);
            i.query();
        }

        public void reply_team_invitation(bool accept)
        {
            // Only the invited character can answer; an inviter calling this does nothing.
            if (_character.interaction.destination == _character)
            {
                ((TeamInvitation) (_character.interaction)).accept(accept);
            }
        }

        public void change_team_status(int status)
        {
            // Without a team one is created and its status left as is; a leader sets inviting for
            // status 1 and full for any other value; a member who is not leader is kicked. Every
            // path that doesn't kick queues a TeamStatusChange.
            if (_character.team == null)
            {
                _character.make_team();
            }
            else
            {
                Team t = _character.team;

                if (t.leader == _character)
                {
                    if (status == 1)
                    {
                        t.team_status = Team.TeamStatus.ts_inviting;
                    }
                    else
                    {
                        t.team_status = Team.TeamStatus.ts_full;
                    }
                }
                else
                {
                    kick();
                    return;
                }
            }

            TeamStatusChange tsc = new TeamStatusChange(_character.team);

            _game_server.action_manager.add(tsc);
        }

        public void leave_team()
        {
            Team t = _character.team;
            // Leaving needs a team of at least two members, otherwise the client is kicked.
            if (t == null || t.members.Count <= 1)
            {
                kick();
                return;
            }

            _character.leave_team();
        }

        public void dismiss_team()
        {
            Team t = _character.team;
            // Dismissing also needs this character to be the leader.
            if (t == null || t.members.Count <= 1 || t.leader != _character)
            {
                kick();
                return;
            }

            t.dismiss();
        }
        #endregion
    }
}
