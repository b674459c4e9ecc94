/*
 * Runs the game server on its own thread as a singleton. start launches run, which calls begin,
 * calls the game server's run repeatedly while the state stays ss_running, and then calls finish.
 * terminate only sets ss_terminating, so the loop stops after the current pass. finish then sets
 * ss_terminated, from which start may run again.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using System.Data.SqlTypes;

using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.game
{
	public class Server
	{

		public enum ServerState : int { ss_init = 0, ss_running = 1, ss_terminating = 2, ss_terminated = 3 }

		protected static Server _instance = new Server();

		public static Server instance { get { return _instance; } }

		protected ServerState _state;
		public ServerState state { get { return _state; } }

		protected GameServer _game_server;

		protected Server()
		{
			_state = ServerState.ss_init;
		}

		public void start()
		{
			// Only a fresh or fully stopped server can start. The state becomes ss_running only
			// inside begin, on the new thread.
			if (_state != ServerState.ss_init && _state != ServerState.ss_terminated)
				return;
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
		}

		public void terminate()
		{
			if (_state != ServerState.ss_running)
				return;
			_state = ServerState.ss_terminating;
		}

		protected void run()
		{
			begin();
			while (_state == ServerState.ss_running)
				loop();
			finish();
		}

		public GameServer game_server { get { return _game_server; } }

		public void begin()
		{
			_game_server = new GameServer();
			try
			{
				_game_server.begin();
			}
			catch (Exception e)
			{
				// A startup failure is rethrown on the server thread with the cause kept as the
				// inner exception. The state is then never set to ss_running, and the loop and
				// finish do not run.
				throw new Exception("Error while starting game server", e);
			}
			_state = ServerState.ss_running;
		}

		public void finish()
		{
			_game_server.finish();
			_state = ServerState.ss_terminated;
		}

		protected void loop()
		{
			_game_server.run();
		}

		public Hashtable retrieve_clients()
		{
			if (_state != ServerState.ss_running)
				return null;
			// Returns a copy of the client table so callers can enumerate it apart from the
			// original. Hashtable.Clone copies the table only, not the clients. The method returns
			// null when the server is not running.
			return (Hashtable)_game_server.client_manager.clients.Clone();
		}
	}
}
