/*
 * Log entry for a sent packet, tagged "packet". The message is "> " followed by the packet's text
 * or a hex dump of its raw bytes.
 */
using System;
using System.Text;

using jalbenex.packet;


namespace jalbenex.log
{
	public class OutgoingPacketEvent: Event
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

		public OutgoingPacketEvent(Packet p)
		{
			_message = "> " + p.ToString();
		}

		public OutgoingPacketEvent(byte[] data)
		{
			StringBuilder msg = new StringBuilder("> ");
			foreach(byte b in data) {
				// Same format as the incoming dump: lowercase hex without padding,
				// space-separated, trailing space trimmed.
				msg.AppendFormat("{0:x} ", b);
			}
			_message = msg.ToString().TrimEnd();
		}
	}
}
