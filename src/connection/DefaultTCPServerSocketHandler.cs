/*
 * Fallback handler for TCPServerSocket when none is given: accepted sockets become plain
 * TCPSockets, read events do nothing, and an error closes the listener.
 */
using System.Net.Sockets;

namespace jalbenex.connection {
  public class DefaultTCPServerSocketHandler: TCPServerSocketHandler {
    public DefaultTCPServerSocketHandler() {
    }

    public TCPSocketHandler make_socket(Socket s) {
      return (new TCPSocket(s));
    }

    public void on_available(TCPServerSocket ss) {
    }

    public void process_error(TCPServerSocket ss) {
      ss.close();
    }

  }

}
