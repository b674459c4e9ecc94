/*
 * Turns each decoded packet into a call on the client it came from. handle stores the client in
 * the shared field and calls the packet's accept, which calls back into the visit overload for
 * that packet type. Server-to-client packet types have empty handlers, so receiving one does
 * nothing. Client packets are first checked against the client's connection state, and one sent in
 * the wrong state gets the client kicked. Say also carries chat and, when the debug_commands
 * setting is "true", a set of text commands that push test packets or change the character
 * directly.
 */
using System;
using jalbenex.character;
using jalbenex.packet;
using jalbenex.serverpacket;
using jalbenex.clientpacket;
using jalbenex.map;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.skill;
using jalbenex.item;

namespace jalbenex.game
{
	public class PacketHandler : PacketVisitor
	{

		/// <summary>
		/// Shared handler built with no client. handle sets the client before each dispatch, so
		/// calls through this instance must not overlap, or one packet could run against another
		/// packet's client.
		/// </summary>
		protected static PacketHandler _instance = new PacketHandler(null);
		public static PacketHandler instance { get { return _instance; } }

		protected Client _c;
		public Client client { get { return _c; } set { _c = value; } }

		public PacketHandler(Client c)
		{
			_c = c;

		}

		/// <summary>
		/// Setting _c before accept matters, because every visit method reads the client only from
		/// this field.
		/// </summary>
		public void handle(Client c, Packet p)
		{
			_c = c;
			p.accept(this);
		}

		#region server packets
		public void visit(News p)
		{
			
		}

		public void visit(Authentication p)
		{
		}

		public void visit(CharacterStatus p)
		{
		}

		public void visit(SkillsAvailable p)
		{
		}

		public void visit(SkillsLevel p)
		{
		}

		public void visit(Health p)
		{
		}

		public void visit(Mana p)
		{
		}

		public void visit(Weight p)
		{
		}

		public void visit(LoadMap p)
		{
		}

		public void visit(LoadGame p)
		{
		}

		public void visit(Experience p)
		{
		}

		public void visit(MoneyInHand p)
		{
		}

		public void visit(MoneyInBank p)
		{
		}

		public void visit(serverpacket.CharacterEntry p)
		{
		}

		public void visit(CharacterProfile p)
		{
		}

		public void visit(CharacterFinalStatus p)
		{
		}

		public void visit(UnionInfo p)
		{
		}

		public void visit(PlayerCharacterCount p)
		{
		}

		public void visit(PlayerCharacterEntry p)
		{
		}

		public void visit(CharacterPosition p)
		{
		}

		public void visit(CharacterExit p)
		{
		}

		public void visit(StatusFlag p)
		{
		}

		public void visit(Chat1 p)
		{
		}

		public void visit(Chat2 p)
		{
		}

		public void visit(Chat3 p)
		{
		}

		public void visit(Chat4 p)
		{
		}

		public void visit(Chat5 p)
		{
		}
		public void visit(Chat6 p)
		{
		}


		public void visit(ItemInfo p)
		{
		}

		public void visit(OutfitChange p)
		{
		}

		public void visit(ItemEquiping p)
		{
		}

		public void visit(ItemUnequiping p)
		{
		}

		public void visit(StatusAssigning p)
		{
		}

		public void visit(SkillAssigning p)
		{
		}

		public void visit(SkillUsing p)
		{
		}

		public void visit(SkillState p)
		{
		}

		public void visit(OpenDialog p)
		{
		}

		public void visit(CharacterHealth p)
		{
		}

		public void visit(Attacking p) {
		}

		public void visit(CharacterDeath p) {
		}

		public void visit(ItemEntry p) {
		}

		public void visit(ItemExit p) {
		}

		public void visit(ItemPicking p) {
		}

		public void visit(ItemTrading p) {
		}

		public void visit(ItemSelling p) {
		}

		public void visit(ItemUsing p) {
		}

		public void visit(ItemThrowing p) {
		}

		public void visit(TeamInfo p) {
		}

		public void visit(TeamMember p) {
		}
		#endregion

		#region client packets
		public void visit(Hello p)
		{
		}

		public void visit(TimeReporting p)
		{
		}


