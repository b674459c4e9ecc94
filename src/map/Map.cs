/*
 * Holds the static layout of one map parsed from XML: numbered entry points, numbered warps to
 * other maps, and the actors and monsters placed on it. Position supplies the coordinate type,
 * with straight-line distances and a square range test. The XML constructor reads the optional
 * entries, warps and characters sections and skips children with other names. A missing required
 * attribute throws on .Value, and a non-numeric value throws in int.Parse. The id-only constructor
 * builds a placeholder map with a single entry point keyed -1.
 */
using System;
using System.Xml;
using System.Collections;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.map
{
	public class Position 
	{
		public int _x, _y, _z;

		public Position(int x, int y, int z)
		{
			_x = x;
			_y = y;
			_z = z;
		}

		/// <summary>
		/// Straight-line distance over all three axes; for example, from (0,0,0) to (3,4,0) it
		/// gives 5.
		/// </summary>
		public double distance(Position p)
		{
			int dx = p._x - _x;
			int dy = p._y - _y;
			int dz = p._z - _z;

			return Math.Sqrt(dx*dx + dy*dy + dz*dz);
		}

		/// <summary>
		/// Ignores z and compares only x and y against this position.
		/// </summary>
		public double distance(int x, int y)
		{
			int dx = x - _x;
			int dy = y - _y;

			return Math.Sqrt(dx*dx + dy*dy);
		}

		/// <summary>
		/// A square test, not a circle: it is true when both the x and y offsets are within range
		/// in absolute value. With range 10, the offset (10,-10) is inside while (11,0) is not.
		/// </summary>
		public bool in_region(int x, int y, int range)
		{
			x -= _x;
			y -= _y;

			if(x > 0) {
				if(x > range)
					return false;
			}
			else if(-x > range)
				return false;

			if(y > 0) {
				if(y > range)
					return false;
			}
			else if(-y > range)
				return false;

			return true;
		}
	}

	public class WarpEntry
	{
		public int _target_map;
		public int _target_map_entry;
		/// <summary>
		/// _level and _price stay 0 unless the warp element gives them.
		/// </summary>
		public int _level;
		public int _price;

		public WarpEntry(int map_id, int map_entry_id)
		{
			_target_map = map_id;
			_target_map_entry = map_entry_id;
		}
	}
	/// <summary>
	/// Summary description for Map.
	/// </summary>
	public sealed class Map
	{
		private int _id;
		private string _name;
		private Hashtable _entry_points;
		private Hashtable _warp_points;
		private ArrayList _npcs;
		
		public int id
		{
			get {
				return _id;
			}
		}

		public string name
		{
			get {
				return _name;
			}
		}

		public Hashtable entry_points
		{
			get {
				return _entry_points;
			}
		}

		public Hashtable warp_points
		{
			get {
				return _warp_points;
			}
		}

		public ArrayList npcs
		{
			get {
				return _npcs;
			}
		}

		public Map(XmlNode data)
		{
			_entry_points = new Hashtable();
			_warp_points = new Hashtable();
			_npcs = new ArrayList();

			_id = int.Parse(data.Attributes["id"].Value);
			_name = data.Attributes["name"].Value;

			XmlElement entries = data["entries"];
			XmlElement warps = data["warps"];
			XmlElement characters = data["characters"];

			// parse entry points.
			if(entries != null) {

				foreach(XmlNode child in entries.ChildNodes) {

					if(child.Name == "entry") {

						int id = int.Parse(child.Attributes["id"].Value);

						// A later entry with the same id replaces an earlier one; the same holds
						// for warps.
						_entry_points[id] = 
							new Position(
								int.Parse(child.Attributes["x"].Value), 
								int.Parse(child.Attributes["y"].Value), 
								int.Parse(child.Attributes["z"].Value));
					}
				}
			}

			if(warps != null) {

				foreach(XmlNode child in warps.ChildNodes) {

					if(child.Name == "warp") {

						int id = int.Parse(child.Attributes["id"].Value);
						WarpEntry we = 
							new WarpEntry(
								int.Parse(child.Attributes["map_id"].Value), 
								int.Parse(child.Attributes["map_entry_id"].Value));

						if(child.Attributes["level"] != null)
							we._level = int.Parse(child.Attributes["level"].Value);
						
						if(child.Attributes["price"] != null)
							we._price = int.Parse(child.Attributes["price"].Value);

						_warp_points[id] = we;
					}
				}
			}

			if(characters != null) {

				foreach(XmlNode child in characters.ChildNodes) {

					if(child.Name == "actor") {

						ActorEntry ae = new ActorEntry();

						ae._character_id = 
							int.Parse(child.Attributes["id"].Value);
						ae._x = 
							int.Parse(child.Attributes["x"].Value);
						ae._y = 
							int.Parse(child.Attributes["y"].Value);
						ae._dialog = 
							int.Parse(child.Attributes["dialog"].Value);

						// Without a name attribute, the name comes from the character class.
						// Without hp, the class is cast to NonPlayerCharacterClass for its hp, so
						// the id must name such a class.
						if(child.Attributes["name"] == null) 
							ae._name = CharacterClasses.instance[ae._character_id].name;
						else
							ae._name = child.Attributes["name"].Value;
						
						if(child.Attributes["hp"] == null)
							ae._hp = ((NonPlayerCharacterClass)CharacterClasses.instance[ae._character_id]).hp;
						else 
							ae._hp = int.Parse(child.Attributes["hp"].Value);

						_npcs.Add(ae);
					}
					else if(child.Name == "monster") {

						MonsterEntry me = new MonsterEntry();

						me._character_id =
							int.Parse(child.Attributes["id"].Value);
						me._x =
							int.Parse(child.Attributes["x"].Value);
						me._y =
							int.Parse(child.Attributes["y"].Value);
						// interval is required for monsters and is read as seconds by
						// MapEngine.enqueue_respawn.
						me._interval =
							int.Parse(child.Attributes["interval"].Value);

						if(child.Attributes["name"] == null) 
							me._name = CharacterClasses.instance[me._character_id].name;
						else
							me._name = child.Attributes["name"].Value;
						
						if(child.Attributes["hp"] == null)
							me._hp = ((NonPlayerCharacterClass)CharacterClasses.instance[me._character_id]).hp;
						else 
							me._hp = int.Parse(child.Attributes["hp"].Value);

						_npcs.Add(me);
					}
				}
			}
		}

		public Map(int id)
		{
			_entry_points = new Hashtable();
			_warp_points = new Hashtable();
			_npcs = new ArrayList();

			_id = id;
			_name = "null map";

			// The placeholder has one entry point, -1, at (1000, 1000, 100), and no warps or NPCs.
			_entry_points[-1] = new Position(1000, 1000, 100);
		}
	}
}
