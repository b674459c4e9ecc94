/*
 * Sends a team's status packet to the player viewers of one character, either a given player or a
 * team's leader; nothing is sent if that character has no team.
 */
using System;
using jalbenex.character;
using jalbenex.packet;

namespace jalbenex.action.concrete
{
	public class TeamStatusChange : Action
	{
		public PlayerCharacter _character;
		public TeamStatusChange (PlayerCharacter pc) {
			_character = pc;
		}
		public TeamStatusChange (Team t) {
			_character = t.leader;
		}
		public override void execute () {
			if (_character.team == null)
				return;
			_character.dispatch_player_viewers (_character.team.make_team_status ());
		}
	}
}
