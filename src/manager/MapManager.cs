/*
 * Builds one MapEngine for each map that Maps has loaded and fills each with its NPCs. Any other
 * map id gets an engine the first time it is looked up. process then runs, for every engine in
 * turn, its respawns, dropped-item cleanup and NPC pass.
 */
using System.Collections;

using jalbenex.game;
using jalbenex.map;

namespace jalbenex.manager
{
	/// <summary>
	/// Summary description for MapManager.
	/// </summary>
	public sealed class MapManager
	{
		private GameServer _game_server;
		private Hashtable _map_engines;

		public MapManager(GameServer gs)
		{
			_game_server = gs;
			_map_engines = new Hashtable();

			foreach(Map m in Maps.instance.retrieve_maps()) {

				MapEngine me = new MapEngine(gs, m);
				me.load_characters();
				_map_engines[m.id] = me;
			}
		}

		public MapEngine this[int id]
		{
			get {
				if(_map_engines.ContainsKey(id))
					return (MapEngine)_map_engines[id]; 

				// For an id it does not know, Maps creates a placeholder map, so this lookup still
				// yields an engine, stored under the same id.
				Map m = Maps.instance[id];
				MapEngine me = new MapEngine(_game_server, m);

				me.load_characters();
				_map_engines[m.id] = me;
				return (MapEngine)_map_engines[id];
			}
		}

		public void process()
		{
			foreach(DictionaryEntry de in _map_engines) {

				MapEngine me = (MapEngine)de.Value;

				me.process_respawn();
				me.collect_items();
				me.characters.process_npcs();
			}
		}
	}
}
