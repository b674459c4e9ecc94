/*
 * Server packet 0x0b that places a character, given by a 16-bit id, at coordinates x, y and z,
 * each an Int16, with one unnamed byte before them at offset 1.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class CharacterPosition : Packet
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

    public sealed override int id { get { return 0x0b; } }

    /// <summary>
    /// 10 bytes: one byte at offset 1, then four Int16 fields at 2, 4, 6 and 8, the last ending at
    /// byte 9.
    /// </summary>
    public CharacterPosition() : base(10) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.Byte";
      _data_prototype[2] = "System.Int16";
      _data_prototype[4] = "System.Int16";
      _data_prototype[6] = "System.Int16";
      _data_prototype[8] = "System.Int16";
    }

    public byte data1
    {
      // The cast unboxes, so decode has to return a boxed byte; keep this cast matching the type
      // string in init.
      get { return (byte)this.decode(1); }
      set { this.encode(1, value); }
    }

    public short character_id
    {
      get { return (short)this.decode(2); }
      set { this.encode(2, value); }
    }

    public short x
    {
      get { return (short)this.decode(4); }
      set { this.encode(4, value); }
    }

    public short y
    {
      get { return (short)this.decode(6); }
      set { this.encode(6, value); }
    }

    public short z
    {
      get { return (short)this.decode(8); }
      set { this.encode(8, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
