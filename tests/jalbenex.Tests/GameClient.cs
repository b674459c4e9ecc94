using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using jalbenex.clientpacket;
using jalbenex.packet;
using jalbenex.serverpacket;
using Xunit;

namespace jalbenex.Tests
{
	/// <summary>
	/// A game client on 127.0.0.1:19779 that sends client packets and reads server packets with the
	/// project's own packet classes.
	/// </summary>
	public class GameClient : IDisposable
	{
		Socket _socket;
		List<byte> _buffer = new List<byte>();
		bool _closed;

		/// <summary>
		/// Every packet read so far.
		/// </summary>
		public List<Packet> history = new List<Packet>();

		public int character_id;
		public string user;
		public string character_name;

		public GameClient()
		{
			_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			_socket.Connect("127.0.0.1", 19779);
		}

		public void Dispose()
		{
			_socket.Close();
		}

		public void send(Packet p)
		{
			_socket.Send(p.data);
		}

		public void send_raw(byte[] data)
		{
			_socket.Send(data);
		}

		Packet parse()
		{
			if (_buffer.Count == 0)
				return null;
			Packet p = ServerPacketFactory.instance.make(_buffer[0]);
			Assert.True(p != null, "unknown server packet id " + _buffer[0]);
			int position = 0;
			if (p is News)
			{
				// News pads itself to its full length once the header is in, so it gets its
				// header and content at once.
				if (_buffer.Count < 10)
					return null;
				position = 10 + BitConverter.ToInt32(_buffer.ToArray(), 5);
				if (_buffer.Count < position)
					return null;
				p.add_incoming_data(_buffer.GetRange(0, position).ToArray());
			}
			else for (int need = p.required_size(); need > 0; need = p.required_size())
			{
				if (_buffer.Count - position < need)
					return null;
				p.add_incoming_data(_buffer.GetRange(position, need).ToArray());
				position += need;
			}
			_buffer.RemoveRange(0, position);
			history.Add(p);
			return p;
		}

		/// <summary>
		/// The next packet, or null when none comes within timeout or the server closed.
		/// </summary>
		public Packet next(int timeout)
		{
			Stopwatch sw = Stopwatch.StartNew();
			for (;;)
			{
				Packet p = parse();
				if (p != null)
					return p;
				long left = timeout - sw.ElapsedMilliseconds;
				if (_closed || left <= 0 || !_socket.Poll((int)left * 1000, SelectMode.SelectRead))
					return null;
				byte[] b = new byte[4096];
				int n = 0;
				try
				{
					n = _socket.Receive(b);
				}
				catch (SocketException)
				{
				}
				if (n == 0)
					_closed = true;
				for (int i = 0; i < n; i++)
					_buffer.Add(b[i]);
			}
		}

		/// <summary>
		/// Reads until a packet of type T that matches comes, and gives it; null on timeout.
		/// </summary>
		public T wait<T>(Predicate<T> match = null, int timeout = 5000) where T : Packet
		{
			Stopwatch sw = Stopwatch.StartNew();
			for (long left = timeout; left > 0; left = timeout - sw.ElapsedMilliseconds)
			{
				Packet p = next((int)left);
				if (p is T && (match == null || match((T)p)))
					return (T)p;
			}
			return null;
		}

		/// <summary>
		/// Every packet that comes within the given time.
		/// </summary>
		public List<Packet> collect(int time)
		{
			List<Packet> list = new List<Packet>();
			Stopwatch sw = Stopwatch.StartNew();
			for (long left = time; left > 0; left = time - sw.ElapsedMilliseconds)
			{
				Packet p = next((int)left);
				if (p != null)
					list.Add(p);
			}
			return list;
		}

		/// <summary>
		/// True when the server closes the connection within the timeout.
		/// </summary>
		public bool closed(int timeout = 5000)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!_closed && sw.ElapsedMilliseconds < timeout)
				next(200);
			return _closed;
		}

		public static Authenticate authenticate(string user, string password)
		{
			Authenticate a = new Authenticate();
			a.username = user;
			a.password = password;
			return a;
		}

		/// <summary>
		/// Connects and logs in as a new account; the News and the character list are read.
		/// </summary>
		public static GameClient log_in()
		{
			string user = ServerFixture.name("user");
			ServerFixture.command("account " + user + " pass");
			GameClient c = new GameClient();
			c.user = user;
			c.character_id = (int)c.wait<News>().player_character_id;
			c.send(authenticate(user, "pass"));
			Assert.NotNull(c.wait<PlayerCharacterCount>());
			return c;
		}

		public void create_character(string name, byte character_class)
		{
			clientpacket.CreateCharacter cc = new clientpacket.CreateCharacter();
			cc.character_name = name;
			cc.character_class = character_class;
			send(cc);
		}

		/// <summary>
		/// A new account with one character, selected and standing on its home map.
		/// </summary>
		public static GameClient play(byte character_class = 1)
		{
			GameClient c = log_in();
			c.character_name = ServerFixture.name("hero");
			c.create_character(c.character_name, character_class);
			Assert.NotNull(c.wait<PlayerCharacterEntry>());
			SelectCharacter s = new SelectCharacter();
			s.index = 1;
			c.send(s);
			Assert.NotNull(c.wait<LoadMap>());
			c.send(new GameLoaded());
			c.send(new MapLoaded());
			Assert.NotNull(c.wait<serverpacket.CharacterEntry>(e => e.character_id == c.character_id));
			return c;
		}

		/// <summary>
		/// The id of the character of that name that came into view last.
		/// </summary>
		public int npc_id(string name)
		{
			Packet seen = history.FindLast(p => p is serverpacket.CharacterEntry && ((serverpacket.CharacterEntry)p).character_name == name);
			if (seen != null)
				return ((serverpacket.CharacterEntry)seen).character_id;
			return wait<serverpacket.CharacterEntry>(e => e.character_name == name).character_id;
		}

		public ItemInfo buy(int prototype, ushort count = 1)
		{
			BuyItem b = new BuyItem();
			b.item_prototype_id = prototype;
			b.count = count;
			send(b);
			Assert.Equal(0, wait<ItemTrading>().flag);
			return wait<ItemInfo>(i => i.item_prototype == prototype);
		}

		public void equip(uint item_id, byte place)
		{
			Equip e = new Equip();
			e.item_id = item_id;
			e.place = place;
			send(e);
		}

		/// <summary>
		/// Takes a sword from the shop and wields it.
		/// </summary>
		public void arm()
		{
			equip(buy(3601).item_id, 1);
			Assert.Equal(0, wait<ItemEquiping>().flag);
		}

		/// <summary>
		/// Attacks the target until the watcher sees a packet that matches, and gives it; null
		/// after 20 blows.
		/// </summary>
		public T strike<T>(int target, GameClient watcher, Predicate<T> match) where T : Packet
		{
			Attack a = new Attack();
			a.character_id = (short)target;
			for (int i = 0; i < 20; i++)
			{
				send(a);
				T seen = watcher.wait<T>(match, 500);
				if (seen != null)
					return seen;
			}
			return null;
		}

		public void say(string text)
		{
			Say s = new Say();
			s.text = text;
			send(s);
		}

		public void move(int x, int y)
		{
			Move m = new Move();
			m.x = (short)x;
			m.y = (short)y;
			m.z = 100;
			send(m);
		}
	}
}
