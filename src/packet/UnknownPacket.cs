/*
 * Represents a packet whose id and buffer size are set at construction rather than by its class,
 * and whose field layout is built up as fields are used. Each decode_unknown or encode_unknown
 * call first records the field's type name at its offset, then passes the work to the base decode
 * or encode.
 */
namespace jalbenex.packet
{
	using System;
	using System.Collections;

  public class UnknownPacket : Packet
  {
    /// <summary>
    /// Held per instance, unlike the static tables of the typed packets, so the layouts of two
    /// unknown packets never mix.
    /// </summary>
    Hashtable _data_prototype;

    public sealed override System.Collections.Hashtable data_prototype
		{
			get
			{
				return _data_prototype;
			}
		}

    /// <summary>
    /// Left empty, so no visitor method runs for this packet.
    /// </summary>
    public sealed override void accept(PacketVisitor v) { }

    protected int _id;
    public sealed override int id { get { return _id; } }

    public UnknownPacket(int id, int size) : base(size)
    {
      _data_prototype = new Hashtable();
      _id = id;
    }

    public sealed override void init()
    {
      // do nothing
    }

    public object decode_unknown(string type, int offset)
    {
      _data_prototype[offset] = type;
      return this.decode(offset);
    }

    public void encode_unknown(int offset, int i)
    {
      _data_prototype[offset] = "System.Int32";
      this.encode(offset, i);
    }

    public void encode_unknown(int offset, uint u)
    {
      _data_prototype[offset] = "System.UInt32";
      this.encode(offset, u);
    }

    public void encode_unknown(int offset, string s)
    {
      _data_prototype[offset] = "System.String";
      this.encode(offset, s);
    }

    public void encode_unknown(int offset, byte b)
    {
      _data_prototype[offset] = "System.Byte";
      this.encode(offset, b);
    }

    public void encode_unknown(int offset, short i)
    {
      _data_prototype[offset] = "System.Int16";
      this.encode(offset, i);
    }

    public void encode_unknown(int offset, ushort u)
    {
      _data_prototype[offset] = "System.UInt16";
      this.encode(offset, u);
    }
  }
}
