/*
 * Callbacks a listening server socket uses to wrap each accepted Socket and report readiness or
 * errors.
 */
using System.Net.Sockets;

namespace jalbenex.connection {
	public interface TCPServerSocketHandler {

		TCPSocketHandler make_socket(Socket s);
		void on_available(TCPServerSocket ss);
		void process_error(TCPServerSocket ss);
		
	}

}