		/// <summary>
		/// Login is accepted only while the client is in cs_log_in. The same guard-then-kick
		/// pattern follows in most client handlers, each naming the one state it allows.
		/// </summary>
		public void visit(Authenticate p)
		{

			if (_c.state != Client.ClientState.cs_log_in)
			{
				_c.kick();
				return;
			}
			_c.authenticate(p.username, p.password);
		}
		public void visit(SelectCharacter p)
		{
			if (_c.state != Client.ClientState.cs_char_select)
			{
				_c.kick();
				return;
			}
			_c.select_character(p.index);
		}

		
		public void visit(GameLoaded p)
		{
			// A GameLoaded that arrives while already playing is ignored rather than treated as an
			// error; only cs_loading_map starts the game.
			switch (_c.state)
			{
				case Client.ClientState.cs_loading_map:
					_c.start_game();
					break;
				case Client.ClientState.cs_playing:
					break;
				default:
					_c.kick();
					return;
			}
			
		}

		
		public void visit(MapLoaded p)
		{
			if (_c.state != Client.ClientState.cs_loading_map)
			{
				_c.kick();
				return;
			}
			_c.start_map();
		}

		public void visit(SwitchRunning p)
		{
			// This handler guards on having a character rather than on the connection state. The
			// flag is flipped first, then a StatusChange for the updated character is queued on
			// the action manager.
			if (_c.character == null)
			{
				_c.kick();
				return;
			}
			if (_c.character.has_status_flag(Character.CharacterFlag1.cf_running))
				_c.character.remove_status_flag(Character.CharacterFlag1.cf_running);
			else
				_c.character.add_status_flag(Character.CharacterFlag1.cf_running);
			_c.game_server.action_manager.add(new StatusChange(_c.character));
		}
		
