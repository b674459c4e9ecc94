/*
 * Describes a 166-byte packet with id 91: a Byte, type, at 1, a Byte, index, at 2, and a UInt32,
 * data162, at 162.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class UnionInfo:Packet
    {
				public sealed override Hashtable data_prototype { 
					get { 
						return _data_prototype; 
					} 
				} 
		
				public sealed override void accept(jalbenex.packet.PacketVisitor v)
				{
					v.visit(this);
				}
				
				public sealed override int id {
					get { return 91; }
				} 
				
        /// <summary>
        /// 166 is where the UInt32 at 162 ends.
        /// </summary>
        public UnionInfo ():
	  base( 166 )
        {
        }
		
				public sealed override void init()
				{
					// Only three slots are typed, so offsets 3 through 161 belong to none of them.
					_data_prototype[1] = "System.Byte"; 
					_data_prototype[2] = "System.Byte"; 
					_data_prototype[162] = "System.UInt32"; 
				} 
		
				public byte  type
				{
				    get { return (byte)decode(1); }
				    set { encode(1,value); }
				}
				public byte  index
				{
				    get { return (byte)decode(2); }
				    set { encode(2,value); }
				}
				public uint   data162
				{
				    get { return (uint)decode(162); }
				    set { encode(162,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
