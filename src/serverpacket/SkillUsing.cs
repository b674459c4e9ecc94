/*
 * Describes a 24-byte packet with id 58 holding eight typed slots, from a Byte at 1 to a Byte at
 * 23. Seven of them have properties; the Byte at 1 has none. The two character ids are decoded as
 * UInt32 and converted to int.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class SkillUsing:Packet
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
					get { return 58; }
				} 
				
        /// <summary>
        /// 24 is one past the Byte at 23.
        /// </summary>
        public SkillUsing ():
	  base( 24 )
        {
        }
		
				public sealed override void init()
				{
					// Offset 22 lies between the UInt16 at 20 and the Byte at 23 and is not part
					// of the layout.
					_data_prototype[1] = "System.Byte"; 
					_data_prototype[2] = "System.UInt32"; 
					_data_prototype[6] = "System.UInt16"; 
					_data_prototype[8] = "System.UInt32"; 
					_data_prototype[12] = "System.UInt32"; 
					_data_prototype[16] = "System.UInt32"; 
					_data_prototype[20] = "System.UInt16"; 
					_data_prototype[23] = "System.Byte"; 
				} 
		
				public uint   skill_id
				{
				    get { return (uint)decode(2); }
				    set { encode(2,value); }
				}
				public ushort skill_level
				{
				    get { return (ushort)decode(6); }
				    set { encode(6,value); }
				}
				/// <summary>
				/// Typed UInt32 in the layout but exposed as int, converted from what is decoded.
				/// </summary>
				public int    source_character_id
				{
				    get { return (int)(uint)decode(8); }
				    set { encode(8,value); }
				}
				/// <summary>
				/// Same conversion as source_character_id, so a decoded 4294967295 reads as -1.
				/// </summary>
				public int    target_character_id
				{
				    get { return (int)(uint)decode(12); }
				    set { encode(12,value); }
				}
				public uint   data16
				{
				    get { return (uint)decode(16); }
				    set { encode(16,value); }
				}
				public ushort data20
				{
				    get { return (ushort)decode(20); }
				    set { encode(20,value); }
				}
				public byte   data23
				{
				    get { return (byte)decode(23); }
				    set { encode(23,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
