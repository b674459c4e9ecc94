/*
 * Keeps an NPC near its npc_entry point. Each run either heads back toward that point or steps in
 * a random direction, then waits 2100 ms plus a random raw(5000) amount.
 */
using System;
using jalbenex.map;
using jalbenex.game;
using jalbenex.character;

namespace jalbenex.character.activity
{
	public class Wander : NPCActivity
	{
		public const int WANDERING_RANGE = 20;
		public Wander (NonPlayerCharacter mc) : base (mc) {
		}
		public override void run() {
			if (!check_far ())
				move (2 * System.Math.PI * GameRandom.instance.raw (), NonPlayerCharacter.NPC_MOVEMENT_SPEED);
			_next_reaction = _character.map_engine.game_server.now.AddMilliseconds (2100 + GameRandom.instance.raw (5000));
		}
		protected bool check_far () {
			Position cp = _character.position;
			int tx = _character.npc_entry._x, ty = _character.npc_entry._y;
			// The test is per axis, so the area is a box, not a circle: 21 units off on x triggers
			// the return, while 20 on both axes does not.
			if (System.Math.Abs (tx - cp._x) > WANDERING_RANGE || System.Math.Abs (ty - cp._y) > WANDERING_RANGE) {
				head_to (tx, ty, NonPlayerCharacter.NPC_MOVEMENT_SPEED);
				return true;
			}
			return false;
		}
	}
}
