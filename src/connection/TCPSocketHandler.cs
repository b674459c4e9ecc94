/*
 * Base for every object TCPSocketController polls. It holds one non-blocking keep-alive socket,
 * creating an IPv4 TCP one when given none. It keys that socket into the controller's registry in
 * post_open and removes it in pre_close, and a socket passed in already connected is registered by
 * the constructor itself. By default it asks for both events and its process hooks do nothing.
 */
using System.Net.Sockets;

namespace jalbenex.connection {
  public abstract class TCPSocketHandler {
    protected Socket _socket;

    public abstract void process_error();

    public Socket socket {
      get {
	return (_socket);
      }
    }

    public TCPSocketHandler(Socket socket) {
      if (socket == null)
	_socket= new Socket(AddressFamily.InterNetwork, SocketType.Stream,
			    ProtocolType.Tcp);
      else {
	_socket= socket;
	if (_socket.Connected)
	  TCPSocketController.add_socket(this);
      }
      _socket.Blocking= false;
      _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive,
			      1);
    }

    /// <summary>
    /// A closed socket is disposed, so opening again puts a new one in its place, set up as the
    /// constructor sets up its own.
    /// </summary>
    protected void renew_closed_socket() {
      // A socket that was never closed, such as the one made in the constructor, is reused as is.
      if (!_socket.SafeHandle.IsClosed)
	return;
      _socket= new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      _socket.Blocking= false;
      _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, 1);
    }

    public void post_open() {
      TCPSocketController.add_socket(this);
    }

    public void pre_close() {
      TCPSocketController.remove_socket(this);
    }

    public virtual bool check() {
      return (true);
    }

    public virtual void process_read() {
    }

    public virtual void process_write() {
    }

    public virtual bool wants_reading_notification() {
      return (true);
    }

    public virtual bool wants_writing_notification() {
      return (true);
    }

  }

}
