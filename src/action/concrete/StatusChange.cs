/*
 * Sends the character's two status-flag words, built by make_status_flag, to every player
 * character viewing it; viewers that are not players are skipped.
 */
using System;
using System.Collections;
using jalbenex.character;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.action.concrete
{
	public class StatusChange : Action
	{
		protected Character _character;

		public StatusChange (Character c) {
			_character = c;
		}
		public override void execute () {
			StatusFlag sf = _character.make_status_flag ();
			foreach (DictionaryEntry de in _character.viewing_characters) {
				if (de.Value is PlayerCharacter) {
					PlayerCharacter pc = (PlayerCharacter) de.Value;
					pc.player.client.connection.push_packet (sf);
				}
			}
		}
	}
}
