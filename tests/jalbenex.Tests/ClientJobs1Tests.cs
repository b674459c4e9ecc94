/*
 * Drives the shared game server over real sockets through GameClient. There is one test for each
 * client job: logging in, creating and selecting characters, moving, running, chat and its
 * commands, warps, restart, the character menu, cleanup after a disconnect and a split packet.
 * Each test makes fresh accounts through log_in or play. GameClient.wait drops every packet it
 * reads that does not match, so a run of waits on one client also checks the order in which
 * packets arrive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using jalbenex.clientpacket;
using jalbenex.packet;
using jalbenex.serverpacket;
using Xunit;

namespace jalbenex.Tests
{
	[Collection("server")]
	public class ClientJobs1Tests
	{
		[Fact]
		public void a_wrong_password_or_an_account_in_use_closes_the_connection()
		{
			using (GameClient first = GameClient.log_in())
			using (GameClient wrong = new GameClient())
			using (GameClient second = new GameClient())
			{
				// A wrong password ends the connection. The closed call waits up to five seconds
				// for the server to drop it.
				wrong.send(GameClient.authenticate(first.user, "wrong"));
				Assert.True(wrong.closed());
				// The right password is refused the same way while first is still logged in on
				// that account.
				second.send(GameClient.authenticate(first.user, "pass"));
				Assert.True(second.closed());
				// The first connection keeps working after both refusals: its class 2 character
				// makes the count 1 and the entry carries that class.
				first.create_character(ServerFixture.name("hero"), 2);
				Assert.Equal(1, first.wait<PlayerCharacterCount>().count);
				Assert.Equal(2, first.wait<PlayerCharacterEntry>().character_class);
			}
		}

		[Fact]
		public void a_taken_name_or_a_fifth_character_closes_the_connection()
		{
			using (GameClient c = GameClient.log_in())
			using (GameClient other = GameClient.log_in())
			{
				// The first name is kept so the other account can try to take it afterwards.
				string name = ServerFixture.name("hero");
				for (int i = 1; i <= 4; i++)
				{
					c.create_character(i == 1 ? name : ServerFixture.name("hero"), (byte)i);
					Assert.Equal(i, c.wait<PlayerCharacterCount>().count);
				}
				// A fifth character on the same account ends the connection.
				c.create_character(ServerFixture.name("hero"), 1);
				Assert.True(c.closed());
				// A name that one account already holds also closes a different account that asks
				// for it.
				other.create_character(name, 1);
				Assert.True(other.closed());
			}
		}

		[Fact]
		public void selecting_a_character_loads_its_home_map_and_puts_it_there()
		{
			using (GameClient c = GameClient.log_in())
			{
				c.create_character(ServerFixture.name("hero"), 3);
				c.wait<PlayerCharacterEntry>();
				SelectCharacter s = new SelectCharacter();
				s.index = 1;
				c.send(s);
				// Only type names are kept, so the assertion below fixes both the set and the
				// order of what selecting sends, with Health and Mana coming twice.
				List<string> names = new List<string>();
				foreach (Packet p in c.collect(1000))
					names.Add(p.GetType().Name);
				Assert.Equal(new string[] { "CharacterStatus", "SkillsAvailable", "SkillsLevel", "Health", "Mana",
					"CharacterFinalStatus", "Weight", "Health", "Mana", "LoadGame", "LoadMap", "MoneyInHand",
					"MoneyInBank", "Experience" }, names);
				// After GameLoaded, the class 3 character's items arrive, with prototype 2399 at
				// position 3.
				c.send(new GameLoaded());
				Assert.Equal(3, c.wait<ItemInfo>(i => i.item_prototype == 2399).position);
				// After MapLoaded the view comes in: the player's own entry, its profile at x 1050
				// with that same 2399 as its body equipment, and the Guide.
				c.send(new MapLoaded());
				List<Packet> view = c.collect(1000);
				Assert.Contains(view, p => p is serverpacket.CharacterEntry && ((serverpacket.CharacterEntry)p).character_id == c.character_id);
				CharacterProfile own = (CharacterProfile)view.Find(p => p is CharacterProfile && ((CharacterProfile)p).character_id == c.character_id);
				Assert.Equal(1050, own.pos_x);
				Assert.Equal(2399, own.equipment_body);
				Assert.Contains(view, p => p is serverpacket.CharacterEntry && ((serverpacket.CharacterEntry)p).character_name == "Guide");
			}
		}

		[Fact]
		public void moving_is_seen_and_crossing_areas_brings_characters_in_and_out_of_view()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				a.move(1150, 1050);
				Assert.NotNull(b.wait<CharacterPosition>(p => p.character_id == a.character_id && p.x == 1150));
				// Moving from 1150 to 1250 takes the two out of each other's view, and each gets
				// an exit for the other.
				a.move(1250, 1050);
				Assert.NotNull(b.wait<CharacterExit>(e => e.character_id == a.character_id));
				Assert.NotNull(a.wait<CharacterExit>(e => e.character_id == b.character_id));
				a.move(1150, 1050);
				Assert.NotNull(a.wait<serverpacket.CharacterEntry>(e => e.character_id == b.character_id));
				Assert.NotNull(a.wait<CharacterProfile>(p => p.character_id == b.character_id));
				Assert.NotNull(b.wait<serverpacket.CharacterEntry>(e => e.character_id == a.character_id));
			}
		}

		[Fact]
		public void switch_running_sets_then_clears_the_running_flag()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				// The first switch sets bit 0 of flag1 as b sees it, and the second switch clears
				// it.
				a.send(new SwitchRunning());
				Assert.NotNull(b.wait<StatusFlag>(f => f.character_id == a.character_id && (f.flag1 & 1) == 1));
				a.send(new SwitchRunning());
				Assert.NotNull(b.wait<StatusFlag>(f => f.character_id == a.character_id && (f.flag1 & 1) == 0));
			}
		}

		/// <summary>
		/// Reads c's stream and keeps only chat packets whose decode(1) equals speaker, stopping at
		/// the one whose decode(20) equals last. It gives null when five seconds pass with no
		/// packet or the connection ends.
		/// </summary>
		static List<Packet> chats_until(GameClient c, int speaker, string last)
		{
			List<Packet> chats = new List<Packet>();
			for (Packet p = c.next(5000); p != null; p = c.next(5000))
			{
				if (p.GetType().Name.StartsWith("Chat") && (short)p.decode(1) == speaker)
				{
					chats.Add(p);
					if ((string)p.decode(20) == last)
						return chats;
				}
			}
			return null;
		}

		[Fact]
		public void say_sends_chat_by_length_and_by_its_first_character()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				// The expected list maps 13 characters to Chat1, 14 to Chat2, 29 to Chat3, 44 to
				// Chat4, 59 to Chat5, and both 74 and 88 to Chat6.
				int[] lengths = { 13, 14, 29, 44, 59, 74, 88, 89 };
				foreach (int length in lengths)
					a.say(new string('x', length));
				// These three texts and the 89-character one give b no chat packet, so twelve says
				// yield eight names.
				a.say("!x");
				a.say("#x");
				a.say("$x");
				a.say("%sell");
				List<string> names = new List<string>();
				foreach (Packet p in chats_until(b, (short)a.character_id, "%sell"))
					names.Add(p.GetType().Name);
				Assert.Equal(new string[] { "Chat1", "Chat2", "Chat3", "Chat4", "Chat5", "Chat6", "Chat6", "Chat1" }, names);
				// A client that enters after a spoke "%sell" still receives it as a Chat1.
				using (GameClient c = GameClient.play())
				{
					Assert.NotNull(c.wait<Chat1>(t => t.character_id == a.character_id && t.text == "%sell"));
				}
			}
			// A client that is logged in but has no character selected is closed when it speaks.
			using (GameClient c = GameClient.log_in())
			{
				c.say("hello");
				Assert.True(c.closed());
			}
		}

		[Fact]
		public void chat_commands_answer_the_speaker()
		{
			using (GameClient a = GameClient.play())
			{
				a.say("/debug");
				Assert.NotNull(a.wait<Chat2>(t => t.text == "!debug mode on"));
				a.say("/debug");
				Assert.NotNull(a.wait<Chat2>(t => t.text == "!debug mode off"));
				// With debug commands off, "item1a" is only spoken aloud and makes no item.
				a.say("item1a");
				Assert.NotNull(a.wait<Chat1>(t => t.text == "item1a"));
				Assert.DoesNotContain(a.history, p => p is ItemInfo && ((ItemInfo)p).item_prototype == 0x1a);
				// With the setting on, "item1a" gives 18 items from prototype 0x1a up, "shifter1"
				// gives 18 of 3138, and "test" gives 15 items ending with 1200.
				ServerFixture.debug_commands(true);
				a.say("item1a");
				Assert.Equal(18, a.collect(1000).FindAll(p => p is ItemInfo && ((ItemInfo)p).item_prototype >= 0x1a).Count);
				a.say("shifter1");
				Assert.Equal(18, a.collect(1000).FindAll(p => p is ItemInfo && ((ItemInfo)p).item_prototype == 3138).Count);
				a.say("test");
				List<Packet> items = a.collect(1000).FindAll(p => p is ItemInfo);
				Assert.Equal(15, items.Count);
				Assert.Equal(1200, ((ItemInfo)items[14]).item_prototype);
				// The expected flags for "status3" and "estatus2" are 8 and 4, that is 1 << 3 and
				// 1 << 2.
				a.say("status3");
				Assert.NotNull(a.wait<StatusFlag>(f => f.character_id == a.character_id && f.flag1 == 8));
				a.say("estatus2");
				Assert.NotNull(a.wait<StatusFlag>(f => f.character_id == a.character_id && f.flag2 == 4));
				a.say("allstatus");
				Assert.NotNull(a.wait<StatusFlag>(f => f.flag1 == 0xffffffff && f.flag2 == 14));
				a.say("dialog7");
				Assert.Equal(7u, a.wait<OpenDialog>().dialog_id);
				a.say("npc5");
				Assert.Equal(5, a.wait<CharacterProfile>(p => p.character_id == 0xfffe).character_class);
				a.say("skill9");
				Assert.Equal(9u, a.wait<SkillUsing>().skill_id);
				// Coordinates in "pos" are multiplied by ten: 110,120 places the character at
				// 1100,1200.
				a.say("pos110,120");
				Assert.NotNull(a.wait<CharacterPosition>(p => p.character_id == a.character_id && p.x == 1100 && p.y == 1200));
				a.say("map1");
				Assert.Equal(1, a.wait<LoadMap>().map_id);
			}
			// Turned off again so that later tests on the shared server start with the commands
			// off.
			ServerFixture.debug_commands(false);
		}

		[Fact]
		public void warp_moves_to_its_target_and_an_unknown_warp_is_told()
		{
			using (GameClient a = GameClient.play())
			{
				Warp w = new Warp();
				w.warp_id = 99;
				a.send(w);
				Assert.NotNull(a.wait<Chat2>(t => t.text == "!no such warp id: 99"));
				// Warp 2 gives a new profile at x 1500 with no map load. Warp 1 loads map 1 and
				// places the character at x 1000 once MapLoaded is sent.
				w.warp_id = 2;
				a.send(w);
				Assert.NotNull(a.wait<CharacterProfile>(p => p.character_id == a.character_id && p.pos_x == 1500));
				w.warp_id = 1;
				a.send(w);
				Assert.Equal(1, a.wait<LoadMap>().map_id);
				a.send(new MapLoaded());
				Assert.NotNull(a.wait<CharacterProfile>(p => p.character_id == a.character_id && p.pos_x == 1000));
			}
		}

		[Fact]
		public void restart_brings_a_dead_player_back_at_full_health()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				// A restart while alive brings nothing back: no entry of a's own comes within one
				// second.
				a.send(new Restart());
				Assert.Null(a.wait<serverpacket.CharacterEntry>(e => e.character_id == a.character_id, 1000));
				b.arm();
				Assert.NotNull(b.strike<CharacterDeath>(a.character_id, a, d => d.character_id == a.character_id));
				// Once a is dead, a restart sends health 1038 and a new entry for a.
				a.send(new Restart());
				Assert.NotNull(a.wait<Health>(h => h.health == 1038));
				Assert.NotNull(a.wait<serverpacket.CharacterEntry>(e => e.character_id == a.character_id));
			}
		}

		[Fact]
		public void character_menu_leaves_the_map_and_lists_the_characters()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				a.send(new PlayerCharacterMenu());
				Assert.Equal(1, a.wait<PlayerCharacterCount>().count);
				Assert.NotNull(a.wait<PlayerCharacterEntry>());
				Assert.NotNull(b.wait<CharacterExit>(e => e.character_id == a.character_id));
			}
		}

		[Fact]
		public void a_closed_connection_is_cleaned_up()
		{
			using (GameClient b = GameClient.play())
			{
				GameClient a = GameClient.play();
				a.Dispose();
				Assert.NotNull(b.wait<CharacterExit>(e => e.character_id == a.character_id));
				// Polls the clients command up to twenty times, 100 ms apart, until a's name is
				// gone.
				for (int i = 0; i < 20 && ServerFixture.command("clients").Contains(a.character_name); i++)
					Thread.Sleep(100);
				Assert.DoesNotContain(a.character_name, ServerFixture.command("clients"));
				// The same user can now log in again, although a second login on a connected
				// account closes.
				using (GameClient again = new GameClient())
				{
					again.send(GameClient.authenticate(a.user, "pass"));
					Assert.Equal(a.user, again.wait<Authentication>().username);
				}
			}
		}

		[Fact]
		public void a_packet_in_two_pieces_is_read_whole()
		{
			ServerFixture.command("account splitter pass");
			using (GameClient c = new GameClient())
			{
				c.wait<News>();
				byte[] data = GameClient.authenticate("splitter", "pass").data;
				// Sends ten bytes, then the rest half a second later, so the server has to hold
				// the partial packet and join it with the second piece.
				c.send_raw(data[..10]);
				Thread.Sleep(500);
				c.send_raw(data[10..]);
				Assert.Equal("splitter", c.wait<Authentication>().username);
			}
		}
	}
}
