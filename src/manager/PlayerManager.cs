/*
 * Creates Player objects with ids from its own IDManager and releases those ids when a player is
 * freed.
 */
using System.Net.Sockets;

using jalbenex;
using jalbenex.game;
using jalbenex.packet;
using jalbenex.character;
using jalbenex.serverpacket;

namespace jalbenex.manager
{
	public sealed class PlayerManager
	{
		private GameServer _game_server;
		private IDManager _id_manager;

		public PlayerManager(GameServer gs)
		{
			_game_server = gs;
			_id_manager = new IDManager();
		}

		public Player make(Client c)
		{
			int id = _id_manager.allocate_id(null);

			// The id is reserved with no object first and bound afterwards, because the Player
			// takes its id in its constructor.
			Player p = new Player(c, (uint)id);
			_id_manager.set_object(id, p);

			return p;
		}

		public void free(Player p)
		{
			_id_manager.free_id((int)p.id);
		}
	}
}
