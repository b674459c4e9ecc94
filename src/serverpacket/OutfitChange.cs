/*
 * Describes a 9-byte packet with id 49 holding four Int16 slots at 1, 3, 5 and 7. character_id
 * returns the short as it is, while the other three convert it to a wider unsigned type or to a
 * byte.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class OutfitChange:Packet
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
					get { return 49; }
				} 
				
        public OutfitChange ():
	  base( 9 )
        {
        }
		
				/// <summary>
				/// Every slot is typed Int16 here; the unsigned and byte accessors convert what they
				/// decode.
				/// </summary>
				public sealed override void init()
				{
					_data_prototype[1] = "System.Int16"; 
					_data_prototype[3] = "System.Int16"; 
					_data_prototype[5] = "System.Int16"; 
					_data_prototype[7] = "System.Int16"; 
				} 
		
				public short character_id
				{
				    get { return (short)decode(1); }
				    set { encode(1,value); }
				}
				public ushort data3
				{
				    // The inner cast to short matches the Int16 slot type; the outer conversion
				    // wraps, so a decoded -1 reads as 65535.
				    get { return (ushort)(short)decode(3); }
				    set { encode(3,value); }
				}
				public ushort item_prototype
				{
				    get { return (ushort)(short)decode(5); }
				    set { encode(5,value); }
				}
				public byte  equipment_type
				{
				    // Only the low 8 bits survive, so a slot value of 300 reads as 44 and -1 reads
				    // as 255.
				    get { return (byte)(short)decode(7); }
				    set { encode(7,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
