/*
 * Tests teams through TeamAction packets and the TeamInfo replies. The helper team sends an
 * operation with one value in character_id: a target id for an invite, 0 to accept or 1 to decline
 * a reply, and a status for a status change. As these tests observe, TeamInfo operation 11 goes to
 * the inviter, 12 to the invitee, 14 carries the reply to the inviter, 17 ends a team for its
 * members, 18 names a member who left, and 27 carries the team status. An operation a player may
 * not perform closes that player's connection.
 */
using System;
using System.Collections.Generic;
using jalbenex.action;
using jalbenex.clientpacket;
using jalbenex.packet;
using jalbenex.serverpacket;
using Xunit;

namespace jalbenex.Tests
{
	[Collection("server")]
	public class TeamTests
	{
		static void team(GameClient c, TeamAction.Operation operation, int value)
		{
			TeamAction t = new TeamAction();
			t.operation = (byte)operation;
			t.character_id = value;
			c.send(t);
		}

		static TeamInfo info(GameClient c, int operation, int timeout = 5000)
		{
			// Skips every TeamInfo of another operation, so a wait here also drops earlier
			// packets.
			return c.wait<TeamInfo>(t => t.operation == operation, timeout);
		}

		/// <summary>
		/// The leader invites the member and the member accepts.
		/// </summary>
		static void join(GameClient leader, GameClient member)
		{
			team(leader, TeamAction.Operation.o_invite, member.character_id);
			Assert.Equal(leader.character_id, info(member, 12).character_id);
			team(member, TeamAction.Operation.o_reply_to_invitation, 0);
			Assert.Equal(0, info(leader, 14).status1);
			// The member's own TeamMember entry shows the join is complete.
			Assert.NotNull(member.wait<TeamMember>(m => m.character_id == member.character_id));
		}

