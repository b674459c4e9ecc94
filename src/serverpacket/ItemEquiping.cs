/*
 * Describes a 3-byte packet with id 30 holding two Byte slots, flag at 1 and equipment_type at 2.
 * Each is read and written through decode and encode against a static layout that init fills.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class ItemEquiping:Packet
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
					get { return 30; }
				} 
				
        /// <summary>
        /// 3 is one past the Byte at 2, the last typed slot.
        /// </summary>
        public ItemEquiping ():
	  base( 3 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Byte"; 
					_data_prototype[2] = "System.Byte"; 
				} 
		
				public byte  flag
				{
				    get { return (byte)decode(1); }
				    set { encode(1,value); }
				}
				public byte  equipment_type
				{
				    get { return (byte)decode(2); }
				    set { encode(2,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
