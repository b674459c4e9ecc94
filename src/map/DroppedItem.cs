/*
 * Represents an item lying on a map cell: where it is, who may pick it up, when it is cleaned up,
 * and which player characters see it. The entry and exit packets are built once in the constructor
 * from the server's item manager, and the same objects are returned every time. enter_viewers
 * tells every player in the 3x3 areas around the item's cell about it. leave_viewers notifies only
 * those registered through add_viewer and then empties that set. The map engine uses clean_time to
 * schedule removal.
 */
using System;
using System.Collections;
using jalbenex.item;
using jalbenex.game;
using jalbenex.character;
using jalbenex.serverpacket;

namespace jalbenex.map
{
	/// <summary>
	/// Summary description for DroppedItem.
	/// </summary>
	public sealed class DroppedItem
	{
		/// <summary>
		/// The item is cleaned up this long after the drop; MapEngine may push the time later by
		/// whole milliseconds to keep its queue keys unique.
		/// </summary>
		public const int ITEM_LAST_TIME = (1000*60*2);	// 2 minutes
		/// <summary>
		/// After 45 seconds anyone may pick the item up; before that, only the owner may.
		/// </summary>
		public const int ITEM_RELEASE_TIME = 45000;

		private GameServer _game_server;
		private MapArea _map_area;
		private int _item_id;
		private int _owner_character_id;
		private int _position_x;
		private int _position_y;

		private DateTime _clean_time;
		private DateTime _release_time;

		private Hashtable _viewing_characters;

		// constructed packets
		private ItemEntry _item_entry_packet;
		private ItemExit _item_exit_packet;

		public GameServer game_server
		{
			get {
				return _game_server;
			}
		}

		private MapArea map_area 
		{
			get {
				return _map_area;
			}
		}

		public int item_id
		{
			get {
				return _item_id;
			}
		}

		public int owner_character_id
		{
			get {
				return _owner_character_id;
			} set {
				_owner_character_id = value;
			}
		}

		public int position_x
		{
			get {
				return _position_x;
			}
		}

		public int position_y
		{
			get {
				return _position_y;
			}
		}

		public DateTime clean_time
		{
			get {
				return _clean_time;
			} set {
				_clean_time = value;
			}
		}

		public DateTime release_time
		{
			get {
				return _release_time;
			}
		}

		public Hashtable viewing_characters 
		{
			get {
				return _viewing_characters;
			}
		}

		public DroppedItem(GameServer gs, int item_id, MapArea area, int x, int y)
		{
			_game_server = gs;
			_item_id = item_id;
			_owner_character_id = -1;
			_position_x = x;
			_position_y = y;

			_map_area = area;

			_release_time = _game_server.now.AddMilliseconds(ITEM_RELEASE_TIME);
			_clean_time = _game_server.now.AddMilliseconds(ITEM_LAST_TIME);

			_viewing_characters = new Hashtable();
			make_packets();
		}

		private void make_packets()
		{
			// The item must already exist in the item manager, since its prototype id, class and
			// count are read here.
			ItemInstance ii = _game_server.item_manager[_item_id];

			// ItemEntry
			_item_entry_packet = new ItemEntry();
			_item_entry_packet.item_id = _item_id;
			_item_entry_packet.item_prototype_id = (short)ii.prototype._id;
			_item_entry_packet.item_class = (byte)ii.item_class;
			// Coordinates are narrowed to short for the packet, so they must stay within -32768 to
			// 32767.
			_item_entry_packet.x = (short)_position_x;
			_item_entry_packet.y = (short)_position_y;
			_item_entry_packet.count = ii.count;

			// ItemExit
			_item_exit_packet = new ItemExit();
			_item_exit_packet.item_id = _item_id;
		}

		// 이 아이템이 해당 플레이어에 의해 습득될 수 있는가?
		public bool can_be_picked(PlayerCharacter pc)
		{
			// The owner may pick the item up at any time; others only once now is strictly later
			// than release_time. For example, an item dropped at t opens to everyone after t plus
			// 45 s.
			if(pc.id == _owner_character_id)
				return true;

			if(_game_server.now > _release_time)
				return true;

			return false;
		}

		// 마지막으로 떨어진 위치에 대하여 field of view에 알림...
		public void enter_viewers()
		{
			// Finds the engine by the area's map id and uses its cached 3x3 field of view around
			// the item's cell.
			MapArea[] areas = _game_server.map_manager[_map_area.map_id].retrieve_field_of_view(_map_area);

			foreach(MapArea ma in areas) {

				foreach(DictionaryEntry de in ma.player_characters) {

					PlayerCharacter pc = (PlayerCharacter)de.Value;
					// Only players later registered through add_viewer are told when the item
					// leaves.
					pc.process_appearing_item(this);
				}
			}
		}

		public void leave_viewers()
		{
			foreach(DictionaryEntry de in _viewing_characters) {

				PlayerCharacter pc = (PlayerCharacter)de.Value;
				pc.disappear(this);
			}
			// Cleared after notifying, so the set is empty once the item has gone.
			_viewing_characters.Clear();
		}

		// 해당 패킷을 반환한다.
		public ItemEntry make_item_entry()
		{
			return _item_entry_packet;
		}

		public ItemExit make_item_exit()
		{
			return _item_exit_packet;
		}

		// 보고 있는 캐릭터를 등록/해제.
		public void add_viewer(PlayerCharacter pc)
		{
			// Keyed by character id, so adding the same player twice keeps one entry.
			_viewing_characters[pc.id] = pc;
		}

		public void remove_viewer(PlayerCharacter pc)
		{
			_viewing_characters.Remove(pc.id);
		}
	}
}
