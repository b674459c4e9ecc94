/*
 * Holds a player's game data: stats, points left to spend, money, skills and item containers. Its
 * values are filled from data rows and turned into status packets for the client. Base skill
 * levels live in one table and shifts in a second, and actual_skill_level adds the two. The shift
 * methods touch only skills the player already has. load goes through the client's character, so
 * the client needs a character before it runs.
 */
using System;
using System.Collections;
using System.Data;
using jalbenex.item;
using jalbenex.serverpacket;
using jalbenex.skill;
using jalbenex.character;

namespace jalbenex.game
{
	public class Player
	{
		/// <summary>
		/// These values index _item_containers directly, so ct_shared_warehouse uses slot 11 of the
		/// 16.
		/// </summary>
		public enum ContainerType : int {
			ct_hand = 0,
			ct_body = 1,
			ct_warehouse = 2,
			ct_shortcut = 3,
			ct_shared_warehouse = 11
		}

		protected uint _id;
		public uint id { get { return _id; } }

		protected Client _client;
		public Client client { get { return _client; } }

		protected ItemContainer[] _item_containers;
		public ItemContainer[] item_containers { get { return _item_containers; } }

		protected int _status_str;
		public int status_str { get { return _status_str; } }

		protected int _status_dex;
		public int status_dex { get { return _status_dex; } }

		protected int _status_sta;
		public int status_sta { get { return _status_sta; } }

		protected int _status_int;
		public int status_int { get { return _status_int; } }

		protected int _fame;
		public int fame { get { return _fame; } }

		protected int _skill_points_available;
		public int skill_points_available { get { return _skill_points_available; } }

		protected int _status_points_available;
		public int status_points_available { get { return _status_points_available; } }

		protected uint _money_in_bank;
		public uint money_in_bank { get { return _money_in_bank; } }

		protected uint _money_in_hand;
		public uint money_in_hand { get { return _money_in_hand; } }

		/// <summary>
		/// Maps a skill id to its base level, stored as boxed ints.
		/// </summary>
		protected Hashtable _skill;
		public Hashtable skill { get { return _skill; } }

		/// <summary>
		/// Maps a skill id to the sum of the shifts applied on top of its base level. A skill that
		/// was never shifted has no entry.
		/// </summary>
		protected Hashtable _skill_revision;
		public Hashtable skill_revision { get { return _skill_revision; } }

		protected int _home_map;
		public int home_map { get { return _home_map; } }

		protected int _weight;
		public int weight { get { return _weight; } }

		protected uint _experience;
		public uint experience { get { return _experience; } }

		protected int _character_level;
		public int character_level { get { return _character_level; } }

		public const int MAX_SKILL_LEVEL = 40;



		public Player(Client c, uint id)
		{
			_client = c;
			_id = id;
			// MAX_SKILL_LEVEL is only the starting capacity here, not a limit on the number of
			// entries.
			_skill = new Hashtable(MAX_SKILL_LEVEL);
			_skill_revision = new Hashtable(MAX_SKILL_LEVEL);
			init_containers();
		}

		private void init_containers()
		{
			// Only indices 0, 1, 2, 3 and 11 get containers, with 36, 14, 50, 3 and 50 slots; the
			// other entries stay null.
			_item_containers = new ItemContainer[16];
			_item_containers[(int)ContainerType.ct_hand] = new ItemContainer((int)ContainerType.ct_hand, this, 36);
			_item_containers[(int)ContainerType.ct_body] = new ItemContainer((int)ContainerType.ct_body, this, 14);
			_item_containers[(int)ContainerType.ct_warehouse] = new ItemContainer((int)ContainerType.ct_warehouse, this, 50);
			_item_containers[(int)ContainerType.ct_shortcut] = new ItemContainer((int)ContainerType.ct_shortcut, this, 3);
			_item_containers[(int)ContainerType.ct_shared_warehouse] = new ItemContainer((int)ContainerType.ct_shared_warehouse, this, 50);
		}

		public void load(DataRow r)
		{
			_client.character.load(r);

			_status_str = (int)r["status_str"];
			_status_dex = (int)r["status_dex"];
			_status_sta = (int)r["status_sta"];
			_status_int = (int)r["status_int"];

			_fame = (int)r["fame"];

			// The stored value is a signed int read as uint, so a negative value becomes a large
			// amount.
			_money_in_hand = (uint)(int)r["money_in_hand"];
			
			_weight = 0;

			// Recreates all containers, dropping whatever items they held before this load.
			init_containers();

			// The level is fixed at 127, which gives 127 skill points and 127 * 4 = 508 status
			// points before any skills are paid for.
			_character_level = 127;

			_skill_points_available = _character_level;
			_status_points_available = _character_level * 4;

			// load skill
			char[] spl = { ',' };
			string[] skill;
			string[] skill_level;

			// The two columns are parallel comma-separated lists. skill_level needs at least as
			// many entries as skill, and any entry that is not a number makes int.Parse throw. For
			// example, "3,7" with "2,0" stores skill 3 at level 2 and leaves 125 skill points,
			// while skill 7 at level 0 is left out.
			skill = ((string)r["skill"]).Split(spl);
			skill_level = ((string)r["skill_level"]).Split(spl);
			_skill.Clear();
			_skill_revision.Clear();
			for (int idx = 0; idx < skill.Length; idx++)
			{
				int sl = int.Parse(skill_level[idx].Trim());
				if (sl != 0)
				{
					_skill[int.Parse(skill[idx].Trim())] = sl;
					_skill_points_available -= sl;
				}
			}
		}

