/*
 * Server packet 0x29, one of six chat packets that share one layout and differ only in id and
 * buffer size: a 16-bit character id at 1, a name string at 5 and the text string at 20.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class Chat1 : Packet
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

    public sealed override int id { get { return 0x29; } }

    /// <summary>
    /// 34 bytes leaves 34 − 20 = 14 bytes for the text.
    /// </summary>
    public Chat1() : base(34) { }

    public sealed override void init()
    {
      // Bytes 3 and 4 have no entry, so the name starts at 5.
      _data_prototype[1] = "System.Int16";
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
