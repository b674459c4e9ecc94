/*
 * Server packet 0x3c holding a character's base status: name, class, level, four stat values,
 * fame, unspent status and skill points, and money in hand and in the bank. init maps each offset
 * to a type, and the properties read and write those offsets through decode and encode.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  /// <summary>
  /// Base player status sent only to your character when it's loading its exact status.
  /// </summary>
  public class CharacterStatus : Packet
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

    public sealed override int id { get { return 0x3c; } }

    /// <summary>
    /// 44 bytes: money_in_bank at 40 is a UInt32 covering bytes 40 to 43, the last bytes of the
    /// buffer.
    /// </summary>
    public CharacterStatus() : base(44) { }

    public sealed override void init()
    {
      // The name string runs from byte 1 up to the class byte at 16, which gives it 15 bytes.
      _data_prototype[1] = "System.String";
      _data_prototype[16] = "System.Byte";
      _data_prototype[17] = "System.Byte";
      // Offset 18 is mapped as a UInt16, but no property exposes it; the stats begin at 20.
      _data_prototype[18] = "System.UInt16";
      _data_prototype[20] = "System.UInt16";
      _data_prototype[22] = "System.UInt16";
      _data_prototype[24] = "System.UInt16";
      _data_prototype[26] = "System.UInt16";
      // Fame is 32 bits wide, bytes 28 to 31, so the point counters follow at 32 and 34.
      _data_prototype[28] = "System.UInt32";
      _data_prototype[32] = "System.UInt16";
      _data_prototype[34] = "System.UInt16";
      _data_prototype[36] = "System.UInt32";
      _data_prototype[40] = "System.UInt32";
    }

    public string character_name
    {
      get { return (string)this.decode(1); }
      set { this.encode(1, value); }
    }

    public byte character_class
    {
      get { return (byte)this.decode(16); }
      set { this.encode(16, value); }
    }

    public byte character_level
    {
      get { return (byte)this.decode(17); }
      set { this.encode(17, value); }
    }

    public ushort status_str
    {
      get { return (ushort)this.decode(20); }
      set { this.encode(20, value); }
    }

    public ushort status_dex
    {
      get { return (ushort)this.decode(22); }
      set { this.encode(22, value); }
    }

    public ushort status_sta
    {
      get { return (ushort)this.decode(24); }
      set { this.encode(24, value); }
    }

    public ushort status_int
    {
      get { return (ushort)this.decode(26); }
      set { this.encode(26, value); }
    }

    public uint fame
    {
      get { return (uint)this.decode(28); }
      set { this.encode(28, value); }
    }

    public ushort status_points_available
    {
      get { return (ushort)this.decode(32); }
      set { this.encode(32, value); }
    }

    public ushort skill_points_available
    {
      get { return (ushort)this.decode(34); }
      set { this.encode(34, value); }
    }

    /// <summary>
    /// Unsigned, so money values range from 0 to 4294967295.
    /// </summary>
    public uint money_in_hand
    {
      get { return (uint)this.decode(36); }
      set { this.encode(36, value); }
    }

    public uint money_in_bank
    {
      get { return (uint)this.decode(40); }
      set { this.encode(40, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
