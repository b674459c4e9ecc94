/*
 * Describes a 49-byte item packet with id 48 and builds it from a slot in an item container. init
 * lays out scalar slots, eight UInt16 shifter slots, eight Int16 parameter slots, then trailing
 * bytes. Named properties and indexed get/set pairs map onto those offsets. make reads the
 * ItemInstance at a container index, fills the packet from it and its prototype, and returns it.
 */
using System;
using jalbenex.packet;
using System.Collections;
using jalbenex.item;

namespace jalbenex.serverpacket
{
    public class ItemInfo:Packet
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
					get { return 48; }
				} 
				
        public ItemInfo ():
	  base( 49 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.UInt32"; 
					_data_prototype[5] = "System.UInt16"; 
					_data_prototype[7] = "System.Byte"; 
					_data_prototype[8] = "System.UInt16"; 
					// Eight UInt16 slots at 10, 12, ... 24, reached through get_shifter and
					// set_shifter.
					for( int i = 10; i < 26; i+=2 )
					{
						_data_prototype[i] = "System.UInt16"; 
					}
					// Eight Int16 slots at 26 through 40, paired by index with the shifter slots
					// above.
					for( int i = 26; i < 42; i+=2 )
					{
						_data_prototype[i] = "System.Int16"; 
					}
					_data_prototype[42] = "System.Byte"; 
					_data_prototype[43] = "System.Byte"; 
					_data_prototype[44] = "System.UInt16"; 
					_data_prototype[46] = "System.Byte"; 
					_data_prototype[47] = "System.Byte"; 
					// The Byte at 48 ends at 49, the size passed to the constructor.
					_data_prototype[48] = "System.Byte"; 
				} 
		
				public uint  item_id
				{
				    get { return (uint)decode(1); }
				    set { encode(1,value); }
				}
				public ushort position
				{
				    get { return (ushort)decode(5); }
				    set { encode(5,value); }
				}
				public byte  count
				{
				    get { return (byte)decode(7); }
				    set { encode(7,value); }
				}
				public ushort item_prototype
				{
				    get { return (ushort)decode(8); }
				    set { encode(8,value); }
				}
				
				
				public byte  data42
				{
				    get { return (byte)decode(42); }
				    set { encode(42,value); }
				}
				public byte  item_class
				{
				    get { return (byte)decode(43); }
				    set { encode(43,value); }
				}
				public ushort durability
				{
				    get { return (ushort)decode(44); }
				    set { encode(44,value); }
				}
				public byte  item_container
				{
				    get { return (byte)decode(46); }
				    set { encode(46,value); }
				}
				public byte  level
				{
				    get { return (byte)decode(47); }
				    set { encode(47,value); }
				}
				public byte  data48
				{
				    get { return (byte)decode(48); }
				    set { encode(48,value); }
				}
				
				/// <summary>
				/// The offset is 10 + 2 * index, so index 0 is 10 and index 7 is 24, the last
				/// shifter slot.
				/// </summary>
				public ushort   get_shifter( int index )
				{
				    return (ushort)decode( 10 + 2 * index );
				}
				public void   set_shifter( int index, ushort v )
				{
				    encode( 10 + 2 * index, v );
				}
				
				/// <summary>
				/// The offset is 26 + 2 * index, so index 3 is 32.
				/// </summary>
				public short get_shifter_parameter( int index )
				{
				    return (short)decode( 26 + 2 * index );
				}
				public void set_shifter_parameter( int index, short v )
				{
				    encode( 26 + 2 * index, v );
				}
				
				/// <summary>
				/// position carries the container index and item_container carries the container's
				/// id; level is always 0. Narrowing casts keep only the low bits, so an item count
				/// of 300 is sent as 44.
				/// </summary>
				public static ItemInfo make( ItemContainer ic, int index )
				{
					ItemInstance ins = ic[ index ];
					ItemPrototype ip = ins.prototype;
					ItemInfo pkt = new ItemInfo();
					
					pkt.item_id = (uint)ins.id;
					pkt.position = (ushort)index;
					pkt.count = (byte)ins.count;
					pkt.item_prototype = (ushort)ip._id;
					// Shifters are written only when the instance has an array. shifter_parameter
					// is read with the same index, so it must have at least as many entries as
					// shifter.
					if( ins.shifter != null )
					{
						for( int i = 0; i<ins.shifter.Length; ++i )
						{
							pkt.set_shifter( i, (ushort)ins.shifter[i] );
							pkt.set_shifter_parameter( i, (short)ins.shifter_parameter[i] );
						}
					}					
					pkt.item_class = (byte)ins.item_class;
					pkt.durability = (ushort)ins.durability;
					pkt.item_container = (byte)ic.id;
					pkt.level = 0;
					return pkt;
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
