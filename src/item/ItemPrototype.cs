/*
 * Static item definitions read from XML game data. The ItemPrototypes singleton is built when the
 * type is initialized: it walks each item_prototype element and writes every attribute, with "_"
 * prefixed to its name, into the public field of that name through DataSetter. DataSetter picks an
 * int, string or double parser from the field's type. Attributes on the nested equipment, weapon,
 * non_weapon and consumption elements go into the same set of fields, and shifter elements are
 * parsed into an ItemShifter array. Finished prototypes are stored by _id.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Globalization;

using jalbenex.game;


namespace jalbenex.item
{
	/// <summary>
	/// ItemPrototype の概要の説明です。
	/// </summary>
	public sealed class ItemPrototype
	{
		public enum EquipmentType
		{
			/// <summary>
			/// Weapon is 1 and the following members take 2 through 13; 0 is not a member and
			/// stands for a non-equippable item in ItemInstance.create.
			/// </summary>
			e_weapon = 1,
			e_shield,
			e_body,
			e_head,
			e_arms,
			e_legs,
			e_waist,
			e_necklace,
			e_ring1,
			e_ring2,
			e_pendant1,
			e_pendant2,
			e_pendant3,
		}

		public enum ItemClass
		{
			ic_normal = 0,
			ic_excellent = 1,
			ic_emperial = 2,
			ic_devine = 4,
			ic_combined = 5,
			ic_growth = 6,
			ic_devine_equipment = 7,
		}

		/// <summary>
		/// The values are single bits that are OR-ed together in _flag and tested with &amp;.
		/// </summary>
		public enum Flag
		{
			f_mergeable = 1,
			f_consumable = 2,
			f_heal_hp    = 4,
			f_heal_mp    = 8,
			f_heal_p     = 16,      // % 回復
			f_skill      = 32,      // スキル発動
		}

		/// <summary>
		/// These field names are the XML attribute names with "_" in front, so the attribute id
		/// fills _id.
		/// </summary>
		public int _id;
		public string _name;
		public int _item_class;
		public int _weight;
		public int _flag;          // 特殊フラグ
		public int _equipment_type;
		public int _durability;

		public string _equipable_classes;	// 装備できるクラス
		public string _required_conditions;	// 装備するのに必要な能力

		public ItemShifter[] _shifter;		// シフター

		// 装備品情報
		public int _defense;
		public int _dodge;
		public int _attack_min;
		public int _attack_max;
		public int _accuracy;
		public int _attack_speed;
		public double _str;
		public double _dex;
		public double _int;

		//　消費アイテムの情報
		public int _consumption_effect;

		// コンストラクタ
		public ItemPrototype()
		{
		}

		// 未サポート
		public void load()
		{
		}
	} // class ItemPrototype

	internal sealed class DataBindString: DataBindInterface
	{
		public void set_attribute(ItemPrototype ip, FieldInfo field, string s)
		{
			field.SetValue(ip, s);
		}
	}

	internal sealed class DataBindInt: DataBindInterface
	{
		public void set_attribute(ItemPrototype ip, FieldInfo field, string s)
		{
			// Non-numeric text throws FormatException, and that exception escapes the
			// ItemPrototypes initialization.
			field.SetValue(ip, Int32.Parse(s));
		}
	}

	internal sealed class DataBindDouble: DataBindInterface
	{
		NumberFormatInfo _format_info;

		public DataBindDouble()
		{
			_format_info = new NumberFormatInfo();
			// A newly created NumberFormatInfo has invariant settings, so "." is read as the
			// decimal point whatever the machine's culture is.
			_format_info.CurrencyDecimalSeparator = ".";
		}

		public void set_attribute(ItemPrototype ip, FieldInfo field, string s)
		{
			field.SetValue(ip, Double.Parse(s, _format_info));
		}
	}

	internal sealed class DataSetter
	{
		private Type _type;
		private Hashtable _data_binder;

		public DataSetter()
		{
			_type = Type.GetType("jalbenex.item.ItemPrototype");
			_data_binder = new Hashtable();

			Hashtable type_data = new Hashtable();
			type_data[Type.GetType("System.Int32")]  = new DataBindInt();
			type_data[Type.GetType("System.String")] = new DataBindString();
			type_data[Type.GetType("System.Double")] = new DataBindDouble();

			// フィールド分、型をチェック
			foreach (FieldInfo fi in _type.GetFields()) {
				if (type_data.ContainsKey(fi.FieldType)) {
					_data_binder[fi] = type_data[fi.FieldType];
				}
			}
		}

		public void set_attribute(ItemPrototype ip, string name, string val)
		{
			// An attribute with no matching public field yields a null FieldInfo, and Hashtable
			// rejects a null key. A field without a binder yields a null di. Either case throws,
			// so every attribute must name a bindable field.
			FieldInfo fi = _type.GetField(name);
			DataBindInterface di = (DataBindInterface)_data_binder[fi];
			di.set_attribute(ip, fi, val);
		}
	}

	/// <summary>
	/// ItemPrototype の概要の説明です。
	/// </summary>
	public sealed class ItemPrototypes
	{
		// インスタンス
		private static ItemPrototypes _instance = new ItemPrototypes();
		// テーブル
		private Hashtable _items;

		public static ItemPrototypes instance {
			get {
				return _instance;
			}
		}
		public Hashtable items {
			get {
				return _items;
			}
		}

		private ItemPrototypes()
		{
			_items = new Hashtable();
			
			// プロトタイプを作成
			make_items();
		}

		// 情報をまとめる
		private void make_items()
		{
			// This runs during type initialization, so GameData.item_prototypes has to be loaded
			// before ItemPrototypes is first used.
			XmlElement root = GameData.item_prototypes;
			DataSetter ds = new DataSetter();

			foreach (XmlNode ip_n in root.ChildNodes) {
				// Skips comments, text and any elements with other names.
				if (ip_n.Name != "item_prototype") {
					continue;
				}

				ItemPrototype ip = new ItemPrototype();

				foreach (XmlAttribute attr in ip_n.Attributes) {
					ds.set_attribute(ip, "_" + attr.Name, attr.Value);
				}

				// 装備情報など
				if (ip_n["equipment"] != null) {
					XmlElement e_n = ip_n["equipment"];
					foreach (XmlAttribute attr in e_n.Attributes) {
						ds.set_attribute(ip, "_" + attr.Name, attr.Value);
					}

					// 武器かそれ以外か
					if (e_n["weapon"] != null) {
						XmlElement wnw_n = e_n["weapon"];
						foreach (XmlAttribute attr in wnw_n.Attributes) {
							ds.set_attribute(ip, "_" + attr.Name, attr.Value);
						}
					}
					if (e_n["non_weapon"] != null) {
						XmlElement wnw_n = e_n["non_weapon"];
						foreach (XmlAttribute attr in wnw_n.Attributes) {
							ds.set_attribute(ip, "_" + attr.Name, attr.Value);
						}
					}
				
					// シフター情報
					if (e_n["shifters"] != null) {
						XmlElement sh_n = e_n["shifters"];
						// Only the child elements count; comments and text have no attributes to read.
						ip._shifter = new ItemShifter[sh_n.SelectNodes("*").Count];
						// i walks the same child-element order that sized the array, so each slot
						// gets exactly one shifter.
						int i = 0;	
						foreach (XmlNode ssh_n in sh_n.SelectNodes("*")) {
							ItemShifter sh = ip._shifter[i] = new ItemShifter();
							// Each shifter element needs type, value_min and value_max; if one is
							// missing, the null attribute throws here.
							string ishifter_type_str = ssh_n.Attributes["type"].Value;
							string ishifter_value_min_str = ssh_n.Attributes["value_min"].Value;
							string ishifter_value_max_str = ssh_n.Attributes["value_max"].Value;
							// Names come from ShifterType with "st_" removed and a five-letter
							// "_r" or "_p" ending turned into "+" or "%". For example, st_acc_r
							// becomes "acc+" and st_acc_p becomes "acc%".
							sh._type = ItemShifters.instance.from_name(ishifter_type_str);
							sh._value_min = Int32.Parse(ishifter_value_min_str);
							sh._value_max = Int32.Parse(ishifter_value_max_str);
							i++;
						}
					}
				}

				// 消費アイテム
				if (ip_n["consumption"] != null) {
					XmlElement cs_n = ip_n["consumption"];
					foreach (XmlAttribute attr in cs_n.Attributes) {
						ds.set_attribute(ip, "_" + attr.Name, attr.Value);
					}
				}

				// A repeated id replaces the earlier prototype, and an element without an id
				// attribute is stored under 0.
				_items[ip._id] = ip;
			}
		} // end function
	
		// インデクサ、(アイテムＩＤ)
		public ItemPrototype this[int item_id] {
			get {
				// An unknown id gives null rather than throwing.
				if (_items.ContainsKey(item_id)) {
					return (ItemPrototype)_items[item_id];
				}
				else {
					return null;
				}
			}

		}
	} // end class

	/// <summary>
	/// ItemRequirement の概要の説明です。
	/// </summary>
	public class ItemRequirement
	{
		static string[] _requirement_name = {"lvl", "str", "dex", "sta", "int"};

		// Ctor
		public ItemRequirement()
		{
		}
	}
}
