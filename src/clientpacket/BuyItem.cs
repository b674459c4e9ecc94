/*
 * Client packet with id 0x0c that carries an item prototype id and a count.
 */
using System.Collections;

using jalbenex.packet;

namespace jalbenex.clientpacket
{
	public class BuyItem : Packet
	{
		private static System.Collections.Hashtable _data_prototype = new System.Collections.Hashtable();
		
		public sealed override System.Collections.Hashtable data_prototype {
			get { return _data_prototype; }
		}

		public sealed override void accept(PacketVisitor v) {
			v.visit( this );
		}
		
		public sealed override int id {
			get { return 0x0c; }
		}
		
		/// <summary>
		/// Nine bytes: int32 at 1 to 4 and uint16 at 5 and 6; offsets 7 and 8 belong to no field
		/// and stay zero when built here.
		/// </summary>
		public BuyItem() : base(9) {
		}
		
		public sealed override void init() {
			_data_prototype[1] = "System.Int32";
			_data_prototype[5] = "System.UInt16";
		}
		
		public int item_prototype_id {
			get { return (int)decode(1); }
			set { encode(1, value); }
		}
		
		public ushort count {
			get { return (ushort)decode(5); }
			set { encode(5, value); }
		}
	}
}
