namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  /// <summary>
  /// This packet is sent when a character attacks something.
  /// WARNING: This is not an attack and does not contain results of an attack.
  /// </summary>
  public class Attacking : Packet
  {
    /// <summary>
    /// The layout table is static, so every instance of this type shares one offset-to-type map,
    /// filled by init.
    /// </summary>
    public sealed override System.Collections.Hashtable data_prototype
		{
			get
			{
				return _data_prototype;
			}
		}

		/// <summary>
		/// Double dispatch: the visitor's overload for Attacking is picked here.
		/// </summary>
		public sealed override void accept(PacketVisitor v)
		{
			v.visit(this);
		}

    public sealed override int id { get { return 0x12; } }

    /// <summary>
    /// 9 bytes: 1 leading byte, a 4-byte src_id at 1, a 2-byte flag at 5 and a 2-byte dst_id at 7.
    /// </summary>
    public Attacking() : base(9) { }

    /// <summary>
    /// Writes fixed keys into the shared table, so calling it again leaves the table unchanged.
    /// </summary>
    public sealed override void init()
    {
      // Look, at the moment of writing this server doesn't support _mobile_ attackers (only characters).
      _data_prototype[1] = "System.Int32";
      _data_prototype[5] = "System.UInt16";
      _data_prototype[7] = "System.Int16";
    }

    // The id of the attacker
    public int src_id
    {
      get { return (int)this.decode(1); }
      set { this.encode(1, value); }
    }

    // Unknown flag (maybe, there's a chance it could be whether to attack or to stop)
    public ushort flag
    {
      get { return (ushort)this.decode(5); }
      set { this.encode(5, value); }
    }

    // The id of the defender
    public short dst_id
    {
      // The attacker is read as 4 bytes but the defender as only 2, so both ids do not share a
      // range.
      get { return (short)this.decode(7); }
      set { this.encode(7, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
