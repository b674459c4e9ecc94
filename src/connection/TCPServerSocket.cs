/*
 * A listening socket in TCPSocketController's select loop that hands every event to a
 * TCPServerSocketHandler. open binds, listens with backlog pending connections and then registers,
 * and close unregisters before closing. A readable event means a connection is waiting, and the
 * handler takes it through accept, which wraps it with make_socket.
 */
using System.Net;
using System.Net.Sockets;

namespace jalbenex.connection {
  public class TCPServerSocket: TCPSocketHandler {
    public enum TCPSocketState { ss_open, ss_closed };

    protected int _backlog;
    protected TCPSocketState _state;
    protected TCPServerSocketHandler _server_socket_handler;

    public int backlog {
      get {
	return (_backlog);
      }
      set {
	_backlog= value;
      }
    }
    public TCPSocketState state {
      get {
	return _state;
      }
    }

    public TCPServerSocketHandler server_socket_handler {
      get {
	return (_server_socket_handler);
      }
      set {
	_server_socket_handler= value;
      }
    }
    
    /// <summary>
    /// base(null) gives it a fresh unconnected socket that is not registered until open. backlog
    /// must be set before open to take effect.
    /// </summary>
    public TCPServerSocket(TCPServerSocketHandler handler): base(null) {
      _backlog= 5;
      if (handler == null)
	_server_socket_handler= new DefaultTCPServerSocketHandler();
      else
	_server_socket_handler= handler;
    }

    public void open(EndPoint local) {
      renew_closed_socket();
      _socket.Bind(local);
      _socket.Listen(_backlog);
      _state= TCPSocketState.ss_open;
      post_open();
    }

    public void close() {
      pre_close();
      try {
	_socket.Close();
      }
      catch (SocketException e) {
	throw (e);
      }
      _state= TCPSocketState.ss_closed;
    }

    public TCPSocketHandler accept() {
      return (_server_socket_handler.make_socket(_socket.Accept()));
    }

    public sealed override bool wants_reading_notification() {
      return (_state == TCPSocketState.ss_open);
    }

    public sealed override bool wants_writing_notification() {
      return (false);
    }

    public sealed override void process_read() {
      _server_socket_handler.on_available(this);
    }

    public sealed override void process_error() {
      _server_socket_handler.process_error(this);
    }

  }

}
