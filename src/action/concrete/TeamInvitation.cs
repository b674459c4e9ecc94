/*
 * Runs a team invite between two players. query sends the inviter operation 11 and the invitee
 * operation 12 with the inviter's id; destination must be set before query. accept answers the
 * inviter with operation 14, status1 0 for yes and 1 for no. Both outcomes end in clear.
 */
using jalbenex.game;
using jalbenex.character;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.action.concrete {
	public class TeamInvitation : Interaction {
		public TeamInvitation (GameServer gs, PlayerCharacter owner) : base (gs, owner) {
		}
		public override void query() {
			TeamInfo ti = new TeamInfo ();
			ti.operation = 11;
			_owner.player.client.connection.push_packet (ti);
			ti = new TeamInfo ();
			ti.operation = 12;
			ti.character_id = _owner.id;
			_destination.player.client.connection.push_packet (ti);
		}
		public void accept(bool do_accept) {
			TeamInfo ti = new TeamInfo ();
			ti.operation = 14;
			if (do_accept) {
				ti.status1 = 0;
				_owner.player.client.connection.push_packet (ti);
				// An inviter whose team broke up meanwhile makes a new one first.
				if (_owner.team == null)
					_owner.make_team ();
				_destination.join_team (_owner.team);
			} else {
				ti.status1 = 1;
				_owner.player.client.connection.push_packet (ti);
				// On refusal, a team that holds only the inviter is freed.
				if (_owner.team != null && _owner.team.members.Count == 1)
					_owner.free_team ();
			}
			clear ();
		}
	}
}
