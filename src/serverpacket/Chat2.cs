/*
 * Server packet 0x2a, with the same layout as Chat1 but a larger buffer: character id at 1, name
 * at 5, text at 20.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class Chat2 : Packet
  {
    public sealed override System.Collections.Hashtable data_prototype
		{
			get
			{
				return _data_prototype;
			}
		}

		public sealed override void accept(PacketVisitor v)
		{
			v.visit(this);
		}

    public sealed override int id { get { return 0x2a; } }

    /// <summary>
    /// 49 bytes, 15 more than Chat1, which gives the text 49 − 20 = 29 bytes.
    /// </summary>
    public Chat2() : base(49) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.Int16";
      // The name takes bytes 5 to 19, 15 bytes, before the text begins.
      _data_prototype[5] = "System.String";
      _data_prototype[20] = "System.String";
    }

    public short character_id
    {
      get { return (short)this.decode(1); }
      set { this.encode(1, value); }
    }

    public string character_name
    {
      get { return (string)this.decode(5); }
      set { this.encode(5, value); }
    }

    public string text
    {
      get { return (string)this.decode(20); }
      set { this.encode(20, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
