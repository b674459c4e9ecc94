/*
 * Client packet with id 0x05 that carries a signed 16-bit character id.
 */
using System;
using System.Collections;

using jalbenex.packet;

namespace jalbenex.clientpacket
{
	public class Attack : Packet
	{
		private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
		
		public sealed override System.Collections.Hashtable data_prototype {
			get { return _data_prototype; }
		}

		public sealed override void accept(PacketVisitor v) {
			v.visit( this );
		}
		
		public sealed override int id {
			get { return 0x05; }
		}
		
		/// <summary>
		/// Three bytes: the id, then the int16 at offsets 1 and 2, low byte first.
		/// </summary>
		public Attack() : base(3) {
		}
		
		public sealed override void init() {
			_data_prototype[1] = "System.Int16";
		}
		
		public short character_id {
			get { return (short)decode(1); }
			set { encode(1, value); }
		}
	}
}
