/*
 * A singleton registry of maps, filled once from the GameData maps element when the static
 * instance is built. The indexer never returns null: an unknown id gets a placeholder Map, created
 * and registered on the spot. retrieve_maps returns a fresh list holding the registered maps.
 */
using System.Collections;
using System.Xml;

using jalbenex.game;

namespace jalbenex.map
{
	/// <summary>
	/// Summary description for Maps.
	/// </summary>
	public sealed class Maps
	{
		private Hashtable _maps;
		private static Maps _instance = new Maps();

		public static Maps instance 
		{
			get {
				return _instance;
			}
		}
	
		public Maps()
		{
			_maps = new Hashtable();

			XmlElement maps = GameData.maps;
			
			if(maps != null) {

				foreach(XmlNode m in maps.ChildNodes) {

					if(m.Name == "map") {

						register_map(new Map(m));
					}
				}
			}
		}



		private void register_map(Map m)
		{
			// A later map with the same id replaces the earlier one.
			_maps[m.id] = m;
		}

		public Map this[int id]
		{
			get {
				if(_maps.ContainsKey(id))
					return (Map)_maps[id];

				_maps[id] = new Map(id);
				return (Map)_maps[id];
			}
		}

		public ArrayList retrieve_maps()
		{
			return new ArrayList(_maps.Values);
		}
	}
}
