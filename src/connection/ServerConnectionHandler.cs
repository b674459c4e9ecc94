/*
 * Listener handler for the game server. Each readable event accepts one connection as a
 * ClientConnection and hands it to the client manager. An error closes the listener and reopens it
 * on the configured address and port.
 */
using System.Net;
using System.Net.Sockets;
using jalbenex.game;

namespace jalbenex.connection {
  public class ServerConnectionHandler: TCPServerSocketHandler {
    protected GameServer _game_server;

    public ServerConnectionHandler(GameServer gs) {
      _game_server= gs;
    }

    public TCPSocketHandler make_socket(Socket s) {
      return (new ClientConnection(_game_server, s));
    }

    public void on_available(TCPServerSocket ss) {
      ClientConnection c= (ClientConnection)(ss.accept());
      _game_server.client_manager.add_client(c);
    }

    public void process_error(TCPServerSocket ss) {
      ss.close();
      ss.open(new IPEndPoint(IPAddress.Parse((string)Config.current["server_address"]),
			     System.Convert.ToInt32(Config.current["server_port"])));
    }
    
  }

}
