/*
 * Three monster behaviours that hand off to one another by replacing the NPC's activity.
 * SearchEnemy roams randomly until it can see a living viewer, then switches to FollowEnemy.
 * FollowEnemy steps toward that target every 400 ms until it is in attack range, then switches to
 * AttackEnemy, which queues attacks. Following ends with activity set to null when the target is
 * gone, dead or out of sight; attacking ends the same way when the target is gone, dead or out of
 * range.
 */
using System;
using System.Collections;
using jalbenex.serverpacket;
using jalbenex.map;
using jalbenex.action.concrete;
using jalbenex.game;
using jalbenex.character;

namespace jalbenex.character.activity {
	public class AttackEnemy : NPCActivity {
		protected int _target_id;
		public AttackEnemy (MonsterCharacter mc, int target_id) : base (mc) {
			_target_id = target_id;
		}
		public override void run () {
			// see if still viewing and valid
			PlayerCharacter pc = _character.game_server.character_manager[_target_id];
			if (pc == null || pc.dead) {
				_character.activity = null;
				return;
			}
			// attack
			MonsterCharacter mc = ( MonsterCharacter ) _character;
			if (!mc.can_attack (pc.position)) {
				mc.activity = null;
				return;
			}
			// The attack is queued on the action manager instead of running here, and the next
			// attack comes 1600 ms plus a random raw(1000) amount later.
			_character.game_server.action_manager.add (new CharacterAttack (_character, pc));
			_next_reaction = _character.map_engine.game_server.now.AddMilliseconds (1600 + GameRandom.instance.raw (1000));
		}
	}
	public class FollowEnemy : NPCActivity {
		protected int _target_id;
		public FollowEnemy (MonsterCharacter mc, int target_id) : base (mc) {
			_target_id = target_id;
		}
		public override void run () {
			// see if still viewing and valid
			PlayerCharacter pc = _character.game_server.character_manager[_target_id];
			if (pc == null || pc.dead) {
				_character.activity = null;
				return;
			}
			MonsterCharacter mc = ( MonsterCharacter ) _character;
			if (!mc.can_see (pc.position)) { // nevermind go away
				mc.activity = null;
				return;
			}
			if (mc.can_attack (pc.position)) {
				// No next_reaction is set here; the new activity starts with next_reaction at its
				// creation time, so it can run on the next check.
				mc.activity = new AttackEnemy ( ( MonsterCharacter ) _character, _target_id);
				return;
			}
			head_to (pc.position._x, pc.position._y, NonPlayerCharacter.NPC_MOVEMENT_SPEED);
			_next_reaction = _character.map_engine.game_server.now.AddMilliseconds (400);
		}
	}
	public class SearchEnemy : NPCActivity {
		public SearchEnemy (MonsterCharacter mc) : base (mc) {
		}
		public override void run () {
			// Once a target is found, the activity has already been replaced, so no move or delay
			// is set.
			if (check_enemies ())
				return;
			move ();
			_next_reaction = _character.map_engine.game_server.now.AddMilliseconds (600 + GameRandom.instance.raw (2000));
		}
		protected bool check_enemies () {
			PlayerCharacter target = null;
			// we can use fov, but for the moment let's do simple with visible range
			foreach (DictionaryEntry de in _character.viewing_characters) {
				// Each value is cast to PlayerCharacter, and the first visible living one in
				// hashtable order becomes the target.
				PlayerCharacter pc = (PlayerCharacter) de.Value;
				if (((MonsterCharacter) _character).can_see (pc.position) && !pc.dead) {
					target = pc;
					break;
				}
			}
			if (target != null) {
				_character.activity = new FollowEnemy ((MonsterCharacter) _character, target.id);
				return true;
			}
			return false;
		}
		protected void move () {
			move (2 * System.Math.PI * GameRandom.instance.raw (), NonPlayerCharacter.NPC_MOVEMENT_SPEED);
		}
	}
}
