/*
 * Describes a 161-byte packet with id 61 holding 40 UInt32 skill slots at 1, 5, ... 157. get_skill
 * reads them by index and set_skill writes them by index.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class SkillsAvailable:Packet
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
					get { return 61; }
				} 
				
        public SkillsAvailable ():
	  base( 161 )
        {
        }
		
				public sealed override void init()
				{
					for( int i = 1; i < 161; i+=4 )
					{
						_data_prototype[i] = "System.UInt32"; 
					}
				} 
		
				public uint get_skill( int index )
				{
				    // The offset is 1 + 4 * index, so index 0 is 1 and index 39 is 157, the last
				    // slot.
				    return (uint)decode( 1 + 4 * index );
				}
				public void set_skill( int index, uint u )
				{
				    encode( 1 + 4 * index, u );
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
