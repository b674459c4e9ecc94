/*
 * Static select loop over every registered socket. _sockets maps each Socket to its handler. Each
 * process() call asks the handlers whether they want read or write events, passes every registered
 * socket for errors, and blocks in Socket.Select for at most _interval. It then dispatches errors,
 * then reads, then writes.
 */
using System;
using System.Net.Sockets;
using System.Collections;

namespace jalbenex.connection {
  public sealed class TCPSocketController {
    public static int interval {
      get {
	return (_interval);
      }
      set {
	_interval= value;
      }
    }

    static private readonly Hashtable _sockets= new Hashtable();
    static private int _interval= 250000;

    public static void add_socket(TCPSocketHandler socket) {
      _sockets[socket.socket]= socket;
    }

    public static void remove_socket(TCPSocketHandler socket) {
      _sockets.Remove(socket.socket);
    }

    /// <summary>
    /// Select takes microseconds, hence the × 1000. The default of 250000 is 250 ms.
    /// </summary>
    public static void setup(int milliseconds) {
      _interval= milliseconds * 1000;
    }

    public static void process() {
      IList readable= new ArrayList(_sockets.Count);
      IList writable= new ArrayList(_sockets.Count);
      IList errors= new ArrayList(_sockets.Keys);
      TCPSocketHandler sh;
      Socket s;
      foreach (DictionaryEntry de in _sockets) {
	sh= (TCPSocketHandler)de.Value;
	s= (Socket)de.Key;
	if (sh.wants_reading_notification())
	  readable.Add(s);
	if (sh.wants_writing_notification())
	  writable.Add(s);
      }
      Socket.Select(readable, writable, errors, _interval);
      foreach (Socket a in errors) {
	((TCPSocketHandler)_sockets[a]).process_error();
      }
      foreach (Socket a in readable) {
	// A handler run earlier in this call may have closed its socket and unregistered it, leaving
	// no entry.
	sh= (TCPSocketHandler)_sockets[a];
	if (sh != null)
	  sh.process_read();
      }
      foreach (Socket a in writable) {
	sh= (TCPSocketHandler)_sockets[a];
	if (sh != null)
	  sh.process_write();
      }
    }

  }

}
