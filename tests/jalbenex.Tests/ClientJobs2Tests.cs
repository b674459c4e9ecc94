/*
 * Exercises item, stat, skill, dialog, monster and shop jobs against the shared server through
 * GameClient. Items come from the shop through buy. fill_bag reaches a full bag for the cases that
 * need no free slot. Many checks pair an acting client with a watching one that sees what the
 * server broadcasts. Several tests end with a request the server answers by closing the
 * connection.
 */
using System;
using System.Collections.Generic;
using jalbenex.clientpacket;
using jalbenex.item;
using jalbenex.map;
using jalbenex.packet;
using jalbenex.serverpacket;
using Xunit;

namespace jalbenex.Tests
{
	[Collection("server")]
	public class ClientJobs2Tests
	{
		static void unequip(GameClient c, uint item_id)
		{
			UnEquip u = new UnEquip();
			u.item_id = item_id;
			c.send(u);
		}

		/// <summary>
		/// Fills the bag with the test items, then buys until the shop answers that no slot is left.
		/// </summary>
		static void fill_bag(GameClient c)
		{
			// The "test" command only works while debug commands are on, so the setting is on just
			// for the two says.
			ServerFixture.debug_commands(true);
			c.say("test");
			c.say("test");
			// Each "test" batch ends with prototype 1200, so waiting for it twice makes sure both
			// batches arrived before any buying.
			c.wait<ItemInfo>(i => i.item_prototype == 1200);
			c.wait<ItemInfo>(i => i.item_prototype == 1200);
			ServerFixture.debug_commands(false);
			BuyItem b = new BuyItem();
			b.item_prototype_id = 2678;
			b.count = 1;
			// Thirty-six tries cap the loop. A trading flag of 1 is the shop's answer that no slot
			// is left.
			for (int i = 0; i < 36; i++)
			{
				c.send(b);
				if (c.wait<ItemTrading>().flag == 1)
					return;
			}
			Assert.Fail("the bag never filled");
		}

