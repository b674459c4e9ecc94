/*
 * One cell of a map's grid, identified by grid x and y. It holds the player characters, NPCs and
 * dropped items currently inside it, each keyed by id. Entering or leaving with a player or NPC
 * only edits the tables. A dropped item also triggers viewer notification: enter_viewers on the
 * surrounding 3x3 view, and leave_viewers on the registered viewers.
 */
using System.Collections;

using jalbenex.character;

namespace jalbenex.map
{
	/// <summary>
	/// Summary description for MapArea.
	/// </summary>
	public sealed class MapArea
	{
		private int _map_id;
		private int _x;
		private int _y;
		private Hashtable _player_characters;
		private Hashtable _non_player_characters;
		private Hashtable _items;

		public int map_id
		{
			get {
				return _map_id;
			}
		}

		public int x
		{
			get {
				return _x;
			}
		}

		public int y
		{
			get {
				return _y;
			}
		}

		public Hashtable player_characters 
		{
			get {
				return _player_characters;
			}
		}

		public Hashtable non_player_characters
		{
			get {
				return _non_player_characters;
			}
		}

		public Hashtable items 
		{
			get {
				return _items;
			}
		}

		public MapArea(int x, int y, int map_id)
		{
			_map_id = map_id;
			_x = x;
			_y = y;
			
			_player_characters = new Hashtable();
			_non_player_characters = new Hashtable();
			_items = new Hashtable();
		}

		public void enter(PlayerCharacter c)
		{
			_player_characters[c.id] = c;
		}

		public void leave(PlayerCharacter c)
		{
			_player_characters.Remove(c.id);
		}

		public void enter(NonPlayerCharacter c)
		{
			_non_player_characters[c.id] = c;
		}

		public void leave(NonPlayerCharacter c)
		{
			_non_player_characters.Remove(c.id);
		}

		public void enter(DroppedItem di)
		{
			// Stored before enter_viewers runs, so the item is already listed in this area while
			// viewers are told.
			_items[di.item_id] = di;

			di.enter_viewers();
		}

		public void leave(DroppedItem di)
		{
			_items.Remove(di.item_id);

			di.leave_viewers();
		}
	}
}
