/*
 * Describes a fixed 16-byte packet with id 26 and six typed slots keyed by offset. The slots live
 * in a static layout table that init fills. Each property reads or writes its slot through the
 * base class's decode and encode, then casts the result to its own type. accept hands the instance
 * to the visitor overload for ItemEntry.
 */
using System;
using jalbenex.packet;
using System.Collections;
using jalbenex.item;

namespace jalbenex.serverpacket
{
    public class ItemEntry:Packet
    {
				/// <summary>
				/// Every instance returns the same static table, so the layout belongs to the class
				/// rather than to each object.
				/// </summary>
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
					get { return 26; }
				} 
				
        /// <summary>
        /// 16 is where the last slot ends: the Int32 at 12 covers offsets 12 through 15.
        /// </summary>
        public ItemEntry ():
	  base( 16 )
        {
        }
		
				public sealed override void init()
				{
					// Offsets follow type widths: the Int32 at 1 runs through 4, so the next slot
					// starts at 5; offset 0 is never typed.
					_data_prototype[1] = "System.Int32"; 
					_data_prototype[5] = "System.Int16"; 
					_data_prototype[7] = "System.Int16"; 
					_data_prototype[9] = "System.Int16"; 
					_data_prototype[11] = "System.Byte"; 
					_data_prototype[12] = "System.Int32"; 
				} 
		
				public int   item_id
				{
				    get { return (int)decode(1); }
				    set { encode(1,value); }
				}
				public short x
				{
				    get { return (short)decode(5); }
				    set { encode(5,value); }
				}
				public short y
				{
				    get { return (short)decode(7); }
				    set { encode(7,value); }
				}
				public short item_prototype_id
				{
				    get { return (short)decode(9); }
				    set { encode(9,value); }
				}
				public byte  item_class
				{
				    get { return (byte)decode(11); }
				    set { encode(11,value); }
				}
				public int   count
				{
				    get { return (int)decode(12); }
				    set { encode(12,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
