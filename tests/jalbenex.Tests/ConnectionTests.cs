/*
 * Tests the connection classes below the game server directly. It checks BufferStream's offset
 * write and read, a TCPServerSocket that keeps listening after process_error, and an outgoing
 * TCPSocket driven by TCPSocketController.process until its connect settles.
 */
using System;
using System.Net;
using System.Net.Sockets;
using jalbenex.connection;
using jalbenex.game;
using Xunit;

namespace jalbenex.Tests
{
	/// <summary>
	/// The socket layer under the game server. The tests that open sockets of their own stop the
	/// server first, since its loop polls every registered socket.
	/// </summary>
	[Collection("server")]
	public class ConnectionTests
	{
		[Fact]
		public void a_buffer_stream_reads_back_a_block_written_from_an_index()
		{
			BufferStream b = new BufferStream();
			// Index 2 with count 3 takes 1, 2, 3 from the array, and the single-byte write appends
			// 4, so the size is 4.
			b.write(new byte[] { 9, 9, 1, 2, 3 }, 2, 3);
			b.write(new byte[] { 4 });
			Assert.Equal(4, b.size);
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, b.read(4));
		}

		[Fact]
		public void the_listener_listens_again_after_an_error()
		{
			Program.stop();
			try
			{
				// Binds the game server's own port, which is free while the server is stopped.
				TCPServerSocket listener = new TCPServerSocket(new ServerConnectionHandler(Server.instance.game_server));
				listener.open(new IPEndPoint(IPAddress.Loopback, 19779));
				listener.process_error();
				using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
					s.Connect("127.0.0.1", 19779);
				listener.close();
			}
			finally
			{
				Program.start();
			}
		}

		static void poll_until_open_or_closed(TCPSocket s)
		{
			// Each process call moves pending sockets along, and twenty calls cap the wait for a
			// connect to finish.
			for (int i = 0; i < 20 && s.state == TCPSocket.TCPSocketState.ss_opening; i++)
				TCPSocketController.process();
		}

		[Fact]
		public void an_outgoing_socket_connects_again_and_a_refused_one_closes()
		{
			Program.stop();
			// Port 0 lets the system pick a free port for the peer.
			TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
			peer.Start();
			try
			{
				TCPSocket s = new TCPSocket(null);
				s.end_point = peer.LocalEndpoint;
				// The same socket object is opened twice, and each open connects and carries a
				// byte.
				for (int i = 0; i < 2; i++)
				{
					s.open();
					poll_until_open_or_closed(s);
					Assert.Equal(TCPSocket.TCPSocketState.ss_open, s.state);
					using (Socket accepted = peer.AcceptSocket())
					{
						s.send(new byte[] { 7 });
						Assert.Equal(1, accepted.Receive(new byte[1]));
					}
				}
				s.close();
				peer.Stop();
				// With the peer stopped, the connect is refused and the socket ends closed.
				s.open();
				poll_until_open_or_closed(s);
				Assert.Equal(TCPSocket.TCPSocketState.ss_closed, s.state);
			}
			finally
			{
				peer.Stop();
				Program.start();
			}
		}
	}
}
