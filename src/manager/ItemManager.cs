/*
 * Gives item instances ids through an IDManager, which maps each id to its object.
 * unregister(Player) frees every id found in the player's containers and then empties all their
 * slots. IDManager hands out the lowest positive id that is not in use.
 */
using System;
using System.Collections;

using jalbenex.character;
using jalbenex.game;
using jalbenex.item;


namespace jalbenex.manager
{
    // アイテムマネージャである。
    public sealed class ItemManager
    {
        private GameServer _game_server;

        private IDManager _id_manager;

        public ItemManager(GameServer gs)
        {
            _game_server = gs;
            _id_manager = new FastIDManager();
        }

        // アイテム登録／剥奪
        public int register(ItemInstance i)
        {
            // アイテムの ID を確保
            int new_id = _id_manager.allocate_id(i);
            return new_id;
        }

        // アイテムを ItemManager から削除する
        public void unregister(ItemInstance i)
        {
            // アイテムの ID を破棄
            _id_manager.free_id(i.id);
        }

        public void unregister(Player p)
        {
            foreach (ItemContainer ic in p.item_containers) {
                if (ic == null) continue;
                // The ids must be freed first, because clearing the slots below also removes their
                // entries from ic.item_id, which would leave this loop with nothing to read.
                foreach (DictionaryEntry de in ic.item_id) {
                    _id_manager.free_id((int)de.Key);
                }
                for (int i = 0; i < ic.capacity; i++) {
                    ic[i] = null;
                }
            }
        }

        // ID テーブル
        public ItemInstance this[int id] {
            get {
                return (ItemInstance)_id_manager.get_object(id);
            }
            set {
                // Only replaces the object of an id that already exists; setting an unknown id is
                // ignored.
                _id_manager.set_object(id, value);
            }
        }
    } // class ItemManager

    // IDManager クラス
    // FastIDManager クラスの基底クラス
    public class IDManager : IDManagerInterface
    {
        protected Hashtable _items;

        public Hashtable items {
            get {
                return _items;
            }
        }

        public IDManager()
        {
            _items = new Hashtable();
        }

        // id を割振って'o' とリンク付けする
        public virtual int allocate_id(object o)
        {
            // Starts the search at 1, so 0 is never handed out. If ids 1, 2 and 4 are taken, the
            // next one is 3.
            for (int id = 1; ; id++) {
                if (!_items.Contains(id)) {
                    _items[id] = o;
                    return id;
                }
            }
        }

        // o と関連している id を解放する
        public virtual void free_id(int id)
        {
            // Freeing an unknown id does nothing.
            if (_items.ContainsKey(id)) {
                _items.Remove(id);
            }
        }

        // id に関連付いたオブジェクトを取得する
        public virtual object get_object(int id)
        {
            // An unknown id gives null.
            if (_items.ContainsKey(id)) {
                return _items[id];
            }
            else {
                return null;
            }
        }

        // id に 'o' を格納する
        public virtual void set_object(int id, object o)
        {
            if (_items.ContainsKey(id)) {
                _items[id] = o;
            }
        }
    }
}