		[Fact]
		public void an_accepted_invitation_makes_a_team()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient c = GameClient.play())
			{
				team(a, TeamAction.Operation.o_invite, b.character_id);
				Assert.NotNull(info(a, 11));
				Assert.Equal(a.character_id, info(b, 12).character_id);
				team(b, TeamAction.Operation.o_reply_to_invitation, 0);
				Assert.Equal(0, info(a, 14).status1);
				foreach (GameClient m in new GameClient[] { a, b })
				{
					List<Packet> got = m.collect(1000);
					List<Packet> slots = got.FindAll(p => p is TeamMember);
					// Each member gets six team slots: the leader first, the new member second,
					// and unused slots with id -1.
					Assert.Equal(6, slots.Count);
					Assert.Equal(a.character_id, ((TeamMember)slots[0]).character_id);
					Assert.Equal(b.character_id, ((TeamMember)slots[1]).character_id);
					Assert.Equal(-1, ((TeamMember)slots[5]).character_id);
					Assert.Contains(got, p => p is TeamInfo && ((TeamInfo)p).operation == 27);
				}
				team(c, TeamAction.Operation.o_invite, b.character_id);
				// A player who is already in a team gets no invitation, and the inviter gets no
				// 11.
				Assert.Null(info(c, 11, 1000));
				team(c, TeamAction.Operation.o_invite, c.npc_id("Guide"));
				// Inviting an NPC ends the connection.
				Assert.True(c.closed());
			}
		}

		[Fact]
		public void a_declined_invitation_leaves_the_inviter_in_no_team()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				team(a, TeamAction.Operation.o_invite, b.character_id);
				info(b, 12);
				team(b, TeamAction.Operation.o_reply_to_invitation, 1);
				Assert.Equal(1, info(a, 14).status1);
				// After a declined invite a is in no team, so leaving closes it.
				team(a, TeamAction.Operation.o_leave, 0);
				Assert.True(a.closed());
			}
		}

		[Fact]
		public void only_the_leader_sets_the_team_status()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			{
				join(a, b);
				team(a, TeamAction.Operation.o_change_status, 2);
				Assert.NotNull(b.wait<TeamInfo>(t => t.operation == 27 && t.status2 == 2));
				team(a, TeamAction.Operation.o_change_status, 1);
				// After 2 and then 1 are sent, members see status2 3.
				Assert.NotNull(b.wait<TeamInfo>(t => t.operation == 27 && t.status2 == 3));
				// Only the leader may change the status, so b is closed.
				team(b, TeamAction.Operation.o_change_status, 1);
				Assert.True(b.closed());
			}
		}

		[Fact]
		public void a_member_who_leaves_a_team_of_three_is_in_no_team()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient c = GameClient.play())
			{
				join(a, b);
				join(a, c);
				// Drops c's join packets so the count below sees only slots sent after leaving.
				c.collect(500);
				team(c, TeamAction.Operation.o_leave, 0);
				Assert.Equal(c.character_id, info(a, 18).character_id);
				Assert.Equal(c.character_id, info(b, 18).character_id);
				Assert.Equal(6, c.collect(1000).FindAll(p => p is TeamMember && ((TeamMember)p).character_id == -1).Count);
				// The team chat prefix from c no longer reaches b, so the first chat b gets from c
				// is the marker.
				c.say("$after");
				c.say("marker");
				Assert.Equal("marker", b.wait<Chat1>(t => t.character_id == c.character_id).text);
				team(a, TeamAction.Operation.o_invite, c.character_id);
				Assert.Equal(a.character_id, info(c, 12).character_id);
				team(c, TeamAction.Operation.o_reply_to_invitation, 1);
				// With c declining, b's leave drops the team to a alone, and both get 17.
				team(b, TeamAction.Operation.o_leave, 0);
				Assert.NotNull(info(a, 17));
				Assert.NotNull(info(b, 17));
				// b is in no team now, so leaving again closes it.
				team(b, TeamAction.Operation.o_leave, 0);
				Assert.True(b.closed());
			}
		}

		[Fact]
		public void only_the_leader_dismisses_the_team()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient c = GameClient.play())
			{
				join(a, b);
				join(a, c);
				team(a, TeamAction.Operation.o_dismiss, 0);
				Assert.NotNull(info(a, 17));
				Assert.NotNull(info(b, 17));
				Assert.NotNull(info(c, 17));
				join(a, b);
				// Only the leader may dismiss, so b is closed.
				team(b, TeamAction.Operation.o_dismiss, 0);
				Assert.True(b.closed());
			}
		}

		[Fact]
		public void team_chat_reaches_the_members_only()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient d = GameClient.play())
			{
				join(a, b);
				// b's first chat from a is the "$" text. d's first chat from a is "all", so d
				// never got the team text.
				a.say("$team");
				a.say("all");
				Assert.Equal("$team", b.wait<Chat1>(t => t.character_id == a.character_id).text);
				Assert.Equal("all", d.wait<Chat1>(t => t.character_id == a.character_id).text);
			}
		}

		[Fact]
		public void a_member_loading_a_map_does_not_stop_the_server_when_another_moves()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient c = GameClient.play())
			{
				join(a, b);
				join(a, c);
				Warp w = new Warp();
				w.warp_id = 1;
				// b is left loading map 1 without sending MapLoaded while a moves and speaks. The
				// server keeps serving c.
				b.send(w);
				Assert.Equal(1, b.wait<LoadMap>().map_id);
				a.move(1150, 1050);
				Assert.NotNull(c.wait<CharacterPosition>(p => p.character_id == a.character_id && p.x == 1150));
				a.say("after");
				Assert.Equal("after", c.wait<Chat1>(t => t.character_id == a.character_id).text);
			}
		}

		[Fact]
		public void an_invitation_answered_after_the_inviters_team_broke_up_does_not_stop_the_server()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient c = GameClient.play())
			{
				join(a, b);
				team(a, TeamAction.Operation.o_invite, c.character_id);
				info(c, 12);
				// b's leave breaks up a's team before c answers, and the decline still reaches a
				// with status1 1.
				team(b, TeamAction.Operation.o_leave, 0);
				info(a, 17);
				team(c, TeamAction.Operation.o_reply_to_invitation, 1);
				Assert.Equal(1, info(a, 14).status1);
				join(a, b);
				team(a, TeamAction.Operation.o_invite, c.character_id);
				info(c, 12);
				team(a, TeamAction.Operation.o_dismiss, 0);
				info(a, 17);
				// An accept after the dismissal still reaches a, and c becomes a member at team
				// index 1.
				team(c, TeamAction.Operation.o_reply_to_invitation, 0);
				Assert.Equal(0, info(a, 14).status1);
				Assert.NotNull(c.wait<TeamMember>(m => m.character_id == c.character_id && m.team_index == 1));
			}
		}

		[Fact]
		public void an_unanswered_invitation_lapses_at_its_end_time()
		{
			using (GameClient a = GameClient.play())
			using (GameClient b = GameClient.play())
			using (GameClient c = GameClient.play())
			{
				team(a, TeamAction.Operation.o_invite, b.character_id);
				info(b, 12);
				team(a, TeamAction.Operation.o_invite, c.character_id);
				// While b's invitation is pending, a second invitation from a gets nowhere.
				Assert.Null(info(c, 12, 1000));
				// Once the interaction time has passed, a can invite again, and b's late accept
				// brings a no reply.
				System.Threading.Thread.Sleep(Interaction.MAX_INTERACTION_DURATION);
				team(a, TeamAction.Operation.o_invite, c.character_id);
				Assert.Equal(a.character_id, info(c, 12).character_id);
				team(b, TeamAction.Operation.o_reply_to_invitation, 0);
				Assert.Null(info(a, 14, 1000));
			}
		}
	}
}
