/*
 * Server packet 0x14 reporting health for one character: a 32-bit character id at offset 1 and an
 * unsigned 16-bit health value at offset 5.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class CharacterHealth : Packet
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

    public sealed override int id { get { return 0x14; } }

    /// <summary>
    /// Size 7: the id fills bytes 1 to 4 and health fills bytes 5 and 6, with nothing after.
    /// </summary>
    public CharacterHealth() : base(7) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.Int32";
      _data_prototype[5] = "System.UInt16";
    }

    public int character_id
    {
      get { return (int)this.decode(1); }
      set { this.encode(1, value); }
    }

    public ushort character_health
    {
      get { return (ushort)this.decode(5); }
      set { this.encode(5, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
