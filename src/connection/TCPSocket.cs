/*
 * Buffered non-blocking TCP connection built on TCPSocketHandler. Incoming bytes go from
 * process_read into _receive_buf and then to the on_available hook. Outgoing bytes wait in
 * _send_buf and leave in chunks of at most BUFFER_SIZE, one chunk per writable event, with
 * _can_send marking whether the last send has been confirmed. State moves from closed to opening
 * on open, then to open on the first writable event.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace jalbenex.connection {

  public class TCPSocket: TCPSocketHandler {
    public const int BUFFER_SIZE= 2048;

    /// <summary>
    /// Every instance receives into this one array, so process_read clones it before queuing,
    /// because BufferStream keeps array references.
    /// </summary>
    protected static byte[] _temp_buffer= new byte[BUFFER_SIZE];// common to all

    public enum TCPSocketState { ss_open, ss_closed, ss_opening };

    protected BufferStream _send_buf, _receive_buf;
    protected bool _can_send;
    protected TCPSocketState _state;
    protected EndPoint _end_point;

    public TCPSocketState state {
      get {
	return (_state);
      }
    }

    public EndPoint end_point {
      get {
	return (_end_point);
      }
      set {
	_end_point= value;
      }
    }

    public TCPSocket(Socket socket): base(socket) {
      _send_buf= new BufferStream();
      _receive_buf= new BufferStream();
      // A socket handed in already connected starts open and may send at once, and the base
      // constructor has already registered it.
      if (socket == null || !socket.Connected) {
	_can_send= false;
	_state= TCPSocketState.ss_closed;
      }
      else {
	_can_send= true;
	_state= TCPSocketState.ss_open;
      }
    }

    public void open() {
      if (_state != TCPSocketState.ss_closed)
	close();
      renew_closed_socket();
      _state= TCPSocketState.ss_opening;
      // Connecting happens before registration. On the non-blocking socket it goes on in the
      // background, and the first writable event then marks the socket open.
      try {
	_socket.Connect(_end_point);
      }
      catch (SocketException e) {
	if (e.SocketErrorCode != SocketError.WouldBlock && e.SocketErrorCode != SocketError.InProgress)
	  throw;
      }
      post_open();
    }

    public void close() {
      pre_close();
      try {
	_socket.Shutdown(SocketShutdown.Both);
      }
      catch (SocketException) {
	// A socket that is not connected has nothing to shut down; it is closed all the same.
      }
      _socket.Close();
      _state= TCPSocketState.ss_closed;
    }

    public sealed override void process_read() {
      int l= 0;
      try {
	l= _socket.Receive(_temp_buffer, 0, BUFFER_SIZE, SocketFlags.None);
      }
      catch (SocketException) {
	l= 0;
      }
      // Receive returns 0 when the peer has shut down. A SocketException is folded into the same
      // case, so both go to on_disconnect.
      if (l > 0) {
	_receive_buf.write((byte[])_temp_buffer.Clone(), l);
	on_available();
      }
      else if (l == 0)
	on_disconnect();
    }

    public override bool wants_reading_notification() {
      return (_state == TCPSocketState.ss_open);
    }

    public override bool wants_writing_notification() {
      // Writability is only polled while connecting or while a send is pending, which stops Select
      // from firing without end.
      return ((!_can_send && _state == TCPSocketState.ss_open) ||
	      _state == TCPSocketState.ss_opening);
    }

    /// <summary>
    /// A writable event either completes the connect started by open or confirms the previous send,
    /// so both flags are set before pending data goes out.
    /// </summary>
    public sealed override void process_write() {
      _state= TCPSocketState.ss_open;
      _can_send= true;
      if (_send_buf.size > 0)
	send_now();
    }

    /// <summary>
    /// Sends one chunk, for example 2048 of 5000 queued bytes. Only the count Send reports is
    /// skipped, and _can_send is cleared so the rest waits for the next writable event. If Send
    /// throws, nothing is skipped.
    /// </summary>
    protected void send_now() {
      if (_can_send && _send_buf.size > 0) {
	int s= Math.Min(BUFFER_SIZE, _send_buf.size);
	try {
	  s= _socket.Send(_send_buf.peek(s), 0, s, SocketFlags.None);
	}
	catch (Exception) {
	  // already closed by remote
	  s= 0;
	}
	_send_buf.skip(s);
	_can_send= false;
      }
    }

    public void send(byte[] buf, int index, int size) {
      _send_buf.write(buf, index, size);
      if (_can_send)
	send_now();
    }

    public void send(byte[] buf) {
      send(buf, 0, buf.Length);
    }

    public void receive(byte[] buf, int size) {
      _receive_buf.read(buf, 0, size);
    }

    public byte[] receive(int size) {
      return (_receive_buf.read(size));
    }

    public int data_available {
      get {
	return (_receive_buf.size);
      }
    }

    public virtual void on_available() {
    }

    public virtual void on_disconnect() {
      close();
    }

    public override void process_error() {
      close();
    }

  }

}
