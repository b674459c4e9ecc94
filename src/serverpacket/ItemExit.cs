/*
 * Describes a 5-byte packet with id 27 carrying one Int32, item_id, at offset 1. The property
 * casts what decode returns and hands new values to encode.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class ItemExit:Packet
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
					get { return 27; }
				} 
				
        /// <summary>
        /// 5 is one past the Int32 that spans offsets 1 through 4.
        /// </summary>
        public ItemExit ():
	  base( 5 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Int32"; 
				} 
		
				public int   item_id
				{
				    get { return (int)decode(1); }
				    set { encode(1,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
