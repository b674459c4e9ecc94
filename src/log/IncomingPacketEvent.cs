/*
 * Log entry for a received packet, tagged "packet". The message is "< " followed by the packet's
 * text or a hex dump of its raw bytes.
 */
using System;
using System.Text;

using jalbenex.packet;


namespace jalbenex.log
{
	public class IncomingPacketEvent: Event
	{
		protected string _message;

		public override string tag {
			get {
				return "packet";
			}
		}

		public override string message {
			get {
				return _message;
			}
		}

		public IncomingPacketEvent(Packet p)
		{
			_message = "< " + p.ToString();
		}

		public IncomingPacketEvent(byte[] data)
		{
			StringBuilder msg = new StringBuilder("< ");
			foreach(byte b in data) {
				// Bytes are written in lowercase hex with no zero padding. For example, {0x0A,
				// 0xFF} gives "< a ff" once TrimEnd removes the final space.
				msg.AppendFormat("{0:x} ", b);
			}
			_message = msg.ToString().TrimEnd();
		}
	}
}
