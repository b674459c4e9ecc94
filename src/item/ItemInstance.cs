/*
 * Runtime items built from an ItemPrototype. create picks the subclass from the prototype's
 * equipment type and consumable flag, rolls shifter values within the prototype's ranges, and then
 * registers the item with ItemManager, which supplies its id. A consumable chooses its effect
 * handler once in its constructor from the prototype flags, and use dispatches to that handler.
 * Weapons compute attack values by combining the character's stats with the prototype's
 * multipliers.
 */
using System.Data;

using jalbenex.game;
using jalbenex.manager;
using jalbenex.packet;
using jalbenex.serverpacket;


namespace jalbenex.item
{
	/// <summary>
	/// ItemInstance の概要の説明です。
	/// </summary>
	public abstract class ItemInstance
	{
		protected ItemPrototype _prototype;
		protected Player _owner;
		protected int _id;                // アイテムインスタンス ID
		protected int _count;             // アイテムの個数
		protected int _durability;        // 耐久力
		protected int _item_class;        // 武器の属性
		protected int[] _shifter;
		protected int[] _shifter_parameter;

		// プロパティ
		public ItemPrototype prototype {
			get {
				return _prototype;
			}
		}

		public Player owner {
			get {
				return _owner;
			}
			set {
				_owner = value;
			}
		}

		public int id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		public int count {
			get {
				return _count;
			}
			set {
				_count = value;
			}
		}

		public int durability {
			get {
				return _durability;
			}
			set {
				_durability = value;
			}
		}

		public int item_class {
			get {
				return _item_class;
			}
			set {
				_item_class = value;
			}
		}

		public int[] shifter {
			get {
				return _shifter;
			}
		}
		public int[] shifter_parameter {
			get {
				return _shifter_parameter;
			}
		}

		// コンストラクタ
		protected ItemInstance(ItemPrototype prototype, Player owner)
		{
			_prototype = prototype;
			_owner = owner;
			// NormalItemInstance copies this value again after this constructor has run, which
			// gives the same result.
			_item_class = _prototype._item_class;
		}

		// アイテムの読み込み
		public static ItemInstance load(Player owner, DataRow data)
		{
			// データ読み込みは未実装
			return null;
		}

		// アイテムインスタンスの作成 ItemManager への登録をここで行なう
		public static ItemInstance create(ItemManager im, ItemPrototype prototype, Player owner)
		{
			ItemInstance ii;

			// Type 1 is a weapon and 0 is a non-equippable item. Every other value, including the
			// remaining EquipmentType members, becomes an EquipmentInstance.
			switch (prototype._equipment_type) {
				case (int)ItemPrototype.EquipmentType.e_weapon: 
					ii = new WeaponInstance(prototype, owner);
					ii.make_shifters();
					break;

				// Consumables skip make_shifters, so their shifter and shifter_parameter arrays
				// stay null; code reading those arrays has to allow for that.
				case 0:
					// 装備してないアイテム、特殊処理があり、シフターもあるかもしれない

					// まず、消費アイテムかどうか調べる
					if ((prototype._flag & (int)ItemPrototype.Flag.f_consumable) != 0) {
						// 消費アイテム
						ii = new ConsumptionItemInstance(prototype, owner);
					}
					else {
						// 通常のアイテム
						ii = new NormalItemInstance(prototype, owner, 1);
						ii.make_shifters();
					}
					break;

				default:
					ii = new EquipmentInstance(prototype, owner);
					ii.make_shifters();
					break;
			}

			// アイテムインスタンスのＩＤを確保
			ii.id = im.register(ii);

			return ii;
		}

		// シフターの作成
		public virtual void make_shifters()
		{
			int len;
			// A prototype without shifters gives zero-length arrays rather than null.
			if (_prototype._shifter == null) {
				len = 0;
			}
			else {
				len = _prototype._shifter.Length;
			}
			_shifter           = new int[len];
			_shifter_parameter = new int[len];

			for (int i=0; i<len; i++) {
				ItemShifter proto_is = _prototype._shifter[i];
				_shifter[i]           = (int)(proto_is._type);
				// The two arrays are parallel and follow the prototype's shifter order. Each
				// parameter comes from GameRandom using that shifter's min and max.
				_shifter_parameter[i] = GameRandom.instance.shifter_value(proto_is._value_min, proto_is._value_max);
			}
		}

		// パケットつくる <- 作成のためのオブジェクトのみ
		public ItemExit make_item_exit()
		{
			// The packet carries only the instance id, so it has to be built after create has
			// assigned that id.
			ItemExit pret = new ItemExit();
			pret.item_id = _id;// アイテムＩＤ
			return pret;
		}
	}