		public void load_player(DataRow r)
		{
			// Only bank money is read here; load does not set it.
			_money_in_bank = (uint)(int)r["money_in_bank"];
		}

		public bool can_equip(ItemInstance ii)
		{
			return _client.character.class_data.can_equip(ii);
		}

		public bool assign_skill(Skill s)
		{
			int id = s.id;
			// Each level costs one point. A raise is refused when no points are left or when the
			// skill has reached its assignable_level. A new skill starts at 1, so a skill at 2
			// with assignable_level 3 rises to 3 and then refuses further raises.
			if (_skill_points_available <= 0)
				return false;
			if (_skill.Contains(id))
			{
				int level = (int)_skill[id];
				if (level >= s.assignable_level)
					return false;
				_skill[id] = level + 1;
			}
			else
			{
				_skill[id] = 1;
			}
			_skill_points_available--;
			return true;
		}

		public bool assign_status(int status_id)
		{
			if (_status_points_available <= 0)
				return false;
			// Ids 1 to 4 pick str, dex, sta and int. Any other id returns false without spending a
			// point.
			switch (status_id)
			{
				case 1:
					_status_str++;
					break;
				case 2:
					_status_dex++;
					break;
				case 3:
					_status_sta++;
					break;
				case 4:
					_status_int++;
					break;
				default:
					return false;
			}
			_status_points_available--;
			return true;
		}

		public void shift_class_skill_level(int shift_value)
		{
			// Adds shift_value to the revision of each owned skill whose class_id is above 0; a
			// negative value undoes an earlier shift. Base levels in _skill stay unchanged.
			foreach (DictionaryEntry de in _skill)
			{
				int skid = (int)de.Key;
				Skill s = Skills.instance[skid];
				if (s.class_id > 0)
				{
					if (_skill_revision.ContainsKey(skid))
						_skill_revision[skid] = (int)_skill_revision[skid] + shift_value;
					else
						_skill_revision[skid] = shift_value;
				}
			}
		}

		public void shift_basic_skill_level(int shift_value)
		{
			// Works like the class shift, but for owned skills with class_id -1.
			foreach (DictionaryEntry de in _skill)
			{
				int skid = (int)de.Key;
				Skill s = Skills.instance[skid];
				if (s.class_id == -1)
				{
					if (_skill_revision.ContainsKey(skid))
						_skill_revision[skid] = (int)_skill_revision[skid] + shift_value;
					else
						_skill_revision[skid] = shift_value;
				}
			}
		}

		public void shift_all_skill_level(int shift_value)
		{
			// Covers each owned skill with a class_id of -1 or more, which includes both groups
			// above as well as class_id 0.
			foreach (DictionaryEntry de in _skill)
			{
				int skid = (int)de.Key;
				Skill s = Skills.instance[skid];
				if (s.class_id >= -1)
				{
					if (_skill_revision.ContainsKey(skid))
						_skill_revision[skid] = (int)_skill_revision[skid] + shift_value;
					else
						_skill_revision[skid] = shift_value;
				}
			}
		}

		public int actual_skill_level(int skill_id)
		{
			// The skill must be owned, because a missing key gives null and unboxing null to int
			// throws. For example, base 5 with a revision of -2 returns 3.
			int r = (int)_skill[skill_id];
			if (!_skill_revision.ContainsKey(skill_id))
				return r;
			return r + (int)_skill_revision[skill_id];
		}

		public bool can_use_skill(Skill s, Character c)
		{
			// Only ownership of the skill is checked.
			if (!_skill.ContainsKey(s.id))
				return false;

			return true;
		}

		public CharacterStatus make_character_status(Client c)
		{
			CharacterStatus cs = new CharacterStatus();
			cs.character_name = _client.character.name;
			// Class and level are cast to byte, and stats and points to ushort, so values outside
			// those ranges wrap.
			cs.character_class = (byte)_client.character.character_class;
			cs.character_level = (byte)_character_level;
			cs.status_str = (ushort)_status_str;
			cs.status_dex = (ushort)_status_dex;
			cs.status_sta = (ushort)_status_sta;
			cs.status_int = (ushort)_status_int;
			cs.fame = (uint)_fame;
			cs.money_in_bank = _money_in_bank;
			cs.money_in_hand = _money_in_hand;
			cs.skill_points_available = (ushort)_skill_points_available;
			cs.status_points_available = (ushort)_status_points_available;
			return cs;
		}

		public MoneyInHand make_money_in_hand()
		{
			MoneyInHand mih = new MoneyInHand();
			mih.money = _money_in_hand;
			return mih;
		}

		public MoneyInBank make_money_in_bank()
		{
			MoneyInBank mib = new MoneyInBank();
			mib.money = 1000000000;
			return mib;
		}

		public Experience make_experience()
		{
			Experience e = new Experience();
			e.experience = _experience;
			return e;
		}

		public void fill_skill_info(SkillsAvailable sa, SkillsLevel sl)
		{
			int idx = 0;
			// Both packets use the same idx for a skill, which pairs each id with its actual
			// level. The order is the Hashtable's enumeration order.
			foreach (DictionaryEntry de in _skill)
			{
				int skid = (int)de.Key;
				sa.set_skill(idx, (uint)skid);
				sl.set_skill(idx, (ushort)actual_skill_level(skid));
				idx++;
			}
		}
	}
}
