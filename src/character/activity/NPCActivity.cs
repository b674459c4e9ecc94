/*
 * Base for timed NPC behaviours. runnable turns true once the server clock reaches next_reaction,
 * which starts at the time of construction, so a new activity is runnable at once; each run sets
 * the next time. move and head_to only set new_position, with z fixed at -2000.
 */
using System;
using jalbenex.serverpacket;
using jalbenex.map;
using jalbenex.action.concrete;
using jalbenex.game;
using jalbenex.character;

namespace jalbenex.character.activity {
	public abstract class NPCActivity {
		protected NonPlayerCharacter _character;
		protected DateTime _next_reaction;

		public DateTime next_reaction {
			get { return _next_reaction; }
		}
		public bool runnable {
			get {
				return (_character.map_engine.game_server.now >= _next_reaction);
			}
		}
		public NPCActivity (NonPlayerCharacter npc) {
			_character = npc;
			_next_reaction = _character.map_engine.game_server.now;
		}
		public abstract void run ();
		protected void move (double angle, int distance) {
			_character.new_position = new Position (
				_character.position._x + ( int ) (distance * Math.Cos (angle)),
				_character.position._y + ( int ) (distance * Math.Sin (angle)),
				-2000
				);
		}
		/// <summary>
		/// Steps d units toward (x, y): from (0,0) toward (30,40) with d 5, module is 50 and the
		/// step lands on (3,4).
		/// </summary>
		protected void head_to (int x, int y, int d) {
			Position cur = _character.position;
			x -= cur._x;
			y -= cur._y;
			double module = Math.Sqrt (x * x + y * y);
			_character.new_position = new Position (
				cur._x + ( int ) (d * x / module),
				cur._y + ( int ) (d * y / module),
				-2000);
		}
	}
}
