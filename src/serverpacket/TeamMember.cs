/*
 * Describes an 11-byte packet with id 71: character_id and team_index as Int32 values at 1 and 5,
 * then level as a UInt16 at 9. Each is accessed through decode and encode with a cast to its own
 * type.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class TeamMember:Packet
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
					get { return 71; }
				} 
				
        /// <summary>
        /// 11 is where the UInt16 at 9 ends.
        /// </summary>
        public TeamMember ():
	  base( 11 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Int32"; 
					_data_prototype[5] = "System.Int32"; 
					_data_prototype[9] = "System.UInt16"; 
				} 
		
				public int   character_id
				{
				    get { return (int)decode(1); }
				    set { encode(1,value); }
				}
				public int   team_index
				{
				    get { return (int)decode(5); }
				    set { encode(5,value); }
				}
				public ushort   level
				{
				    get { return (ushort)decode(9); }
				    set { encode(9,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
