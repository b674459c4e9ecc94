/*
 * Describes a 21-byte packet with id 7 for one character entry: a Byte, index, at 1, a string,
 * name, starting at 2, and two Bytes, character_class and character_level, at 17 and 18.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class PlayerCharacterEntry:Packet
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
					get { return 7; }
				} 
				
        /// <summary>
        /// The size 21 reaches past the last typed slot, which ends at 19, so offsets 19 and 20
        /// belong to no slot.
        /// </summary>
        public PlayerCharacterEntry ():
	  base( 21 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Byte"; 
					// The next slot is at 17, so the name occupies offsets 2 through 16, which is
					// 15 bytes.
					_data_prototype[2] = "System.String"; 
					_data_prototype[17] = "System.Byte"; 
					_data_prototype[18] = "System.Byte"; 
				} 
		
				public byte  index
				{
				    get { return (byte)decode(1); }
				    set { encode(1,value); }
				}
				public string   name
				{
				    get { return (string)decode(2); }
				    set { encode(2,value); }
				}
				public byte  character_class
				{
				    get { return (byte)decode(17); }
				    set { encode(17,value); }
				}
				public byte  character_level
				{
				    get { return (byte)decode(18); }
				    set { encode(18,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
