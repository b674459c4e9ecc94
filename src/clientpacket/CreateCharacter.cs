/*
 * Client packet with id 0x19 that carries a character name and a class byte.
 */
using System;
using System.Collections;

using jalbenex.packet;

namespace jalbenex.clientpacket
{
	public class CreateCharacter : Packet
	{
		private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
		
		public sealed override System.Collections.Hashtable data_prototype {
			get { return _data_prototype; }
		}

		public sealed override void accept(PacketVisitor v) {
			v.visit( this );
		}
		
		public sealed override int id {
			get { return 0x19; }
		}
		
		/// <summary>
		/// 17 bytes: a name of up to 14 characters fits in offsets 1 to 15 with its terminator, and
		/// the class byte sits at 16.
		/// </summary>
		public CreateCharacter() : base(17) {
		}
		
		public sealed override void init() {
			_data_prototype[1] = "System.String";
			_data_prototype[16] = "System.Byte";
		}
		
		public string character_name {
			get { return (string)decode(1); }
			set { encode(1, value); }
		}
		
		public byte character_class {
			get { return (byte)decode(16); }
			set { encode(16, value); }
		}
	}
}
