/*
 * Server packet 0x13 with one unsigned 16-bit health value at offset 1 and, unlike
 * CharacterHealth, no character id.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class Health : Packet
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

    public sealed override int id { get { return 0x13; } }

    /// <summary>
    /// Size 3 is offset 1 plus the two bytes of the UInt16.
    /// </summary>
    public Health() : base(3) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.UInt16";
    }

    public ushort health
    {
      // Unboxes, so decode has to return a boxed ushort.
      get { return (ushort)this.decode(1); }
      set { this.encode(1, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