	/// <summary>
	/// NormalItemInstance の概要の説明です。
	/// </summary>
	public class NormalItemInstance: ItemInstance
	{
		public NormalItemInstance(ItemPrototype prototype, Player owner, int count) : base(prototype, owner)
		{
			_count = count;
			_item_class = _prototype._item_class;
		}
	}

	/// <summary>
	/// EquipmentInstance の概要の説明です。
	/// </summary>
	public class EquipmentInstance: ItemInstance
	{
		public EquipmentInstance(ItemPrototype prototype, Player owner) : base(prototype, owner)
		{
			_count      = 1;
			_durability = _prototype._durability;
		}
	}

	/// <summary>
	/// WeaponInstance の概要の説明です。
	/// </summary>
	public class WeaponInstance: ItemInstance
	{
		public WeaponInstance(ItemPrototype prototype, Player owner) : base(prototype, owner)
		{
			_count      = 1;
			_durability = _prototype._durability;
		}

		// 命中力の計算
		public int calculate_attack(jalbenex.character.PlayerStatusCalculator psc)
		{
			// The result is sdex×dex plus sstr×str×attack_per_str, truncated toward zero. For
			// example, 50×1.5 + 40×2.0×0.5 = 75 + 40 = 115.
			int attack = (int)(psc._sdex * _prototype._dex + psc._sstr * _prototype._str * psc._character.class_data._attack_per_str);
			return attack;
		}

		// 魔術攻撃力の計算
		public int calculate_magic_attack(jalbenex.character.PlayerStatusCalculator psc)
		{
			// The result is sint×int×magic_per_int, truncated. For example, 60×1.2×0.5 = 36.
			int attack = (int)(psc._sint * _prototype._int * psc._character.class_data._magic_per_int);
			return attack;
		}
	}

	// 消費アイテムクラス
	public class ConsumptionItemInstance: ItemInstance
	{
		protected int _effect;
		protected int _flags;
		protected ConsumptionHandler _consumption_handler;

		/// <summary>
		/// The heal flags take priority over f_skill, and f_heal_p switches healing from fixed to
		/// percentage. If neither a heal flag nor f_skill is set, the handler stays null and use
		/// does nothing.
		/// </summary>
		public ConsumptionItemInstance(ItemPrototype prototype, Player owner) : base(prototype, owner)
		{
			_count      = 1;
			_durability = _prototype._durability;
			_effect     = _prototype._consumption_effect;
			_flags      = _prototype._flag;

			// 処理コードの決定
			if ((_flags & ((int)ItemPrototype.Flag.f_heal_hp | (int)ItemPrototype.Flag.f_heal_mp)) != 0) {
				// HP/MP回復
				if ((_flags & (int)ItemPrototype.Flag.f_heal_p) != 0) {
					// %回復
					_consumption_handler = new ConsumptionHandler(use_healing_p);
				}
				else {
					// 通常の回復
					_consumption_handler = new ConsumptionHandler(use_healing);
				}
			}
			else if ((_flags & (int)ItemPrototype.Flag.f_skill) != 0) {
				// スキル実行
				_consumption_handler = new ConsumptionHandler(use_skill);
			}
		}

		// アイテム使用
		public void use(jalbenex.character.Character c)
		{
			// The handler runs through reflection on its MethodInfo with this item as the target;
			// the character is the only argument.
			object[] arg = {c};
			// If no heal or skill flag is set, there is no handler and using the item does nothing.
			if (_consumption_handler != null)
				_consumption_handler.Method.Invoke(this, arg);
		}

		// HP/MP回復処理
		protected void use_healing(jalbenex.character.Character c)
		{
			if ((_flags & (int)ItemPrototype.Flag.f_heal_hp) != 0) {
				c.heal_hp(_effect);
			}
			if ((_flags & (int)ItemPrototype.Flag.f_heal_mp) != 0) {
				c.heal_mp(_effect);
			}
		}

		// HP/MP%回復処理
		protected void use_healing_p(jalbenex.character.Character c)
		{
			if ((_flags & (int)ItemPrototype.Flag.f_heal_hp) != 0) {
				// Heals a percentage of the maximum, truncated. With hp_max 250 and effect 30,
				// 250×30/100.0 = 75. If both HP and MP flags are set, both are healed by the same
				// percentage.
				c.heal_hp((int)((c.hp_max * _effect) / 100.0));				
			}
			if ((_flags & (int)ItemPrototype.Flag.f_heal_mp) != 0) {
				c.heal_mp((int)((c.mp_max * _effect) / 100.0));				
			}
		}

		// スキル実行
		protected void use_skill(jalbenex.character.Character c)
		{
			// 実装していない
		}

		// 消費アイテム用デリゲート
		protected delegate void ConsumptionHandler(jalbenex.character.Character c);
	}
}
