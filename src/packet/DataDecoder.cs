/*
 * Turns bytes held in an ArrayList into values of a requested type by dispatching on the Type to a
 * registered decoder. Integers are read little-endian starting at offset. Strings run from offset
 * to the first zero byte or the end of the list, one char per byte. Each element must be a boxed
 * byte for the casts to succeed.
 */
using System;
using System.Collections;

namespace jalbenex.packet
{
	public sealed class DataDecoder
	{
		private Hashtable _types;

		public DataDecoder()
		{
			_types = new Hashtable();

			register("System.Byte", new ByteDecoder());
			register("System.Int16", new ShortDecoder());
			register("System.UInt16", new UnsignedShortDecoder());
			register("System.Int32", new IntDecoder());
			register("System.UInt32", new UnsignedIntDecoder());
			register("System.String", new StringDecoder());
		}

		private void register(string typename, DataDecodingInterface ddi)
		{
			_types[Type.GetType(typename)] = ddi;
		}

		public object decode(Type type, ArrayList data, int offset)
		{
			// A type with no registered decoder yields null from the table, and the call then
			// throws.
			return ((DataDecodingInterface)_types[type]).decode(data, offset);
		}
	}

	class ByteDecoder : DataDecodingInterface 
	{
		public object decode(ArrayList data, int offset) 
		{
			byte ret = (byte)data[offset];
			return ret;
		}
	}

	class IntDecoder : DataDecodingInterface 
	{
		public object decode(ArrayList data, int offset) 
		{
			int ret = 0;

			// Reads the highest byte first and shifts it up, so the bytes 0x01 0x00 0x00 0x00
			// decode to 1.
			for(int i = 3; i >= 0; i--) {

				ret <<= 8;
				ret |= (byte)data[offset + i];
			}

			return ret;
		}
	}

	class UnsignedIntDecoder : DataDecodingInterface 
	{
		public object decode(ArrayList data, int offset) 
		{
			uint ret = 0;

			for(int i = 3; i >= 0; i--) {

				ret <<= 8;
				ret |= (byte)data[offset + i];
			}

			return ret;
		}
	}

	class ShortDecoder : DataDecodingInterface 
	{
		public object decode(ArrayList data, int offset) 
		{
			// The low byte is at offset and the high byte at offset+1; for example, 0xFF 0xFF
			// gives -1 as a short and 65535 as a ushort.
			return (short)(((byte)data[offset+1] << 8) | (byte)data[offset]);
		}
	}

	class UnsignedShortDecoder : DataDecodingInterface 
	{
		public object decode(ArrayList data, int offset) 
		{
			return (ushort)(((byte)data[offset+1] << 8) | (byte)data[offset]);
		}
	}

	class StringDecoder : DataDecodingInterface 
	{
		public object decode(ArrayList data, int offset) 
		{
			int len = data.Count;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(len - offset);
			
			for(; offset < len; offset++) {

				byte c = (byte) data[offset];

				if(c == 0)
					break;

				sb.Append((char) c);
			}

			return sb.ToString();
		}
	}
}
