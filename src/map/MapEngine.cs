/*
 * Runs one map. It divides the map into AREA_SIZE square cells that are created on first access,
 * answers field-of-view queries, and owns the NPC manager. It also keeps two time-sorted queues,
 * one for monster respawns and one for dropped-item cleanup. Both queues are SortedLists keyed by
 * due time; colliding times are nudged forward a millisecond so each key is unique. Each
 * processing call pops from the front while the front time is not in the future. MapManager
 * constructs the engine, calls load_characters once, then repeatedly calls process_respawn,
 * collect_items and the NPC manager's process_npcs.
 */
using System;
using System.Collections;
using jalbenex.game;
using jalbenex.character;
using jalbenex.manager;
using jalbenex.serverpacket;

namespace jalbenex.map
{
	/// <summary>
	/// Summary description for MapEngine.
	/// </summary>
	public sealed class MapEngine
	{
		public const int AREA_SIZE = 100; // 100x100 cell.

		private Hashtable _areas;
		private Hashtable _field_of_views;
		private Map _map;
		private GameServer _game_server;

		// managers;
		private NonPlayerManager _characters;
		/// <summary>
		/// Maps due time to MonsterEntry, earliest first.
		/// </summary>
		private SortedList _respawning_queue;

		private Hashtable _dropped_item;
		/// <summary>
		/// Maps clean time to DroppedItem, earliest first; add and remove keep it in step with
		/// _dropped_item.
		/// </summary>
		private SortedList _item_collector;
		
		public GameServer game_server
		{
			get {
				return _game_server;
			}
		}

		public NonPlayerManager characters
		{
			get {
				return _characters;
			}
		}

		public SortedList respawning_queue
		{
			get {
				return _respawning_queue;
			}
		}

		public Hashtable dropped_item
		{
			get {
				return _dropped_item;
			}
		}

		public SortedList item_collector
		{
			get {
				return _item_collector;
			}
		}

		public MapEngine(GameServer gs, Map map)
		{
			_game_server = gs;
			_map = map;
			_areas = new Hashtable();
			_field_of_views = new Hashtable();
			
			_characters = new NonPlayerManager(this);
			_respawning_queue = new SortedList();

			_dropped_item = new Hashtable();
			_item_collector = new SortedList();
		}

		/// <summary>
		/// Looks up by cell coordinates through an outer table by x holding inner tables by y. A
		/// missing cell is created and stored, so every call returns an area, and even reads grow
		/// the grid.
		/// </summary>
		public MapArea this[int x, int y]
		{
			get {

				Hashtable tmp;

				if(!_areas.ContainsKey(x)) {

					tmp = new Hashtable();
					_areas[x] = tmp;
				}
				else
					tmp = (Hashtable)_areas[x];

				MapArea ma;

				if(!tmp.ContainsKey(y)) {

					ma = new MapArea(x, y, _map.id);
					tmp[y] = ma;
				}
				else
					ma = (MapArea)tmp[y]; 

				return ma;
			}
		}

		public MapArea this[Position p]
		{
			get {
				// Converts world coordinates to a cell. With AREA_SIZE 100, (250, 99) maps to cell
				// (2, 0). Integer division truncates toward zero, so -50 also lands in cell 0.
				return this[p._x/AREA_SIZE, p._y/AREA_SIZE];
			}
		}

		/// <summary>
		/// Returns null for an unknown entry point id; otherwise returns the cell holding that
		/// entry's position.
		/// </summary>
		public MapArea this[int map_entry]
		{
			get {

				if(!_map.entry_points.ContainsKey(map_entry))
					return null;

				return this[(Position)_map.entry_points[map_entry]];
			}
		}

		// pos_x variable with map's unit
		public MapArea retrieve(int pos_x, int pos_y)
		{
			return this[pos_x/AREA_SIZE, pos_y/AREA_SIZE];
		}

		public MapArea[] retrieve_areas(MapArea ma, int range)
		{
			// For example, range 1 gives size 3 and nine cells, filled column by column starting
			// from the lowest x.
			int size = range*2+1;	// (size * size) is the total area.

			MapArea[] mas = new MapArea[size*size];

			int min_x = ma.x - range, max_x = ma.x + range;
			int min_y = ma.y - range, max_y = ma.y + range;
			int i = 0;

			for(int x = min_x; x <= max_x; x++) {
				for(int y = min_y; y <= max_y; y++) {

					mas[i++] = this[x, y];
				}
			}

			return mas;
		}

		public MapArea[] retrieve_field_of_view(MapArea ma)
		{
			// Results are cached per area, so later calls return the same array object.
			if(_field_of_views.Contains(ma))
				return (MapArea[])_field_of_views[ma];
			
			MapArea[] mas = retrieve_areas(ma, 1); // 3x3 area
			_field_of_views[ma] = mas;
			
			return mas;
		}

