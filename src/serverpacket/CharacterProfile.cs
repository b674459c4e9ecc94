/*
 * Server packet 0x0e describing how a character looks and stands: id and class, six equipment
 * slots, position, rotation, health, flags, motion speed, fame and several unnamed values. Each
 * property reads or writes one fixed offset through decode and encode. Because the casts unbox,
 * each cast must match the type string that init stores for that offset.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class CharacterProfile : Packet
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

    public sealed override int id { get { return 0x0e; } }

    /// <summary>
    /// 56-byte buffer; the last named field, data50, covers bytes 50 to 53.
    /// </summary>
    public CharacterProfile() : base(56) { }

    public sealed override void init()
    {
      // Eight UInt16 values at odd offsets from 1 to 15: id and class, then weapon, buckler, body,
      // head, arms and legs. Each takes two bytes, so the block ends at byte 16.
      _data_prototype[1] = "System.UInt16";
      _data_prototype[3] = "System.UInt16";
      _data_prototype[5] = "System.UInt16";
      _data_prototype[7] = "System.UInt16";
      _data_prototype[9] = "System.UInt16";
      _data_prototype[11] = "System.UInt16";
      _data_prototype[13] = "System.UInt16";
      _data_prototype[15] = "System.UInt16";
      // Covers bytes 17 to 20, which is why the position starts at 21.
      _data_prototype[17] = "System.UInt32";
      _data_prototype[21] = "System.Int16";
      _data_prototype[23] = "System.Int16";
      _data_prototype[25] = "System.Int16";
      // A single byte at 27 moves the next fields onto even offsets: health at 28, then flags at
      // 30 and 34.
      _data_prototype[27] = "System.Byte";
      _data_prototype[28] = "System.UInt16";
      _data_prototype[30] = "System.UInt32";
      _data_prototype[34] = "System.UInt32";
      _data_prototype[38] = "System.Byte";
      _data_prototype[39] = "System.UInt16";
      _data_prototype[41] = "System.Byte";
      _data_prototype[42] = "System.Byte";
      // Bytes 43 and 44 have no entry, so no property reads them; entry sits at 45.
      _data_prototype[45] = "System.Byte";
      _data_prototype[46] = "System.UInt32";
      _data_prototype[50] = "System.UInt32";
      _data_prototype[52] = "System.UInt16";
    }

    /// <summary>
    /// Unsigned 16-bit here, while CharacterEntry and CharacterPosition carry the id as a signed
    /// Int16.
    /// </summary>
    public ushort character_id
    {
      get { return (ushort)this.decode(1); }
      set { this.encode(1, value); }
    }

    public ushort character_class
    {
      get { return (ushort)this.decode(3); }
      set { this.encode(3, value); }
    }

    public ushort equipment_weapon
    {
      get { return (ushort)this.decode(5); }
      set { this.encode(5, value); }
    }

    public ushort equipment_buckler
    {
      get { return (ushort)this.decode(7); }
      set { this.encode(7, value); }
    }

    public ushort equipment_body
    {
      get { return (ushort)this.decode(9); }
      set { this.encode(9, value); }
    }

    public ushort equipment_head
    {
      get { return (ushort)this.decode(11); }
      set { this.encode(11, value); }
    }

    public ushort equipment_arms
    {
      get { return (ushort)this.decode(13); }
      set { this.encode(13, value); }
    }

    public ushort equipment_legs
    {
      get { return (ushort)this.decode(15); }
      set { this.encode(15, value); }
    }

    public uint data17
    {
      get { return (uint)this.decode(17); }
      set { this.encode(17, value); }
    }

    /// <summary>
    /// Signed, so a coordinate can be below zero, from −32768 to 32767.
    /// </summary>
    public short pos_x
    {
      get { return (short)this.decode(21); }
      set { this.encode(21, value); }
    }

    public short pos_y
    {
      get { return (short)this.decode(23); }
      set { this.encode(23, value); }
    }

    public short pos_z
    {
      get { return (short)this.decode(25); }
      set { this.encode(25, value); }
    }

    /// <summary>
    /// One byte, so rotation holds values from 0 to 255.
    /// </summary>
    public byte rotation
    {
      get { return (byte)this.decode(27); }
      set { this.encode(27, value); }
    }

    public ushort health
    {
      get { return (ushort)this.decode(28); }
      set { this.encode(28, value); }
    }

    public uint flag1
    {
      get { return (uint)this.decode(30); }
      set { this.encode(30, value); }
    }

    public uint flag2
    {
      get { return (uint)this.decode(34); }
      set { this.encode(34, value); }
    }

    public byte motion_speed
    {
      get { return (byte)this.decode(38); }
      set { this.encode(38, value); }
    }

    public ushort data39
    {
      get { return (ushort)this.decode(39); }
      set { this.encode(39, value); }
    }

    /// <summary>
    /// Only one byte wide here, unlike the 32-bit fame in CharacterStatus.
    /// </summary>
    public byte fame
    {
      get { return (byte)this.decode(41); }
      set { this.encode(41, value); }
    }

    public byte data42
    {
      get { return (byte)this.decode(42); }
      set { this.encode(42, value); }
    }

    public byte entry
    {
      get { return (byte)this.decode(45); }
      set { this.encode(45, value); }
    }

    public uint data46
    {
      get { return (uint)this.decode(46); }
      set { this.encode(46, value); }
    }

    public uint data50
    {
      get { return (uint)this.decode(50); }
      set { this.encode(50, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
