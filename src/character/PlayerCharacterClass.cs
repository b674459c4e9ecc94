/*
 * Holds the fixed stat tables for four playable classes: flat starting values plus growth rates
 * per level and per primary attribute, each table filled by its own static factory on a fresh
 * instance. The factories differ only in the numbers and in the _id and _name they assign, and
 * none of them sets _magic_base, so it keeps its default of zero in all four. can_equip is a
 * single shared check that accepts every item.
 */
using jalbenex.item;

namespace jalbenex.character
{
	/// <summary>
	/// Sealed, so class-specific behaviour comes only from the numbers a factory writes into the
	/// public fields.
	/// </summary>
	public sealed class PlayerCharacterClass : CharacterClass
	{
		/// <summary>
		/// Flat integer starting values, set once per class by the factories.
		/// </summary>
		public int _weight_base;
		public int _hp_base;
		public int _mp_base;
		public int _hp_recovery_base;
		public int _mp_recovery_base;
		public int _critical_base;
		public int _attack_base;
		public int _dodge_base;
		public int _accuracy_base;
		public int _defense_base;
		public int _magic_base;
		/// <summary>
		/// Growth rates are doubles, so whatever multiplies them by a level or attribute must round
		/// or truncate to get whole stat points.
		/// </summary>
		public double _weight_per_level;
		public double _hp_per_level;
		public double _mp_per_level;
		/// <summary>
		/// Each rate pairs a stat with one attribute: strength drives attack, dexterity drives
		/// dodge and accuracy, stamina drives hp, weight and defense, and intelligence drives mp
		/// and magic.
		/// </summary>
		public double _attack_per_str;
		public double _dodge_per_dex;
		public double _accuracy_per_dex;
		public double _hp_per_sta;
		public double _weight_per_sta;
		public double _defense_per_sta;
		public double _mp_per_int;
		public double _magic_per_int;
		public int _movement_speed;

		/// <summary>
		/// Starting _name as empty means an instance built directly, not through a factory, still
		/// has a non-null name.
		/// </summary>
		public PlayerCharacterClass()
		{
			_name = "";
		}
		
		/// <summary>
		/// Returns true for any item, including null, without looking at the class or the item.
		/// </summary>
		public bool can_equip( ItemInstance ii ) {
			return true;
		}

		/// <summary>
		/// The factories assign ids 1 to 4 in the order paladin, valkyrie, magician, warrior, so an
		/// id read back from a stored character picks the matching factory only while this
		/// numbering is kept.
		/// </summary>
		public static PlayerCharacterClass make_paladin_class() {
			PlayerCharacterClass pc = new PlayerCharacterClass();
			pc._id = 1;
			pc._name = "paladin";
			pc._weight_base = 240;
			pc._hp_base = 30;
			pc._mp_base = 30;
			pc._hp_recovery_base = 2;
			pc._mp_recovery_base = 2;
			pc._attack_base = 3;
			pc._critical_base = 5;
			pc._dodge_base = 2;
			pc._accuracy_base = 4;
			pc._defense_base = 1;
			pc._weight_per_level = 6.0;
			pc._hp_per_level = 8.0;
			pc._mp_per_level = 2.4;
			pc._attack_per_str = 1.4;
			pc._accuracy_per_dex = 2.4;
			pc._dodge_per_dex = 2.4;
			pc._hp_per_sta = 4.0;
			pc._weight_per_sta = 6.0;
			pc._defense_per_sta = 1.4;
			pc._mp_per_int = 2.4;
			pc._magic_per_int = 0.7;
			pc._movement_speed = 15;
			return pc;
		}

		public static PlayerCharacterClass make_valkyrie_class() {
			PlayerCharacterClass pc = new PlayerCharacterClass();
			pc._id = 2;
			pc._name = "valkyrie";
			pc._weight_base = 210;
			pc._hp_base = 30;
			pc._mp_base = 30;
			pc._hp_recovery_base = 2;
			pc._mp_recovery_base = 2;
			pc._attack_base = 3;
			pc._critical_base = 5;
			pc._dodge_base = 4;
			pc._accuracy_base = 6;
			pc._defense_base = 1;
			pc._weight_per_level = 4.0;
			pc._hp_per_level = 7.0;
			pc._mp_per_level = 3.0;
			pc._attack_per_str = 1.2;
			// The valkyrie's dexterity rates are the highest of the four: 4.8 per point for both
			// accuracy and dodge, against 2.4, 1.8 and 2.0 for the others.
			pc._accuracy_per_dex = 4.8;
			pc._dodge_per_dex = 4.8;
			pc._hp_per_sta = 3.0;
			pc._weight_per_sta = 4.0;
			pc._defense_per_sta = 1.1;
			pc._mp_per_int = 1.8;
			pc._magic_per_int = 0.8;
			pc._movement_speed = 10;
			return pc;
		}

		public static PlayerCharacterClass make_magician_class() {
			PlayerCharacterClass pc = new PlayerCharacterClass();
			pc._id = 3;
			pc._name = "magician";
			pc._weight_base = 210;
			pc._hp_base = 30;
			pc._mp_base = 30;
			pc._hp_recovery_base = 2;
			pc._mp_recovery_base = 2;
			pc._attack_base = 3;
			pc._critical_base = 5;
			pc._dodge_base = 1;
			pc._accuracy_base = 3;
			pc._defense_base = 1;
			pc._weight_per_level = 4.0;
			pc._hp_per_level = 7.0;
			pc._mp_per_level = 4.8;
			pc._attack_per_str = 0.5;
			pc._accuracy_per_dex = 1.8;
			pc._dodge_per_dex = 1.8;
			pc._hp_per_sta = 2.0;
			pc._weight_per_sta = 4.0;
			pc._defense_per_sta = 0.8;
			// The magician has the largest mp growth, 4.8 per level and 4.8 per intelligence
			// point.
			pc._mp_per_int = 4.8;
			pc._magic_per_int = 1.0;
			pc._movement_speed = 7;
			return pc;
		}

		public static PlayerCharacterClass make_warrior_class() {
			PlayerCharacterClass pc = new PlayerCharacterClass();
			pc._id = 4;
			pc._name = "warrior";
			pc._weight_base = 270;
			pc._hp_base = 30;
			pc._mp_base = 30;
			pc._hp_recovery_base = 2;
			pc._mp_recovery_base = 2;
			pc._attack_base = 2;
			pc._critical_base = 5;
			pc._dodge_base = 2;
			pc._accuracy_base = 4;
			// The warrior is the only class with a defense base of 0, and it has the lowest
			// movement speed, 6, against 15, 10 and 7 for the others.
			pc._defense_base = 0;
			pc._weight_per_level = 8.0;
			pc._hp_per_level = 10.0;
			pc._mp_per_level = 1.8;
			pc._attack_per_str = 1.6;
			pc._accuracy_per_dex = 2.0;
			pc._dodge_per_dex = 2.0;
			pc._hp_per_sta = 4.0;
			pc._weight_per_sta = 8.0;
			pc._defense_per_sta = 1.2;
			pc._mp_per_int = 0.8;
			pc._magic_per_int = 1.3;
			pc._movement_speed = 6;
			return pc;
		}
	}
}
