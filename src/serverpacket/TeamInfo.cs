/*
 * Describes a 10-byte packet with id 70: a Byte, operation, at 1 and two Int32 slots at 2 and 6.
 * The nested Operation enum lists operation codes; because the property is a byte, callers cast
 * the enum when setting it.
 */
using System;
using jalbenex.packet;
using System.Collections;

namespace jalbenex.serverpacket
{
    public class TeamInfo:Packet
    {
        /// <summary>
        /// The values run from 11 to 27, all within a byte.
        /// </summary>
        public enum Operation: int
        {
            o_inviting                  = 11,
            o_incoming_invitation       = 12,
            o_invitation_result         = 14,
            o_dismiss                   = 17,
            o_left                      = 18,
            o_team_type                 = 25,
            o_team_status               = 27,
        };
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
					get { return 70; }
				} 
				
        public TeamInfo ():
	  base( 10 )
        {
        }
		
				public sealed override void init()
				{
					_data_prototype[1] = "System.Byte"; 
					_data_prototype[2] = "System.Int32"; 
					_data_prototype[6] = "System.Int32"; 
				} 
		
				public byte  operation
				{
				    get { return (byte)decode(1); }
				    set { encode(1,value); }
				}
				public int   character_id
				{
				    get { return (int)decode(2); }
				    set { encode(2,value); }
				}
				
				/// <summary>
				/// status1 and character_id both map to offset 2, so writing either one changes
				/// what the other reads.
				/// </summary>
				public int   status1
				{
				    get { return (int)decode(2); }
				    set { encode(2,value); }
				}
				
				public int   status2
				{
				    get { return (int)decode(6); }
				    set { encode(6,value); }
				}
				
				static Hashtable _data_prototype = new Hashtable();
				
    }
}