		public void visit(Move p)
		{
			_c.update_position(p.x, p.y, p.z);
		}

		
		public void visit(PlayerCharacterMenu p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			// The character leaves its area and is reported before the player's items are
			// unregistered from the item manager, and only after that is the character list sent.
			_c.character.leave_area();
			_c.character.report();
			_c.game_server.item_manager.unregister(_c.player);
			_c.send_characters();
		}

		
		public void visit(Say p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			string cmd = p.text;

			// /debug is caught before the Chat action is queued, so it is never chatted; it only
			// toggles the flag and tells the client the new setting.
			if (cmd == "/debug")
			{
				_c.debug_mode = !_c.debug_mode;
				if (_c.debug_mode)
					_c.tell("debug mode on");
				else
					_c.tell("debug mode off");
				return;
			}

			// Every other text is queued as chat, including the commands below, because the chat
			// is queued before the setting is checked.
			_c.game_server.action_manager.add(new Chat(_c.character, cmd));

			// The commands below are for the server's developers; players only get them where the
			// debug_commands setting is true.
			if (!"true".Equals(Config.current["debug_commands"]))
				return;

			// Each numeric command reads the characters right after its prefix and stops at the
			// first one that does not fit. "estatus" does not start with "status", so both
			// commands reach their own branch.
			if (cmd.StartsWith("item"))
			{
				string numstr = "";			
				// Reads a lowercase hex number right after "item"; an uppercase A-F ends it. At
				// most 8 digits are allowed so the value fits the 32 bits of an int.
				for (int idx = 4; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx) && !(cmd[idx] >= 'a' && cmd[idx] <= 'f'))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 8)
				{

					int number = int.Parse(numstr, System.Globalization.NumberStyles.HexNumber);

					ItemInfo ii = new ItemInfo();
					// Sends 18 ItemInfo packets from one re-filled object, with item ids and
					// positions 1 to 18 and consecutive prototypes. For "item1a" the number is
					// 0x1a = 26, which gives prototypes 26 to 43. Each packet carries the same
					// shifter 6716 with parameter 123 in slot 0.
					for (int idx = 0; idx < 18; idx++ )
					{

						ii.item_id = (uint)(1 + idx);
						ii.position = (ushort)(1 + idx);
						ii.count = 1;
						ii.item_prototype = (ushort)(number + idx);
						ii.item_class = 4;

						ii.set_shifter(0, 6716);
						ii.set_shifter_parameter(0, 123);

						_c.connection.push_packet(ii);
					}
				}
			}
			else if (cmd.StartsWith("shifter"))
			{
				string numstr = "";
				// For "shifter10" the hex number is 16. The 18 items, all prototype 3138, then get
				// shifters 16 to 33 with parameters 1000 to 1017, because j runs in step with idx.
				for (int idx = 7; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx) && !(cmd[idx] >= 'a' && cmd[idx] <= 'f'))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 8)
				{

					int number = int.Parse(numstr, System.Globalization.NumberStyles.HexNumber);

					ItemInfo ii = new ItemInfo();
					int j = 0;
					for (int idx = 0; idx < 18; idx++)
					{
						ii.item_id = (uint)(1 + idx);
						ii.position = (ushort)(1 + idx);
						ii.count = 1;
						ii.item_prototype = 3138;
						ii.item_class = 5;

						ii.set_shifter(0, (ushort)(number + j));
						ii.set_shifter_parameter(0, (short)(1000 + j));

						j++;

						_c.connection.push_packet(ii);
					}
				}
			}
			else if (cmd == "test")
			{
				int idx;
				ItemInstance ii;
				// Creates real item instances in the hand container and sends an ItemInfo for each
				// slot filled: 15 items in all, with 2599 twice and 2614 three times.
				ItemContainer ic = _c.player.item_containers[(int)Player.ContainerType.ct_hand];
				
				// free_slot is asked again before each placement because the slot it returned last
				// has just been filled.
				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[3601], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[3138], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));


				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2678], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2662], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2646], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2630], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));


				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2539], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2584], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				for (int k = 0; k < 2; k++)
				{

					idx = ic.free_slot();
					ic[idx] = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2599], _c.player);
					_c.connection.push_packet(ItemInfo.make(ic, idx));
				}


				for (int k = 0; k < 3; k++)
				{

					idx = ic.free_slot();
					ic[idx] = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2614], _c.player);
					_c.connection.push_packet(ItemInfo.make(ic, idx));
				}

				idx = ic.free_slot();
				ii = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[2399], _c.player);
				ic[idx] = ii;
				_c.connection.push_packet(ItemInfo.make(ic, idx));

				idx = ic.free_slot();
				ic[idx] = ItemInstance.create(_c.game_server.item_manager, ItemPrototypes.instance[1200], _c.player);
				_c.connection.push_packet(ItemInfo.make(ic, idx));
			}
			else if (cmd.StartsWith("status"))
			{
				string numstr = "";				
				// Reads decimal digits after "status". A limit of 9 digits keeps int.Parse from
				// overflowing.
				for (int idx = 6; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{

					int number = int.Parse(numstr);

					// Replaces the whole first flag word with a single bit rather than adding that
					// bit. "status5" gives 1 << 5 = 32, and because C# takes the shift count
					// modulo 32, "status33" sets bit 1.
					_c.character.status_flag[0] = (uint)(1 << number);
					_c.game_server.action_manager.add(new StatusChange(_c.character));

					
				}
				 
			}
			else if (cmd.StartsWith("estatus"))
			{
				string numstr = "";				
				for (int idx = 7; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{

					int number = int.Parse(numstr);

					// Works like "status", but on the second flag word.
					_c.character.status_flag[1] = (uint)(1 << number);
					_c.game_server.action_manager.add(new StatusChange(_c.character));


				}

			}
			else if (cmd == "allstatus")
			{
				// Sets every bit of the first word and the value 14 in the second, then queues one
				// StatusChange.
				_c.character.status_flag[0] = 0xffffffff;
				_c.character.status_flag[1] = 14;
				_c.game_server.action_manager.add(new StatusChange(_c.character));
			}
			else if (cmd.StartsWith("dialog"))
			{
				string numstr = "";				
				for (int idx = 6; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{

					int number = int.Parse(numstr);

					OpenDialog od = new OpenDialog();
					od.dialog_id = (uint)number;
					_c.connection.push_packet(od);
				}
			}
			else if (cmd.StartsWith("npc"))
			{
				string numstr = "";				
				for (int idx = 3; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{

					int number = int.Parse(numstr);

					// Shows a figure with id -2 to this connection only: an exit for any earlier
					// one, then an entry, a profile and a health packet. Nothing is added to the
					// server's own world.
					CharacterExit cce = new CharacterExit();
					cce.character_id = -2;
					_c.connection.push_packet(cce);

					serverpacket.CharacterEntry cc = new serverpacket.CharacterEntry();
					cc.character_id = -2;
					_c.connection.push_packet(cc);

					CharacterProfile cp = new CharacterProfile();
					// 0xfffe is -2 as a 16-bit value, which matches the id in the other three
					// packets. The class comes from the typed number and the position from the
					// player's own x and y.
					cp.character_id = 0xfffe;
					cp.character_class = (ushort)number;
					cp.pos_x = (short)_c.character.position._x;
					cp.pos_y = (short)_c.character.position._y;
					cp.pos_z = -2000;
					cp.rotation = 0;
					cp.health = 0x3e8;
					cp.flag1 = 0;
					cp.flag2 = 0;
					cp.motion_speed = NonPlayerCharacter.NPC_MOVEMENT_SPEED;
					cp.data39 = 0x00e;
					_c.connection.push_packet(cp);

					CharacterHealth ch = new CharacterHealth();
					ch.character_id = -2;
					ch.character_health = 0x3b6;
					_c.connection.push_packet(ch);

				}
			}
			else if (cmd.StartsWith("map"))
			{
				string numstr = "";
				for (int idx = 3; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{

					int number = int.Parse(numstr);

					_c.load_map(number, -1);
				}				
			}
			else if (cmd.StartsWith("pos"))
			{
				string numstr = "";
				int idx = 3;
				int x = -1;
				int y = -1;
				// Parses two decimal numbers separated by one character. For "pos12 34", x = 12,
				// idx then steps over the space, and y = 34.
				for (; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{
					x = int.Parse(numstr);
					numstr = "";
					// Skips exactly one separator character, whatever it is, before reading y.
					idx++;
					for (; idx < cmd.Length; idx++)
					{
						if (!Char.IsDigit(cmd, idx))
							break;
						numstr += cmd[idx];
					}
					if (numstr.Length > 0 && numstr.Length <= 9)
					{
						y = int.Parse(numstr);
					}
				}
				// Both coordinates start at -1, so a missing or zero value leaves the character
				// where it is. The move keeps the current area, multiplies by 10 and uses a fixed
				// height of 100, so "pos12 34" gives (120, 340, 100).
				if (x > 0 && y > 0)
				{
					_c.character.new_area = _c.character.area;
					_c.character.new_position = new Position(x * 10, y * 10, 100);
				}
			}
			else if (cmd.StartsWith("skill"))
			{
				string numstr = "";
				for (int idx = 5; idx < cmd.Length; idx++)
				{
					if (!Char.IsDigit(cmd, idx))
						break;
					numstr += cmd[idx];
				}
				if (numstr.Length > 0 && numstr.Length <= 9)
				{

					int number = int.Parse(numstr);
					SkillUsing su = new SkillUsing();
					su.source_character_id = _c.character.id;
					// Target -2 is the same id that the "npc" command gives its figure. The packet
					// goes only to this client, at skill level 1.
					su.target_character_id = -2;
					su.skill_id = (uint)number;
					su.skill_level = 1;
					_c.connection.push_packet(su);
				}
			}
		}

		public void visit(SaveItem p)
		{
		}

		public void visit(Equip p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.equip((int)p.item_id, p.place);
		}

		public void visit(CreateCharacter p)
		{
			if (_c.state != Client.ClientState.cs_char_select)
			{
				_c.kick();
				return;
			}
			_c.create_character(p.character_class, p.character_name);
		}

		public void visit(UnEquip p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.unequip((int)p.item_id);
		}

		public void visit(AssignSkill p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.assign_skill((int)p.skill_id);
		}

		public void visit(AssignStatus p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.assign_status(p.status_id);
		}

		public void visit(UseSkill p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}

			_c.use_skill((int)p.skill_id, p.character_id);

		}

		public void visit(Talk p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.talk_to_npc(p.character_id);
		}

		public void visit(Attack p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.attack(p.character_id);
		}

		public void visit(Warp p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.warp((int)p.warp_id);
		}

		public void visit(Restart p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.restart();
		}

		public void visit(PickItem p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.pick_item(p.item_id);
		}

		public void visit(BuyItem p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.buy_item(p.item_prototype_id, p.count);
		}

		public void visit(SellItem p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.sell_item(p.item_id);
		}

		public void visit(UseItem p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.use_item(p.item_id);
		}

		public void visit(ThrowItem p) {
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}
			_c.throw_item(p.item_id);
		}

		public void visit(TeamAction p)
		{
			if (_c.state != Client.ClientState.cs_playing)
			{
				_c.kick();
				return;
			}

			// The raw operation is cast to the enum, and any value without a case kicks the
			// client.
			switch ((TeamAction.Operation)p.operation)
			{
				case TeamAction.Operation.o_invite:
					// An invite is dropped silently while the character is already in some
					// interaction.
					if (_c.character.interaction != null)
						return;
					_c.invite_team(p.character_id);
					break;
				case TeamAction.Operation.o_change_status:
					_c.change_team_status(p.status);
					break;
				case TeamAction.Operation.o_reply_to_invitation:
					// A reply counts only while the pending interaction is a TeamInvitation.
					// Status 0 accepts and any other value declines.
					if (_c.character.interaction == null || (!(_c.character.interaction is TeamInvitation)))
						return;
					if (p.status == 0)
						_c.reply_team_invitation(true);
					else
						_c.reply_team_invitation(false);
					break;
				case TeamAction.Operation.o_leave:
					_c.leave_team();
					break;
				case TeamAction.Operation.o_dismiss:
					_c.dismiss_team();
					break;
				default:
					_c.kick();
					break;
			}
		}
		#endregion


	}

}
