/*
 * Describes a 5-byte packet with id 38 carrying one UInt32, dialog_id, at offset 1. The slot is
 * kept in a static per-class layout, read through decode and written through encode.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class OpenDialog:Packet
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
					get { return 38; }
				} 
				
        /// <summary>
        /// 5 is one past the UInt32 spanning offsets 1 through 4.
        /// </summary>
        public OpenDialog ():
	  base( 5 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.UInt32"; 
				} 
		
				public uint dialog_id
				{
				    get { return (uint)decode(1); }
				    set { encode(1,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
