/*
 * Base for fixed-size packets held as a growable list of bytes in which byte 0 is the packet id.
 * Each subclass describes its fields in a shared static table, filled by init, that maps an offset
 * to a type name; decode reads through that table, and the encode overloads write little-endian
 * values, padding the list with zeros as needed. Incoming bytes are appended until required_size
 * reaches zero, and data pads to size and stamps the id before copying.
 */
using System.Collections;


namespace jalbenex.packet
{
	public abstract class Packet
	{
		protected ArrayList _data;
		protected int _size;
		protected static DataDecoder _data_decoder = new DataDecoder();
		
		public object _decoded;
		
		public abstract void accept( PacketVisitor v );
		
		public virtual int size {
			get { return _size; }
			// Pads the buffer up to the new size but never shrinks it.
			set { resize_data( value ); _size = value; }
		}
		
		public virtual int actual_size {
			get { return _data.Count; }
		}
		
		public virtual void create() {
			// Called every time data is read, so the id byte is rewritten on each read.
			resize_data( size );
			_data[0] = (byte)id;
		}
		
		public byte[] data {
			get { 
				create();
				return (byte[])_data.ToArray( typeof( byte ) );
			}
		}
		
		public abstract int id {
			get;
		}
		
		public Packet( int size ) {
			_size = size;
			_data = new ArrayList( _size );
		}
		
		public virtual int required_size() {
			// Becomes negative if more bytes were appended than size allows.
			return size - actual_size;
		}
				
		public void add_incoming_data(byte[] data) {
			_data.AddRange( data );
		}
		
		public object decode(int offset) {
			// The type name comes from the subclass's static table; if init has not filled it, the
			// lookup is null and Type.GetType throws.
			return _data_decoder.decode( System.Type.GetType( (string)data_prototype[offset] ), _data, offset );
		}
		
		private void resize_data(int size) {
			while( actual_size < size )
				_data.Add( (byte)0 );
		}
		
		public void encode(int offset, byte b) {
			resize_data( offset + 1 );
			_data[offset] = b;
		}
		
		public void encode(int offset, short i) {
			// The cast to ushort keeps the bit pattern: -1 is written as 0xFF, 0xFF.
			encode( offset, (ushort)i );
		}
		
		public void encode(int offset, ushort u) {
			resize_data( offset + 2 );
			// Low byte first: 0x1234 becomes 0x34 at offset and 0x12 at offset+1.
			_data[offset] = (byte)(u & 0xff);
			_data[offset+1] = (byte)((u >> 8) & 0xff);
		}
		
		public void encode(int offset, int i) {
			encode( offset, (uint)i );
		}
		
		public void encode(int offset, uint u) {
			resize_data( offset + 4 );
			_data[offset] = (byte)(u & 0xff);
			_data[offset+1] = (byte)((u >> 8) & 0xff);
			_data[offset+2] = (byte)((u >> 16) & 0xff);
			_data[offset+3] = (byte)((u >> 24) & 0xff);
		}
		
		public void encode(int offset, string s) {
			// Each char is cut to its low byte and followed by a zero: "Hi" at offset 1 fills
			// bytes 1 and 2, with 0 at 3.
			resize_data( offset + s.Length + 1 );
			for(int i = 0; i < s.Length; i++) {
				_data[offset+i] = (byte)s[i];
			}
			_data[offset + s.Length] = (byte)0;
		}
		
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			//to sort out.. yeah
			SortedList l = new SortedList( data_prototype );
			sb.AppendFormat( "{2}[{0:x}]({1:d})", id, actual_size, 
			                GetType().Name );
			// Fields are listed in offset order, and control characters in strings are shown as
			// underscores.
			foreach( DictionaryEntry de in l ) {
				int q = (int)de.Key;
				object o = decode(q);
				sb.AppendFormat( ", {0:d}:", q );
				if( o is string ) {
					sb.Append( '\'' );
					string s = (string)o;
					for( int i = 0; i < s.Length; i++ ) {
						if( char.IsControl( s, i ) ) {
							sb.Append( '_' );
							continue;
						}
						sb.Append( s[i] );
					}
					sb.Append( '\'' );
				}        
				else
					sb.AppendFormat( "{0:x}", o );
			}
			return sb.ToString();
		}
		
		public abstract void init();
		
		public abstract System.Collections.Hashtable data_prototype {
			get;
		}
	}
}
