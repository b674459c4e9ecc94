/*
 * Concrete skills that Skills registers under the ids their constructors set. Each constructor
 * also fixes the skill's class, whether it is passive, and its assignable level. Their initialize
 * calls base.initialize and then bind with a type name and an effect attribute name from the skill
 * XML. Active buff skills send a SkillState packet to the user's own connection, add a status flag
 * to the user's character and queue a StatusChange action. Attack skills build a CharacterAttack
 * against the target and widen its attack range by a per-level fraction before executing it.
 */
using System;
using System.Collections;
using System.Net.Sockets;

using jalbenex.character;
using jalbenex.connection;
using jalbenex.game;
using jalbenex.item;
using jalbenex.clientpacket;
using jalbenex.serverpacket;
using jalbenex.action.concrete;


namespace jalbenex.skill.concrete {
	/// <summary>
	/// The PRST skill 1.
	/// </summary>
	public sealed class SkillStoneSkin : Skill {

		/// <summary>
		/// Skills indexes this instance under id 45, the id the skill XML must use for its effect
		/// rows.
		/// </summary>
		public SkillStoneSkin() {
			_class = 4;
			_id = 45;
			_passive = false;
			_assignable_level = 20;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "defense");
		}

		public override bool use(Player p, Character dst) {
			SkillState ss = new SkillState();
			ss.character_id = p.client.character.id;
			ss.skill_id = (uint)_id;
			// Reports the stored level from p.skill, unboxed as int and narrowed to ushort, rather
			// than actual_skill_level as the attack skills use.
			ss.skill_level = (ushort)(int)p.skill[_id];
			
			// The packet goes only to the using player's connection.
			p.client.connection.push_packet(ss);
			p.client.character.add_status_flag(Character.CharacterFlag1.cf_stone_skin);
			// Queued after the flag is set, so the action sees the character with stone skin
			// already applied.
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			return true;
		}

	}

	/// <summary>
	/// The PRST skill 2.
	/// </summary>
	public sealed class SkillPowerBreak : Skill {

		public SkillPowerBreak() {
			_class = 4;
			_id = 46;
			_passive = false;
			_assignable_level = 20;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "attack");
		}

		public override bool use(Player p, Character dst) {
			Character src = p.client.character;
			CharacterAttack ca = new CharacterAttack(src, dst);
			// The fraction for the actual level must be a boxed double; a level missing from the
			// table unboxes null and throws NullReferenceException.
			double attack = (double)((Hashtable)_effects["attack"])[p.actual_skill_level(_id)];
			
			// Both bounds grow by the same fraction, truncated toward zero: with 0.5, a range of
			// 100-150 becomes 150-225, and a min of 7 at 0.3 gains 2, not 2.1.
			ca.attack_min += (int)(ca.attack_min * attack);
			ca.attack_max += (int)(ca.attack_max * attack);

			// Runs only after both bounds have been scaled.
			ca.execute();
			return true;
		}

	}

	/// <summary>
	/// The PRST skill 3.
	/// </summary>
	public sealed class SkillStun : Skill {

		public SkillStun() {
			_class = 4;
			_id = 47;
			_passive = false;
			_assignable_level = 20;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "attack");
		}

		public override bool use(Player p, Character dst) {
			Character src = p.client.character;
			CharacterAttack caSkill = new CharacterAttack(src, dst);
			// Uses the same per-level scaling as SkillPowerBreak, read from this skill's own
			// attack table.
			double attack = (double)((Hashtable)_effects["attack"])[p.actual_skill_level(_id)];
			
			caSkill.attack_min += (int)(caSkill.attack_min * attack);
			caSkill.attack_max += (int)(caSkill.attack_max * attack);

			caSkill.execute();
			return true;
		}

	}

	/// <summary>
	/// The PRST skill 4.
	/// </summary>
	public sealed class SkillQuickStep : Skill {

		public SkillQuickStep() {
			_class = 4;
			_id = 48;
			_passive = false;
			_assignable_level = 20;
		}

		public override void initialize() {
			base.initialize();
			// Speed is bound as an integer and dodge as a double.
			bind("System.Int32", "speed");
			bind("System.Double", "dodge");
		}

		public override bool use(Player p, Character dst) {
			SkillState ss = new SkillState();
			ss.character_id = p.client.character.id;
			ss.skill_id = (uint)_id;
			ss.skill_level = (ushort)(int)p.skill[_id];
			
			p.client.connection.push_packet(ss);
			p.client.character.add_status_flag(Character.CharacterFlag1.cf_quick_step);
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			return true;
		}

	}

	/// <summary>
	/// The PRST skill 5.
	/// </summary>
	public sealed class SkillSpiritTraining : Skill {

		public SkillSpiritTraining() {
			_class = 4;
			_id = 49;
			// Passive, and it has no use override, so the Skill base behaviour applies.
			_passive = true;
			_assignable_level = 10;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "attack");
			bind("System.Double", "accuracy");
		}

	}

	/// <summary>
	/// The PRST skill 6.
	/// </summary>
	public sealed class SkillLionHeart : Skill {

		public SkillLionHeart() {
			_class = 4;
			_id = 50;
			_passive = false;
			_assignable_level = 5;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "hp");
			bind("System.Double", "mp");
			bind("System.Int32", "speed");
		}

		/// <summary>
		/// Follows the same buff pattern as SkillStoneSkin, with the lion heart flag.
		/// </summary>
		public override bool use(Player p, Character dst) {
			SkillState ss = new SkillState();
			ss.character_id = p.client.character.id;
			ss.skill_id = (uint)_id;
			ss.skill_level = (ushort)(int)p.skill[_id];
			
			p.client.connection.push_packet(ss);
			p.client.character.add_status_flag(Character.CharacterFlag1.cf_lion_heart);
			p.client.game_server.action_manager.add(new StatusChange(p.client.character));
			return true;
		}

	}
	
	/// <summary>
	/// The BERS skill 1. Extra class
	/// </summary>
	public sealed class SkillShatterMonster : Skill {

		public SkillShatterMonster() {
			_class = -6;
			_id = 91;
			_passive = false;
			_assignable_level = 10;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "attack");
		}

		public override bool use(Player p, Character dst) {
			Character src = p.client.character;
			CharacterAttack caSkill = new CharacterAttack(src, dst);
			// Same scaling as SkillPowerBreak, read from the table for id 91.
			double attack = (double)((Hashtable)_effects["attack"])[p.actual_skill_level(_id)];
			
			caSkill.attack_min += (int)(caSkill.attack_min * attack);
			caSkill.attack_max += (int)(caSkill.attack_max * attack);

			caSkill.execute();
			return true;
		}

	}

	/// <summary>
	/// The BERS skill 2. Extra class
	/// </summary>
	public sealed class SkillBerserkerAttack : Skill {

		public SkillBerserkerAttack() {
			_class = -6;
			_id = 92;
			_passive = false;
			_assignable_level = 10;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "attack");
		}

		public override bool use(Player p, Character dst) {
			Character src = p.client.character;
			CharacterAttack caSkill = new CharacterAttack(src, dst);
			// Same scaling again, using the level table registered for id 92.
			double attack = (double)((Hashtable)_effects["attack"])[p.actual_skill_level(_id)];
			
			caSkill.attack_min += (int)(caSkill.attack_min * attack);
			caSkill.attack_max += (int)(caSkill.attack_max * attack);
			
			caSkill.execute();
			return true;
		}

	}

	/// <summary>
	/// The BERS skill 3. Extra class
	/// </summary>
	public sealed class SkillMountainClap : Skill {

		public SkillMountainClap() {
			_class = -6;
			_id = 93;
			_passive = false;
			_assignable_level = 10;
		}

		public override bool use(Player p, Character dst) {
			return true;
		}

	}

	/// <summary>
	/// The BERS skill 4. Extra class
	/// </summary>
	public sealed class SkillFeebleMonster : Skill {

		public SkillFeebleMonster() {
			_class = -6;
			_id = 94;
			_passive = false;
			_assignable_level = 10;
		}

		public override void initialize() {
			base.initialize();
			bind("System.Double", "attack");
		}

		public override bool use(Player p, Character dst) {
			return true;
		}

	}
}
