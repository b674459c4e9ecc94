/*
 * Client packet with id 0x26 that carries a skill id.
 */
using System;
using System.Collections;

using jalbenex.packet;
using jalbenex.skill;

namespace jalbenex.clientpacket
{
	public class AssignSkill : Packet
	{
		private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
		
		public sealed override System.Collections.Hashtable data_prototype {
			get { return _data_prototype; }
		}
		
		public sealed override void accept(PacketVisitor v) {
			v.visit( this );
		}
		
		public sealed override int id {
			get { return 0x26; }
		}
		
		/// <summary>
		/// Five bytes: byte 0 holds the id and bytes 1 to 4 hold the little-endian uint32 declared
		/// in init.
		/// </summary>
		public AssignSkill() : base(5) {
		}
		
		public sealed override void init() {
			_data_prototype[1] = "System.UInt32";
		}
		
		public uint skill_id {
			get { return (uint)decode(1); }
			set { encode(1, value); }
		}
	}
}
