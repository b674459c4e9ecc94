/*
 * Server packet 0x04 carrying a single string, the username, at offset 1.
 */
namespace jalbenex.serverpacket
{
  using System;
  using jalbenex.packet;

  public class Authentication : Packet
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

    public sealed override int id { get { return 0x04; } }

    /// <summary>
    /// A size of 101 leaves bytes 1 to 100, which is 100 bytes, for the username string.
    /// </summary>
    public Authentication() : base(101) { }

    public sealed override void init()
    {
      _data_prototype[1] = "System.String";
    }

    public string username
    {
      get { return (string)this.decode(1); }
      set { this.encode(1, value); }
    }

    /// <summary>
    /// Shared by every instance; each call to init writes the same entry again.
    /// </summary>
    private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
  }
}
