namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  /// <summary>
  /// Sent when you obtain experience. The experience that's sent is your
  /// current experience, not the new value after you've added what you've
  /// obtained.
  /// </summary>
  public class Experience : Packet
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

    public sealed override int id { get { return 0x16; } }

    /// <summary>
    /// 5 bytes: 1 leading byte plus the 4-byte experience value.
    /// </summary>
    public Experience() : base(5) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.UInt32";
    }

    /// <summary>
    /// Unsigned 32-bit, so the value runs from 0 to 4294967295.
    /// </summary>
    public uint experience
    {
      get { return (uint)this.decode(1); }
      set { this.encode(1, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
