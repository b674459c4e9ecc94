/*
 * Describes an 81-byte packet with id 62 holding 40 UInt16 slots at 1, 3, ... 79. get_skill_level
 * reads them by index and set_skill writes them by index.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class SkillsLevel:Packet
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
					get { return 62; }
				} 
				
        public SkillsLevel ():
	  base( 81 )
        {
        }
		
				public sealed override void init()
				{
					for( int i = 1; i < 81; i+=2 )
					{
						_data_prototype[i] = "System.UInt16"; 
					}
				} 
		
				public ushort get_skill_level( int index )
				{
				    // The offset is 1 + 2 * index, so index 0 is 1 and index 39 is 79, the last
				    // slot.
				    return (ushort)decode( 1 + 2 * index );
				}
				public void set_skill( int index, ushort u )
				{
				    encode( 1 + 2 * index, u );
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
