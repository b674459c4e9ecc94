/*
 * Holds a player's items in a fixed number of slots and keeps a hashtable from item instance id to
 * instance alongside the slot array. The indexer setter updates both together: writing null
 * empties a slot and drops its id, and writing an item overwrites the slot and its id entry.
 * free_slot and index_of scan the slots in order, while retrieve looks an item up by id through
 * the table. Bad slot indexes are ignored on write and read back as null.
 */
using System;
using System.Collections;

using jalbenex.packet;
using jalbenex.game;


namespace jalbenex.item
{
	/// <summary>
	/// ItemContainer の概要の説明です。
	/// </summary>
	public class ItemContainer
	{
		protected int _id;             // 固有容器ＩＤ
		protected int _capacity;       // 容器の容量
		protected Player _player;		// 容器の所有者

		// 保存されているアイテム
		protected ItemInstance[] _items;

		// ItemInstanceのIDを検索
		protected Hashtable _item_id;

		// プロパティ
		public int id {
			get {
				return _id;
			}
		}

		public int capacity {
			get {
				return _capacity;
			}
		}

		public Player player {
			get {
				return _player;
			}
		}

		public ItemInstance[] items {
			get {
				return _items;
			}
		}

		public Hashtable item_id {
			get {
				return _item_id;
			}
		}

		// コンストラクタ
		public ItemContainer(int id, Player p, int capacity)
		{
			_id = id;
			_player = p;
			_capacity = capacity;
			_items = new ItemInstance[_capacity];
			// The table starts at twice the slot count; this only sizes the hashtable and does not
			// limit how many ids it can hold.
			_item_id = new Hashtable(_capacity * 2); 
		}

		// アイテムの設定と初期化、ItemInstance[index]
		public ItemInstance this[int index] {
			get {
				// An out-of-range index reads as an empty slot instead of throwing.
				if (index >= _capacity || index < 0) return null;
					return _items[index];
				}
				set {
					// Out-of-range writes are dropped silently; dispose relies on this, because
					// index_of returns -1 for an item that is not held, so disposing it changes
					// nothing.
					if (index >= _capacity || index < 0) {
						return;
					}
					ItemInstance current = _items[index];

					// valueがnullの場合はアイテムの破棄
					if (value == null) {
						if (current != null) {
							if (_item_id.Contains(current.id)) _item_id.Remove(current.id);
							_items[index] = null;
						}
					}
					else {
						// Putting an item over an occupied slot drops the old item's ID from the table.
						if (current != null) _item_id.Remove(current.id);
						// Each id maps to a single entry, so if one instance sits in two slots,
						// clearing either slot removes the id for both.
						_item_id[value.id] = value;		// IDで指定可能
						_items[index] = value;
					}
				}
		}

		// 空きスロットの検索 ダメなら -1
		public int free_slot() {
			for (int i=0; i<_capacity; i++) {
				// Returns the lowest empty index, or -1 when every slot is filled or the capacity
				// is 0.
				if (_items[i] == null) return i;
			}
			return -1;
		}

		// index_of: アイテムは最初に現れるインデックスを返します。-1 返却は指定無しを意味します。
		public int index_of(ItemInstance ii) {
			for (int i=0; i<_items.Length; i++) {
				// Compares references, so only the very same instance matches, not another item
				// with equal fields.
				if (_items[i] == ii) {
					return i;
				}
			}

			return -1;
		}

		// アイテムの検索、なければ null
		public ItemInstance retrieve(int item_id) {
			if (_item_id.Contains(item_id)) {
				return (ItemInstance)_item_id[item_id];
			}
			else {
				return null;
			}
		}

		// アイテムの廃棄
		public void dispose(ItemInstance ii) {
			// Clears the slot and its id entry only; freeing the id in ItemManager is a separate
			// unregister call.
			this[index_of(ii)] = null;
		}

		public void load() {
		}

		public void save() {
		}
	}
}
