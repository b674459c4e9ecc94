/*
 * Base for a two-player exchange that lasts until an end time. The constructor sets that time from
 * the server clock; subclasses send the request in query, and clear removes the object from the
 * server's interaction manager.
 */
using System;
using jalbenex.packet;
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.action
{
	public abstract class Interaction
	{
		public const int MAX_INTERACTION_DURATION = 30000;
		protected DateTime _end_time;
		protected GameServer _game_server;
		protected PlayerCharacter _owner;
		protected PlayerCharacter _destination;

		public virtual int duration {
			get { return MAX_INTERACTION_DURATION; }
		}
		public DateTime end_time {
			get { return _end_time; }
			set { _end_time = value; }
		}
		public GameServer game_server {
			get { return _game_server; }
		}
		public PlayerCharacter owner {
			get { return _owner; }
		}
		public PlayerCharacter destination {
			get { return _destination; }
			set { _destination = value; }
		}
		public Interaction (GameServer gs, PlayerCharacter owner) {
			_game_server = gs;
			_owner = owner;
			// duration is virtual and read inside the base constructor, so an override runs before
			// any subclass constructor body and must not depend on subclass fields.
			_end_time = _game_server.now.AddMilliseconds (duration);
		}
		public abstract void query();
		public void clear () {
			_game_server.interaction_manager.remove (this);
		}
		public virtual void cancel () {
		}
	}
}