		public void retrieve_delta_field_of_view(MapArea src, MapArea dst, Hashtable entering, Hashtable leaving)
		{
			// Adds, as keys with null values, the cells that come into or drop out of the 3x3 view
			// when moving from src to dst. Only the sign of each axis delta is used, and the
			// strips are taken next to dst and src as for a one-cell step. For example, moving
			// from (5,5) to (6,5) enters x=7 for y 4 to 6 and leaves x=4. On a diagonal step both
			// parts run, and the shared corner cells merge because the tables are keyed by area.
			int delta = dst.x - src.x;

			//            new enter  o  leave
			//  <enter>             |   <leave>
			//                      |             
			//            x   x   x   o   x   x
			//            x   x   x   o   x   x
			//            x   x   x   o   x   x
			//

			// horizontal routes
			if(delta >= 1) {

				entering[this[dst.x+1, dst.y-1]] = null;
				entering[this[dst.x+1, dst.y]] = null;
				entering[this[dst.x+1, dst.y+1]] = null;

				leaving[this[src.x-1, src.y-1]] = null;
				leaving[this[src.x-1, src.y]] = null;
				leaving[this[src.x-1, src.y+1]] = null;
			}
			else if(delta <= -1) {

				entering[this[dst.x-1, dst.y-1]] = null;
				entering[this[dst.x-1, dst.y]] = null;
				entering[this[dst.x-1, dst.y+1]] = null;

				leaving[this[src.x+1, src.y-1]] = null;
				leaving[this[src.x+1, src.y]] = null;
				leaving[this[src.x+1, src.y+1]] = null;
			}

			// vertical routes
			delta = dst.y - src.y;

			if(delta >= 1) {

				entering[this[dst.x-1, dst.y+1]] = null;
				entering[this[dst.x, dst.y+1]] = null;
				entering[this[dst.x+1, dst.y+1]] = null;

				leaving[this[src.x-1, src.y-1]] = null;
				leaving[this[src.x, src.y-1]] = null;
				leaving[this[src.x+1, src.y-1]] = null;
			}
			else if(delta <= -1) {

				entering[this[dst.x-1, dst.y-1]] = null;
				entering[this[dst.x, dst.y-1]] = null;
				entering[this[dst.x+1, dst.y-1]] = null;

				leaving[this[src.x-1, src.y+1]] = null;
				leaving[this[src.x, src.y+1]] = null;
				leaving[this[src.x+1, src.y+1]] = null;
			}
		}

		public void load_characters()
		{
			foreach(CharacterEntry ce in _map.npcs) {

				NonPlayerCharacter npc = ce.make(this);
				// The id was already reserved in make; the character is bound to it here.
				_characters[npc.id] = npc;
			}
		}

		public void enqueue_respawn(MonsterCharacter mc)
		{
			MonsterEntry me = mc.monster_entry;
			DateTime respawn_time = _game_server.now.AddSeconds(me._interval);

			// Equal due times are shifted by 1 ms until free; for example, two deaths at the same
			// moment with the same interval get keys t and t plus 1 ms.
			while(_respawning_queue.ContainsKey(respawn_time)) 
				respawn_time = respawn_time.AddMilliseconds(1);
			
			_respawning_queue[respawn_time] = me;
		}

		public void process_respawn()
		{
			DateTime now = _game_server.now;

			while(_respawning_queue.Count > 0 && (DateTime)_respawning_queue.GetKey(0) <= now) {

				MonsterEntry npc_entry = (MonsterEntry)_respawning_queue.GetByIndex(0);

				// While the entry is still among the dead, the loop ends for this call and the
				// entry stays at the front.
				if(_characters.is_dead(npc_entry))
					return;

				NonPlayerCharacter npc = npc_entry.make(this);
				_characters[npc.id] = npc;

				// Removed only after the new NPC is registered.
				_respawning_queue.RemoveAt(0);
			}
		}

		public void add_dropped_item(DroppedItem di)
		{
			DateTime clean_time = di.clean_time;

			while(_item_collector.ContainsKey(clean_time)) 
				clean_time = clean_time.AddMilliseconds(1);
			
			// Writes the adjusted time back so that remove_dropped_item can find the collector key
			// through clean_time.
			di.clean_time = clean_time;
			_item_collector[clean_time] = di;
			_dropped_item[di.item_id] = di;

			// Entering the cell notifies the players in its field of view.
			retrieve(di.position_x, di.position_y).enter(di);
		}

		/// <summary>
		/// Returns false for an unknown id and changes nothing. Otherwise it drops the item from
		/// both tables and from its cell, which tells its viewers that it left.
		/// </summary>
		public bool remove_dropped_item(int item_id)
		{
			if(_dropped_item.ContainsKey(item_id)) {

				DroppedItem di = (DroppedItem)_dropped_item[item_id];

				_item_collector.Remove(di.clean_time);
				_dropped_item.Remove(item_id);

				retrieve(di.position_x, di.position_y).leave(di);

				return true;
			}

			return false;
		}

		public void collect_items()
		{
			DateTime now = _game_server.now;

			while(_item_collector.Count > 0 && (DateTime)_item_collector.GetKey(0) <= now) {

				DroppedItem di = (DroppedItem)_item_collector.GetByIndex(0);
				// Each removal takes the front item out of the collector, which moves the loop on
				// to the next key.
				remove_dropped_item(di.item_id);
			}
		}
	}
}
