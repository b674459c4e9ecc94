/*
 * Contract for decoding one object from an ArrayList, starting at an offset.
 */
using System.Collections;

namespace jalbenex.packet {
	internal interface DataDecodingInterface {
		object decode(ArrayList data, int offset);
	}
	
}
