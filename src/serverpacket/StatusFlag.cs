/*
 * Describes a 13-byte packet with id 25: character_id as an Int16 at 1, then two UInt32 values,
 * flag1 at 5 and flag2 at 9, ending at 13.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class StatusFlag:Packet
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
					get { return 25; }
				} 
				
        public StatusFlag ():
	  base( 13 )
        {
        }
		
				public sealed override void init()
				{
					// The Int16 at 1 ends at 2, so offsets 3 and 4 belong to no slot before flag1
					// at 5.
					_data_prototype[1] = "System.Int16"; 
					_data_prototype[5] = "System.UInt32"; 
					_data_prototype[9] = "System.UInt32"; 
				} 
		
				public short character_id
				{
				    get { return (short)decode(1); }
				    set { encode(1,value); }
				}
				public uint  flag1
				{
				    get { return (uint)decode(5); }
				    set { encode(5,value); }
				}
				public uint  flag2
				{
				    get { return (uint)decode(9); }
				    set { encode(9,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
