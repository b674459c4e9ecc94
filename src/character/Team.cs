/*
 * A party of up to MAX_MEMBERS player characters in which index 0 of the member list is the
 * leader. add_member and remove_member keep the server's team manager, the action queue and every
 * member's roster view in step by sending TeamMember, health and TeamInfo packets to each member's
 * connection. The team is registered with the manager only when a second member joins, and
 * removing a member from a team of two or fewer dismisses the whole team.
 */
using System;
using System.Collections;

using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.connection;
using jalbenex.game;
using jalbenex.item;
using jalbenex.skill;
using jalbenex.packet;
using jalbenex.serverpacket;

namespace jalbenex.character
{
	public sealed class Team
	{
		/// <summary>
		/// The numeric values are not in declaration order (none 1, full 2, inviting 3), and
		/// make_team_status sends them in status2, so changing them changes what clients receive.
		/// </summary>
		public enum TeamStatus {
			ts_none = 1,
			ts_inviting = 3,
			ts_full = 2
		}
		public const int MAX_MEMBERS = 6;
		private ArrayList _members;
		private TeamStatus _team_status;
		private GameServer _game_server;
		
		public ArrayList members {
			get { return _members; }
		}
		
		public PlayerCharacter leader {
			// Index 0 is the leader; after dismiss clears the list, this throws
			// ArgumentOutOfRangeException.
			get { return (PlayerCharacter)_members[0]; }
		}
		
		public TeamStatus team_status {
			get { return _team_status; }
			set { _team_status = value; }
		}
		
		public Team(PlayerCharacter leader) {
			_game_server = leader.game_server;
			_members = new ArrayList();
			// With one member, add_member only sends the team-type notice to the leader's viewers;
			// it does not register the team or queue an action.
			add_member( leader );
			_team_status = TeamStatus.ts_inviting;
		}
		
		public void dispatch_members() {
			// One TeamMember object is reused: filled and dispatched per member, then as empty
			// slots.
			TeamMember tm = new TeamMember();
			int i = 0;
			foreach( PlayerCharacter pc in _members ) {
				tm.character_id = pc.id;
				tm.level = (ushort)pc.player.character_level;
				tm.team_index = i;
				dispatch( tm );
				dispatch( pc.make_character_health() );
				++i;
			}
			tm.level = 0;
			tm.character_id = -1;
			// Pads the roster to six slots with level 0 and id -1: with three members, indexes 3,
			// 4 and 5 are sent as empty.
			for( ; i < MAX_MEMBERS; ++i ) {
				tm.team_index = i;
				dispatch( tm );
			}
		}
		
		public void dispatch(Packet p) {
			foreach( PlayerCharacter pc in _members ) {
				// Pushes the same packet object to every member's connection, in list order.
				pc.player.client.connection.push_packet( p );
			}
		}
		
		public void add_member(PlayerCharacter pc) {
			_members.Add(pc);
			_game_server.team_manager.add_character( this, pc );
			// Branches on the new size: 2 registers the team and sets inviting, 6 marks it full,
			// and both queue a TeamStatusChange before the roster is resent.
			switch(_members.Count) {
			case 1:
				pc.dispatch_player_viewers( make_team_type() );
				break;
			case 2:
				_game_server.team_manager.add_team( this );
				_team_status = Team.TeamStatus.ts_inviting;
				_game_server.action_manager.add( new TeamStatusChange( this ) );
				dispatch_members();
				break;
			case 6:
				_team_status = Team.TeamStatus.ts_full;
				_game_server.action_manager.add( new TeamStatusChange( this ) );
				dispatch_members();
				break;
			default:
				dispatch_members();
				break;
			}
		}
		
		public void remove_member(PlayerCharacter pc) {
			// At two or fewer members the team cannot drop to one, so it is dismissed instead.
			if( _members.Count <= 2 ) {
				dismiss();
				return;
			}
			TeamInfo info;
			// A departing leader's viewers get a status2 of 0; after Remove, the member next in
			// the list moves to index 0 and becomes leader.
			if( pc == leader ) {
				info = make_team_status();
				info.status2 = 0;
				pc.dispatch_player_viewers( info );
			}
			// The TeamStatusChange is queued while pc is still in the list.
			_game_server.action_manager.add( new TeamStatusChange( this ) );
			_members.Remove( pc );
			_game_server.team_manager.remove_character( pc );
			pc.dispatch_player_viewers( make_team_type() );
			info = new TeamInfo();
			info.operation = (byte)TeamInfo.Operation.o_left;
			info.character_id = pc.id;
			dispatch( info );
			dispatch_members();
			//make dummy team members data
			TeamMember tm = new TeamMember();
			tm.level = 0;
			tm.character_id = -1;
			// The leaver is no longer in _members, so dispatch would miss them; six empty slots
			// are pushed to their own connection to clear their roster.
			ClientConnection cc = pc.player.client.connection;
			for( int i = 0; i < MAX_MEMBERS; ++i ) {
				tm.team_index = i;
				cc.push_packet( tm );
			}
		}
		
		public TeamInfo make_team_type() {
			TeamInfo ti = new TeamInfo();
			ti.operation = (byte)TeamInfo.Operation.o_team_type;
			ti.character_id = leader.id;
			ti.status2 = 1;
			return ti;
		}
		
		public TeamInfo make_team_status() {
			TeamInfo ti = new TeamInfo();
			ti.operation = (byte)TeamInfo.Operation.o_team_status;
			// Guarded so the status can still be built for an empty team, leaving character_id
			// unset.
			if( _members.Count > 0 )
				ti.character_id = leader.id;
			ti.status2 = (int)_team_status;
			return ti;
		}
		
		public void dismiss() {
			// The team is unregistered first; the dismiss and status packets go out only if
			// members remain, then each member is released and unregistered before the list is
			// cleared.
			_game_server.team_manager.remove_team( this );
			if( _members.Count > 0 ) {
				TeamInfo info;
				info = new TeamInfo();
				info.operation = (byte)TeamInfo.Operation.o_dismiss;
				dispatch( info );
				info = make_team_status();
				info.status2 = 0;
				leader.dispatch_player_viewers( info );
			}
			foreach( PlayerCharacter pc in _members ) {
				pc.free_team();
				_game_server.team_manager.remove_character( pc );
			}
			_members.Clear();
		}
	}
}
