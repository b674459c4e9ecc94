/*
 * Server packet 0x0f that names a character by a 32-bit id at offset 1; its layout matches
 * CharacterDeath, and only the packet id differs.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class CharacterExit : Packet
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

    public sealed override int id { get { return 0x0f; } }

    /// <summary>
    /// Size 5 is offset 1 plus the 4 bytes of the Int32.
    /// </summary>
    public CharacterExit() : base(5) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.Int32";
    }

    public int character_id
    {
      get { return (int)this.decode(1); }
      set { this.encode(1, value); }
    }

    /// <summary>
    /// One table serves all instances and is filled by init.
    /// </summary>
    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
