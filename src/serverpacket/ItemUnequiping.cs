/*
 * Describes a 2-byte packet with id 31 carrying a single Byte, flag, at offset 1. The slot is kept
 * in a static per-class layout and read through decode with a byte cast.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class ItemUnequiping:Packet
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
					get { return 31; }
				} 
				
        /// <summary>
        /// 2 is one past the only slot, the Byte at 1.
        /// </summary>
        public ItemUnequiping ():
	  base( 2 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Byte"; 
				} 
		
				public byte  flag
				{
				    get { return (byte)decode(1); }
				    set { encode(1,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
