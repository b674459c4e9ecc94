/*
 * Describes a 6-byte packet with id 29: a Byte, flag, at 1, followed by an Int32, data2, covering
 * offsets 2 through 5. Both are read through decode and cast to the property's type.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class ItemThrowing:Packet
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
					get { return 29; }
				} 
				
        /// <summary>
        /// 6 is where the Int32 at 2 ends.
        /// </summary>
        public ItemThrowing ():
	  base( 6 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Byte"; 
					_data_prototype[2] = "System.Int32"; 
				} 
		
				public byte  flag
				{
				    get { return (byte)decode(1); }
				    set { encode(1,value); }
				}
				public int   data2
				{
				    get { return (int)decode(2); }
				    set { encode(2,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
