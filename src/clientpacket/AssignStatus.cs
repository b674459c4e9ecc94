/*
 * Client packet with id 0x11 that carries one status id byte.
 */
using System;
using System.Collections;

using jalbenex.packet;

namespace jalbenex.clientpacket
{
	public class AssignStatus : Packet
	{
		private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
		
		public sealed override System.Collections.Hashtable data_prototype {
			get { return _data_prototype; }
		}

		public sealed override void accept(PacketVisitor v) {
			v.visit( this );
		}
		
		public sealed override int id {
			get { return 0x11; }
		}
		
		/// <summary>
		/// Two bytes: the id at offset 0 and the status byte at offset 1.
		/// </summary>
		public AssignStatus() : base( 2 ) {
		}

		public sealed override void init() {
			_data_prototype[1] = "System.Byte";
		}
		
		public byte status_id {
			get { return (byte)decode(1); }
			set { encode(1, value); }
		}
	}
}
