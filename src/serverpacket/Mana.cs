/*
 * Describes a 3-byte packet with id 21 carrying one UInt16, mana, at offset 1. The slot is kept in
 * a static per-class layout, read through decode and written through encode.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class Mana:Packet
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
					get { return 21; }
				} 
				
        /// <summary>
        /// 3 is one past the UInt16 spanning offsets 1 and 2.
        /// </summary>
        public Mana ():
	  base( 3 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.UInt16"; 
				} 
		
				public ushort  mana
				{
				    get { return (ushort)decode(1); }
				    set { encode(1,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
