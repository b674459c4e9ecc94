/*
 * Announces a skill cast to the player characters viewing the caster, then applies it through the
 * caster's use_skill. The constructor already moves the caster's skill_time to now plus the skill
 * delay, so can_use_skill turns false from creation, not from execution.
 */
using System;
using System.Collections;
using jalbenex.game;
using jalbenex.skill;
using jalbenex.serverpacket;
using jalbenex.packet;
using jalbenex.character;

namespace jalbenex.action.concrete
{
	public class SkillUse : Action
	{
		protected Character _source;
		protected Character _destination;
		protected Skill _skill;

		public SkillUse (Skill skill, Character src, Character dst) {
			_skill = skill;
			_source = src;
			_destination = dst;
			_source.skill_time = _source.game_server.now.AddMilliseconds (_skill.skill_delay);
		}
		public override void execute() {
			// construct skill using packet
			SkillUsing su = _source.make_skill_using (_skill);
			// With no target, the caster is named as its own target.
			if (_destination == null)
				su.target_character_id = _source.id;
			else
				su.target_character_id = _destination.id;
			su.data16 = 0xffffffff;
			foreach (DictionaryEntry de in _source.viewing_characters) {
				if (de.Value is PlayerCharacter) {
					PlayerCharacter pc = (PlayerCharacter) de.Value;
					pc.player.client.connection.push_packet (su);
				}
			}
			_source.use_skill (_skill, _destination);
		}
	}
}
