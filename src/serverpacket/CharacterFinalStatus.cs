namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class CharacterFinalStatus : Packet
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

    public sealed override int id { get { return 0x2f; } }

    /// <summary>
    /// 44 bytes: the last field is the UInt16 at 42, ending at 44.
    /// </summary>
    public CharacterFinalStatus() : base(44) { }

    /// <summary>
    /// Offsets follow each type's width, e.g. the UInt32 at 14 fills 14-17, so the next field
    /// starts at 18. Offsets 22, 40 and 41 have no entry.
    /// </summary>
    public sealed override void init()
    {
      _data_prototype[1] = "System.Byte";
      _data_prototype[2] = "System.UInt16";
      _data_prototype[4] = "System.UInt16";
      _data_prototype[6] = "System.UInt16";
      _data_prototype[8] = "System.UInt16";
      _data_prototype[10] = "System.UInt16";
      _data_prototype[12] = "System.UInt16";
      _data_prototype[14] = "System.UInt32";
      _data_prototype[18] = "System.UInt16";
      _data_prototype[20] = "System.UInt16";
      _data_prototype[22] = "System.UInt16";
      _data_prototype[24] = "System.UInt16";
      _data_prototype[26] = "System.UInt16";
      _data_prototype[28] = "System.UInt16";
      _data_prototype[30] = "System.Byte";
      _data_prototype[31] = "System.Byte";
      _data_prototype[32] = "System.Byte";
      _data_prototype[33] = "System.Byte";
      _data_prototype[34] = "System.UInt32";
      // Offset 38 is typed but no property reads it; it must stay mapped for decode or encode at
      // 38.
      _data_prototype[38] = "System.UInt16";
      _data_prototype[42] = "System.UInt16";
    }

    // The character's level
    public byte level
    {
      // One byte, so the level runs from 0 to 255.
      get { return (byte)this.decode(1); }
      set { this.encode(1, value); }
    }

    // Maximum HP (can be increased by goodies and status such as German Endurance which increases HP every minute)
    public ushort hp_max
    {
      get { return (ushort)this.decode(2); }
      set { this.encode(2, value); }
    }

    // Maximum MP (can be increased by food such as Steak which increases MP every minute for awhile)
    public ushort mp_max
    {
      get { return (ushort)this.decode(4); }
      set { this.encode(4, value); }
    }

    // STR increased by goodies and status (Beer or Spanish Soul)
    public ushort status_str
    {
      get { return (ushort)this.decode(6); }
      set { this.encode(6, value); }
    }

    // DEX increased by goodies and status (French Wind)
    public ushort status_dex
    {
      get { return (ushort)this.decode(8); }
      set { this.encode(8, value); }
    }

    // STA increased by goodies and status (Rice or German Sturdiness)
    public ushort status_sta
    {
      get { return (ushort)this.decode(10); }
      set { this.encode(10, value); }
    }

    // INT increased by goodies and status (Wine or Spanish Wit)
    public ushort status_int
    {
      get { return (ushort)this.decode(12); }
      set { this.encode(12, value); }
    }

    // Fame... probably good because it increases Beer's effectiveness
    public uint fame
    {
      get { return (uint)this.decode(14); }
      set { this.encode(14, value); }
    }

    // Minimum attack damage
    public ushort attack_min
    {
      // Offsets 18 and 20 are adjacent UInt16s; offset 22 between attack_max and accuracy is
      // skipped.
      get { return (ushort)this.decode(18); }
      set { this.encode(18, value); }
    }

    // Maximum attack damage
    public ushort attack_max
    {
      get { return (ushort)this.decode(20); }
      set { this.encode(20, value); }
    }

    // Accuracy in combat (can be increased by French Eye)
    public ushort accuracy
    {
      get { return (ushort)this.decode(24); }
      set { this.encode(24, value); }
    }

    // Defense, ... played with numbers. Higher defense==less damage
    public ushort defense
    {
      get { return (ushort)this.decode(26); }
      set { this.encode(26, value); }
    }

    // Dodge, ... probability of evading a monster attack
    public ushort dodge
    {
      get { return (ushort)this.decode(28); }
      set { this.encode(28, value); }
    }

    // Resistance to fire attacks
    public byte vs_fire
    {
      get { return (byte)this.decode(30); }
      set { this.encode(30, value); }
    }

    // Resistance to water attacks
    public byte vs_water
    {
      get { return (byte)this.decode(31); }
      set { this.encode(31, value); }
    }

    // Resistance to lightning attacks
    public byte vs_lightning
    {
      get { return (byte)this.decode(32); }
      set { this.encode(32, value); }
    }

    // Resistance to poison attacks
    public byte vs_poison
    {
      get { return (byte)this.decode(33); }
      set { this.encode(33, value); }
    }

    // Weight allowance based on STR
    public uint weight_max
    {
      // Four bytes at 34-37, wider than the other stats here.
      get { return (uint)this.decode(34); }
      set { this.encode(34, value); }
    }

    public ushort data42
    {
      get { return (ushort)this.decode(42); }
      set { this.encode(42, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
