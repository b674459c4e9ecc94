/*
 * Turns one client socket's incoming bytes into packets. on_available peeks the first unread byte,
 * has ClientPacketFactory build the matching packet, and feeds it required_size bytes at a time
 * until it needs none, then moves it to received_packets. A packet still short of bytes waits in
 * _current_packet for the next read. An unknown first byte logs all pending bytes and closes the
 * connection. push_packet sends a packet and records it in sent_packets.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using jalbenex.game;
using jalbenex.packet;
using jalbenex.log;

namespace jalbenex.connection {

  public class ClientConnection: TCPSocket {
    protected jalbenex.game.GameServer _game_server;
    protected Packet _current_packet;
    protected Queue _received_packets, _sent_packets;
    protected string _remote_ip;
    
    public Queue received_packets {
      get {
	return (_received_packets);
      }
    }
    public Queue sent_packets {
      get {
	return (_sent_packets);
      }
    }
    public string remote_ip {
      get {
	return (_remote_ip);
      }
    }

    public ClientConnection(jalbenex.game.GameServer gs, Socket s): base(s) {
      _game_server= gs;
      _current_packet= null;
      _received_packets= new Queue();
      _sent_packets= new Queue();
      _remote_ip= ((IPEndPoint)_socket.RemoteEndPoint).Address.ToString();
    }

    public sealed override void on_available() {
      if (_current_packet != null && _current_packet.required_size() <=
	  data_available)
	fill_packet_now();
      // Loops so that several packets arriving in one read are all parsed. It stops once a packet
      // is left waiting for more bytes.
      while (_current_packet == null && data_available > 0) {
	Packet p= ClientPacketFactory.instance.make(peek_next_id());
	if (p == null) {
	  StringBuilder log= new StringBuilder();
	  log.AppendFormat("unknown packet id: {0:x}", peek_next_id());
	  LogFile.instance.add(new InfoEvent(log.ToString()));
	  LogFile.instance.add(new IncomingPacketEvent(receive(data_available)));
	  try {
	    close();
	  }
	  catch (Exception) {
	  }
	  break;
	}
	else
	  fill_packet(p);
      }
    }

    public sealed override void on_disconnect() {
      close();
    }

    public override void process_error() {
      try {
	close();
      }
      catch (Exception) {
      }
    }

    public int peek_next_id() {
      return (_receive_buf.peek(1)[0]);
    }

    public void fill_packet(Packet p) {
      _current_packet= p;
      if (p.required_size() <= data_available)
	fill_packet_now();
    }

    private void fill_packet_now() {
      Packet p= _current_packet;
      int s= p.required_size();
      p.add_incoming_data(receive(s));
      s= p.required_size();
      // required_size can still be above zero after a fill, so the packet either finishes here or
      // recurses while enough bytes are buffered.
      if (s == 0) {
	_current_packet= null;
	if (p.id != 30)
	  LogFile.instance.add(new IncomingPacketEvent(p));
	_received_packets.Enqueue(p);
      }
      else if (s <= data_available)
	fill_packet_now();
    }

    public void push_packet(Packet p) {
      byte[] b= p.data;
      send(b);
      _sent_packets.Enqueue(p);
      LogFile.instance.add(new OutgoingPacketEvent(p));
    }

  }

}
