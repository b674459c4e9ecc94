/*
 * Turns a character's chat line into a packet sized to its length and routes it by its first
 * character: to viewers, to the team, or nowhere. make_chat_packet picks one of six packet types
 * in steps of 15 characters.
 */
using System;
using jalbenex.character;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.action.concrete {
	public class Chat : Action {
		protected string _text;
		protected Character _character;

		public Chat (Character c, string text) {
			_character = c;
			_text = text;
		}
		public override void execute() {
			Packet chat_packet = make_chat_packet (_character.id, _character.name, _text);
			// A null packet means 89 characters or more; that line, and an empty one, is dropped
			// with nothing sent back.
			if (chat_packet == null || _text.Length == 0)
				return;
			// The prefix character stays in the text that is sent; it only chooses the audience.
			switch (_text[0]) {
				case '%':
					( (PlayerCharacter) _character).auction = _text.Remove (0, 1);
					_character.dispatch_player_viewers (chat_packet);
					break;
				case '$':
					if (_character is PlayerCharacter) {
						PlayerCharacter pc = (PlayerCharacter) _character;
						// Team chat needs at least two members, so a player alone in a team sends
						// nothing.
						if (pc.team != null && pc.team.members.Count > 1)
							pc.team.dispatch (chat_packet);
					}
					break;
				case '"':
				case '@':
					_character.dispatch_player_viewers (chat_packet);
					break;
				// These two prefixes send no packet at all.
				case '!':
				case '#':
					break;
				default:
					_character.dispatch_player_viewers (chat_packet);
					break;
			}
		}
		public static Packet make_chat_packet (int id, string name, string text) {
			int len = text.Length;
			// The length picks the type: 13 characters gives Chat1, 20 gives Chat2, 88 gives
			// Chat6, and 89 falls through to null.
			if (len < 14) {
				Chat1 chat_packet = new Chat1 ();
				chat_packet.character_id = ( short ) id;
				chat_packet.character_name = name;
				chat_packet.text = text;
				return chat_packet;
			} else if (len < 29)  {
				Chat2 chat_packet = new Chat2 ();
				chat_packet.character_id = ( short ) id;
				chat_packet.character_name = name;
				chat_packet.text = text;
				return chat_packet;
			} else if (len < 44) {
				Chat3 chat_packet = new Chat3 ();
				chat_packet.character_id = ( short ) id;
				chat_packet.character_name = name;
				chat_packet.text = text;
				return chat_packet;
			} else if (len < 59) {
				Chat4 chat_packet = new Chat4 ();
				chat_packet.character_id = ( short ) id;
				chat_packet.character_name = name;
				chat_packet.text = text;
				return chat_packet;
			} else if (len < 74) {
				Chat5 chat_packet = new Chat5 ();
				chat_packet.character_id = ( short ) id;
				chat_packet.character_name = name;
				chat_packet.text = text;
				return chat_packet;
			} else if (len < 89) {
				Chat6 chat_packet = new Chat6 ();
				chat_packet.character_id = ( short ) id;
				chat_packet.character_name = name;
				chat_packet.text = text;
				return chat_packet;
			}
			return null; // too long chat
		}
	}
}
