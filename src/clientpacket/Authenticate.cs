/*
 * Client packet with id 0x17 that carries a username and a password as zero-terminated strings.
 */
using System;
using System.Collections;

using jalbenex.packet;

namespace jalbenex.clientpacket
{
	public class Authenticate : Packet
	{
		private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
		
		public sealed override System.Collections.Hashtable data_prototype {
			get { return _data_prototype; }
		}
		
		public sealed override void accept(PacketVisitor v) {
			v.visit( this );
		}
		
		public sealed override int id {
			get { return 0x17; }
		}
		
		/// <summary>
		/// 31 bytes: a username of up to 14 characters fits in offsets 1 to 15 with its terminator,
		/// and a password of up to 14 fits in 16 to 30.
		/// </summary>
		public Authenticate() : base(31) {
		}
		
		public sealed override void init() {
			_data_prototype[1] = "System.String";
			_data_prototype[16] = "System.String";
		}
		
		public string username {
			get { return (string)decode(1); }
			set { encode(1, value); }
		}
		
		public string password {
			get { return (string)decode(16); }
			set { encode(16, value); }
		}
	}
}
