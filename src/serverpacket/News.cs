/*
 * Describes a variable-length packet with id 1: a 10-byte header holding two UInt32 slots at 1 and
 * 5, then a string at 10. required_size and create both extend the fixed size by length, so length
 * has to be available before they give the full size.
 */
using System;
using System.Collections;
using jalbenex.packet;

namespace jalbenex.serverpacket
{
	public class News:Packet
	{
		static Hashtable _data_prototype = new Hashtable();
		
		public sealed override Hashtable data_prototype { get { return _data_prototype; } }
	
		public sealed override void accept(jalbenex.packet.PacketVisitor v)
		{
			v.visit(this);
		}
		
		public sealed override int id {get { return 1;}}
		
		public News():base(10)
		{
		}
		
        public sealed override void init()
        {
            _data_prototype[1] = "System.UInt32"; 
            _data_prototype[5] = "System.UInt32"; 
            _data_prototype[10] = "System.String"; 
        }	
		
        public sealed override int required_size()
        {
            // Until all 10 header bytes are present, length cannot be decoded, so only the missing
            // header bytes are requested: with 4 present, 6 more.
            if( actual_size < 10 )
                return 10 - actual_size;

            // Once the header is in, with length 25, size becomes 35; with 10 bytes present, 25
            // more are requested.
            size = 10 + (int)length;
            return size - actual_size;
        }

        public sealed override void create()
        {
            base.create();
          	// This is set after base.create, so 10 + length is the value left in size.
          	size = 10 + (int)length;
        }
		
		public uint player_character_id
		{
		    get
		    {
		        return (uint)decode( 1 );
		    }
		    set
		    {
		        encode( 1, value );
		    }
		}
		public uint length
		{
		    get
		    {
		        return (uint)decode( 5 );
		    }
		    set
		    {
		        encode( 5, value );
		    }
		}
		public string content
		{
		    get
		    {
		        return (string)decode( 10 );
		    }
		    set
		    {
		        encode( 10, value );
		    }
		}

	}
}