		[Fact]
		public void equip_counts_the_item_and_shows_it_to_viewers()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				ItemInfo sword = a.buy(3601);
				a.equip(sword.item_id, 1);
				// These waits run in the order the server sends: final status, then the equip
				// result, then health and mana. A packet that came earlier would be skipped and
				// its wait would time out.
				CharacterFinalStatus status = a.wait<CharacterFinalStatus>();
				Assert.True(status.attack_min >= 500);
				ItemEquiping ie = a.wait<ItemEquiping>();
				Assert.Equal(0, ie.flag);
				Assert.Equal(1, ie.equipment_type);
				Assert.NotNull(a.wait<Health>());
				Assert.NotNull(a.wait<Mana>());
				Assert.NotNull(b.wait<OutfitChange>(o => o.character_id == a.character_id && o.item_prototype == 3601 && o.equipment_type == 1));
				// An item id the player does not have ends the connection.
				a.equip(12345, 2);
				Assert.True(a.closed());
			}
		}

		[Fact]
		public void unequip_puts_the_item_back_unless_the_bag_is_full()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				ItemInfo helmet = a.buy(2678);
				a.equip(helmet.item_id, 4);
				int defense = a.wait<CharacterFinalStatus>().defense;
				unequip(a, helmet.item_id);
				List<Packet> got = a.collect(1000);
				// Unequipping lowers defense and sends exactly one ItemUnequiping with flag 0.
				// Viewers see 0xffff as the prototype for that place.
				Assert.True(((CharacterFinalStatus)got.Find(p => p is CharacterFinalStatus)).defense < defense);
				Assert.Equal(0, ((ItemUnequiping)Assert.Single(got, p => p is ItemUnequiping)).flag);
				Assert.NotNull(b.wait<OutfitChange>(o => o.character_id == a.character_id && o.item_prototype == 0xffff));
				a.equip(helmet.item_id, 4);
				Assert.Equal(0, a.wait<ItemEquiping>().flag);
				// With the bag full, unequipping fails with flag 1 and leaves the helmet on, so
				// the second try fails the same way.
				fill_bag(a);
				unequip(a, helmet.item_id);
				Assert.Equal(1, a.wait<ItemUnequiping>().flag);
				unequip(a, helmet.item_id);
				Assert.Equal(1, a.wait<ItemUnequiping>().flag);
				// The last helmet bought while filling the bag can still go into place 4.
				// Unequipping the first helmet's id after that closes the connection.
				ItemInfo other = (ItemInfo)a.history.FindLast(p => p is ItemInfo && ((ItemInfo)p).item_prototype == 2678);
				a.equip(other.item_id, 4);
				Assert.Equal(0, a.wait<ItemEquiping>().flag);
				unequip(a, helmet.item_id);
				Assert.True(a.closed());
			}
		}

		[Fact]
		public void status_points_raise_a_stat_and_an_unknown_stat_is_refused()
		{
			using (GameClient a = GameClient.play())
			{
				AssignStatus s = new AssignStatus();
				s.status_id = 1;
				a.send(s);
				Assert.Equal(0, a.wait<StatusAssigning>().flag);
				Assert.NotNull(a.wait<SkillsLevel>());
				// Equipping is a way to get a fresh CharacterFinalStatus, whose status_str is 1
				// after the point is spent.
				a.equip(a.buy(2678).item_id, 4);
				Assert.Equal(1, a.wait<CharacterFinalStatus>().status_str);
				// Status id 5 is refused with flag 1.
				s.status_id = 5;
				a.send(s);
				Assert.Equal(1, a.wait<StatusAssigning>().flag);
			}
		}

		[Fact]
		public void skill_points_stop_at_the_assignable_level_and_an_unknown_skill_closes()
		{
			using (GameClient a = GameClient.play())
			{
				AssignSkill s = new AssignSkill();
				s.skill_id = 50;
				// Each of the five assignments keeps skill 50 in slot 0 and raises its level to
				// the loop count. The sixth assignment is refused.
				for (int level = 1; level <= 5; level++)
				{
					a.send(s);
					Assert.Equal(0, a.wait<SkillAssigning>().flag);
					Assert.Equal(50u, a.wait<SkillsAvailable>().get_skill(0));
					Assert.Equal(level, a.wait<SkillsLevel>().get_skill_level(0));
				}
				a.send(s);
				Assert.Equal(1, a.wait<SkillAssigning>().flag);
				// An unknown skill id ends the connection.
				s.skill_id = 9999;
				a.send(s);
				Assert.True(a.closed());
			}
		}

		static void use_skill(GameClient c, uint skill, int target)
		{
			UseSkill u = new UseSkill();
			u.skill_id = skill;
			u.character_id = target;
			c.send(u);
		}

		[Fact]
		public void a_learned_skill_is_used_once_per_cooldown()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				int slime = a.npc_id("Slime");
				// An unlearned skill shows nothing to b within one second.
				use_skill(a, 21, 0);
				Assert.Null(b.wait<SkillUsing>(u => u.source_character_id == a.character_id, 1000));
				AssignSkill s = new AssignSkill();
				s.skill_id = 21;
				a.send(s);
				s.skill_id = 29;
				a.send(s);
				// Two quick uses produce one SkillUsing and set bit 24 of flag1, 16777216. No
				// second SkillUsing comes within 1200 ms, so the second use fell inside the
				// cooldown.
				use_skill(a, 21, 0);
				use_skill(a, 21, 0);
				Assert.Equal(21u, b.wait<SkillUsing>(u => u.source_character_id == a.character_id).skill_id);
				Assert.Equal(21u, a.wait<SkillState>().skill_id);
				Assert.NotNull(b.wait<StatusFlag>(f => f.character_id == a.character_id && (f.flag1 & 16777216) != 0));
				Assert.Null(b.wait<SkillUsing>(u => u.source_character_id == a.character_id, 1200));
				// Skill 29 on the slime reaches b as a SkillUsing with that target, followed by an
				// attack.
				use_skill(a, 29, slime);
				Assert.Equal(29u, b.wait<SkillUsing>(u => u.source_character_id == a.character_id && u.target_character_id == slime).skill_id);
				Assert.NotNull(b.wait<Attacking>(t => t.src_id == a.character_id && t.dst_id == slime));
			}
		}

		[Fact]
		public void talking_to_an_actor_opens_its_dialog_and_to_a_monster_closes()
		{
			using (GameClient a = GameClient.play())
			{
				Talk t = new Talk();
				t.character_id = a.npc_id("Guide");
				a.send(t);
				Assert.Equal(5u, a.wait<OpenDialog>().dialog_id);
				// Talking to a monster ends the connection.
				t.character_id = a.npc_id("Slime");
				a.send(t);
				Assert.True(a.closed());
			}
		}

		[Fact]
		public void a_killed_monster_comes_back_with_its_id_and_a_monster_attacks_who_it_sees()
		{
			using (GameClient a = GameClient.play())
			{
				int slime = a.npc_id("Slime");
				a.arm();
				// a watches its own blows until the slime dies. The slime leaves the view and
				// comes back under the same id.
				Assert.NotNull(a.strike<CharacterDeath>(slime, a, d => d.character_id == slime));
				Assert.NotNull(a.wait<CharacterExit>(e => e.character_id == slime));
				Assert.Equal(slime, a.wait<serverpacket.CharacterEntry>(e => e.character_name == "Slime").character_id);
				// The profile id is compared as a ushort, and a then steps onto the slime's
				// position.
				CharacterProfile p = a.wait<CharacterProfile>(q => q.character_id == (ushort)slime);
				a.move(p.pos_x, p.pos_y);
				// The slime may take several seconds to strike, hence the ten-second wait; a's
				// health then drops below 1038.
				Assert.NotNull(a.wait<Attacking>(t => t.src_id == slime && t.dst_id == a.character_id, 10000));
				Assert.NotNull(a.wait<Health>(h => h.health < 1038));
			}
		}

		[Fact]
		public void buying_takes_1_to_99_of_a_known_item_into_a_free_slot()
		{
			using (GameClient a = GameClient.play())
			{
				Assert.Equal(99, a.buy(1200, 99).count);
				fill_bag(a);
				BuyItem b = new BuyItem();
				b.item_prototype_id = 1200;
				// A count of 100, sent with the bag full, closes the connection.
				b.count = 100;
				a.send(b);
				Assert.True(a.closed());
			}
			using (GameClient a = GameClient.play())
			{
				BuyItem b = new BuyItem();
				// A prototype the shop does not know closes a fresh client.
				b.item_prototype_id = 4242;
				b.count = 1;
				a.send(b);
				Assert.True(a.closed());
			}
		}

		[Fact]
		public void selling_takes_the_item_away()
		{
			using (GameClient a = GameClient.play())
			{
				SellItem s = new SellItem();
				s.item_id = (int)a.buy(2678).item_id;
				a.send(s);
				Assert.Equal(0, a.wait<ItemSelling>().flag);
				// Selling the same id a second time fails with flag 1, since the item is gone.
				a.send(s);
				Assert.Equal(1, a.wait<ItemSelling>().flag);
			}
		}

		[Fact]
		public void a_potion_heals_and_is_used_up()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				UseItem u = new UseItem();
				u.item_id = (int)a.buy(2678).item_id;
				// The helmet cannot be used, so the server answers with flag 1.
				a.send(u);
				Assert.Equal(1, a.wait<ItemUsing>().flag);
				u.item_id = (int)a.buy(1200, 2).item_id;
				b.arm();
				// b strikes until a's health is under 1000, so the potion has room to heal more
				// than 50.
				Health hit = b.strike<Health>(a.character_id, a, h => h.health < 1000);
				Assert.NotNull(hit);
				a.send(u);
				Assert.NotNull(a.wait<Health>(h => h.health > hit.health + 50));
				Assert.Equal(0, a.wait<ItemUsing>().flag);
				// The stack of two lasts for two uses, and the third use fails with flag 1.
				a.send(u);
				Assert.Equal(0, a.wait<ItemUsing>().flag);
				a.send(u);
				Assert.Equal(1, a.wait<ItemUsing>().flag);
			}
			// A consumable with neither a heal nor a skill flag has no effect to run.
			ItemPrototype plain = new ItemPrototype();
			plain._flag = (int)ItemPrototype.Flag.f_consumable;
			new ConsumptionItemInstance(plain, null).use(null);
		}

		[Fact]
		public void a_thrown_item_is_picked_up_by_its_thrower_and_else_vanishes()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				ThrowItem t = new ThrowItem();
				t.item_id = (int)a.buy(2678).item_id;
				// b cannot pick up a's dropped item, while a can. The item keeps its id and b sees
				// it leave the ground.
				a.send(t);
				Assert.NotNull(a.wait<ItemThrowing>());
				Assert.NotNull(b.wait<ItemEntry>(e => e.item_id == t.item_id));
				PickItem p = new PickItem();
				p.item_id = t.item_id;
				b.send(p);
				Assert.Equal(1, b.wait<ItemPicking>().flag);
				a.send(p);
				Assert.Equal(0, a.wait<ItemPicking>().flag);
				Assert.Equal((uint)t.item_id, a.wait<ItemInfo>().item_id);
				Assert.NotNull(b.wait<ItemExit>(e => e.item_id == t.item_id));
				t.item_id = (int)a.buy(2678).item_id;
				a.send(t);
				Assert.NotNull(b.wait<ItemEntry>(e => e.item_id == t.item_id));
				// An item nobody picks up leaves the ground, so the wait allows its lifetime plus
				// five seconds.
				Assert.NotNull(b.wait<ItemExit>(e => e.item_id == t.item_id, DroppedItem.ITEM_LAST_TIME + 5000));
			}
		}
	}
}
