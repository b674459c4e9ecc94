/*
 * Describes an 11-byte packet with id 76: skill_id as a UInt32 at 1, skill_level as a UInt16 at 5
 * and character_id as an Int32 at 7. Each is accessed through decode and encode with a cast to its
 * own type.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class SkillState:Packet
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
					get { return 76; }
				} 
				
        /// <summary>
        /// 11 is where the Int32 at 7 ends.
        /// </summary>
        public SkillState ():
	  base( 11 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.UInt32"; 
					_data_prototype[5] = "System.UInt16"; 
					_data_prototype[7] = "System.Int32"; 
				} 
		
				public uint   skill_id
				{
				    get { return (uint)decode(1); }
				    set { encode(1,value); }
				}
				public ushort skill_level
				{
				    get { return (ushort)decode(5); }
				    set { encode(5,value); }
				}
				public int    character_id
				{
				    get { return (int)decode(7); }
				    set { encode(7,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
