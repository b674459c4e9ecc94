/*
 * Server packet 0x5c pairing a 16-bit character id with the character's name.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class CharacterEntry : Packet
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

    public sealed override int id { get { return 0x5c; } }

    /// <summary>
    /// 18 bytes: the Int16 fills bytes 1 and 2, leaving 18 − 3 = 15 bytes, bytes 3 to 17, for the
    /// name.
    /// </summary>
    public CharacterEntry() : base(18) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.Int16";
      _data_prototype[3] = "System.String";
    }

    /// <summary>
    /// Only 16 bits wide here, whereas CharacterDeath carries its id as an Int32.
    /// </summary>
    public short character_id
    {
      get { return (short)this.decode(1); }
      set { this.encode(1, value); }
    }

    public string character_name
    {
      get { return (string)this.decode(3); }
      set { this.encode(3, value); }
    }

    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
