/*
 * Builds the skill database once, when the Skills type is initialized. Its constructor creates one
 * instance of each listed concrete skill class by reflection and indexes them by the id each sets.
 * It then copies per-level effect values from the skill XML in GameData.skills into each skill's
 * effects table, and only after that calls initialize on every skill. Lookups go through the
 * integer indexer. Extrema holds a min/max pair written as "min-max", NullSkill is a skill
 * carrying only an id, and SkillEffect records a source, skill, level, expiry time and target
 * characters.
 */
using System;
using System.Collections;
using jalbenex.character;
using jalbenex.clientpacket;
using jalbenex.game;
using jalbenex.item;
using System.Reflection;
using jalbenex.serverpacket;
using System.Xml;

namespace jalbenex.skill {
	/// <summary>
	/// Extrema.
	/// </summary>
	public sealed class Extrema {

		private int _value_min;

		public int value_min {
			get { return _value_min; }
		}

		private int _value_max;

		public int value_max {
			get { return _value_max; }
		}

		/// <summary>
		/// Stores both bounds as given; nothing requires min to be below max.
		/// </summary>
		public Extrema(int min, int max) {
			_value_min = min;
			_value_max = max;
		}

		/// <summary>
		/// Writes the pair as "min-max", e.g. 3 and 7 give "3-7", the form Parse reads back.
		/// </summary>
		override public string ToString() {
			return _value_min.ToString() + "-" + _value_max.ToString();
		}

		/// <summary>
		/// Splits on '-' and parses the first two pieces, so "3-7" gives 3 and 7. A string with no
		/// '-' throws IndexOutOfRangeException, pieces after the second are ignored, and a leading
		/// '-' leaves an empty first piece that Int32.Parse rejects.
		/// </summary>
		static public Extrema Parse(string s, IFormatProvider fp) {
			char[] sep = {'-'};
			string[] sa = s.Split(sep);			
			return new Extrema(Int32.Parse(sa[0], fp), Int32.Parse(sa[1], fp));			
		}

	}

	/// <summary>
	/// A skill holding only an id; load leaves the player's status untouched.
	/// </summary>
	public class NullSkill : Skill {

		public NullSkill(int id) {
			_id = id;
		}

		/// <summary>
		/// Reports success without any effect on the player or target.
		/// </summary>
		public override bool use(Player p, Character dst) {
			return true;
		}

		public override void load(PlayerStatusCalculator psc, Player p) {}
	}

	/// <summary>
	/// Class that represents the skill database.
	/// </summary>
	public sealed class Skills {

		/// <summary>
		/// Created by the static initializer, so the first use of Skills runs the whole reflection
		/// and XML load below.
		/// </summary>
		static private Skills _instance = new Skills();

		static public Skills instance {
			get { return _instance; }
		}

		/// <summary>
		/// Maps each boxed int skill id to its Skill instance.
		/// </summary>
		private Hashtable _skills;

		private Hashtable skills {
			get { return _skills; }
		}

		/// <summary>
		/// Initializes database, creating the skill instances and loading their effects from the game data.
		/// </summary>
		private Skills() {
			_skills = new Hashtable();

			// An empty Type array makes GetConstructor pick the public parameterless constructor,
			// and the empty argument array is what Invoke then passes to it.
			Type[] types = {};
			object[] param = {};

			// Each name must resolve through Type.GetType without an assembly qualifier and name a
			// Skill subclass. An unresolved name gives a null Type and the constructor lookup
			// below throws.
			String[] skillmodulenames = {
											"jalbenex.skill.concrete.SkillAirPressure",												"jalbenex.skill.concrete.SkillAstralStorm",												"jalbenex.skill.concrete.SkillAura",												"jalbenex.skill.concrete.SkillBindTentacle",												"jalbenex.skill.concrete.SkillBrave",												"jalbenex.skill.concrete.SkillBurst",												"jalbenex.skill.concrete.SkillCallKratu",												"jalbenex.skill.concrete.SkillCriticalBlow",												"jalbenex.skill.concrete.SkillCrushingFall",												"jalbenex.skill.concrete.SkillDeadlyAssault",												"jalbenex.skill.concrete.SkillEncourage",												"jalbenex.skill.concrete.SkillEnergyStrike",												"jalbenex.skill.concrete.SkillExplosion",												"jalbenex.skill.concrete.SkillFeatherStep",												"jalbenex.skill.concrete.SkillHaste",												"jalbenex.skill.concrete.SkillHealthRecharge",												"jalbenex.skill.concrete.SkillHolyArmor",												"jalbenex.skill.concrete.SkillIcePrison",												"jalbenex.skill.concrete.SkillIncreaseAccuracy",												"jalbenex.skill.concrete.SkillIncreaseDodge",												"jalbenex.skill.concrete.SkillIncreaseWeight",												"jalbenex.skill.concrete.SkillLifeTap",												"jalbenex.skill.concrete.SkillLifeUp",												"jalbenex.skill.concrete.SkillLightningShock",												"jalbenex.skill.concrete.SkillLionHeart",												"jalbenex.skill.concrete.SkillMagicShield",												"jalbenex.skill.concrete.SkillManaCompress",												"jalbenex.skill.concrete.SkillManaCrush",												"jalbenex.skill.concrete.SkillManaRecharge",												"jalbenex.skill.concrete.SkillMinorHealing",												"jalbenex.skill.concrete.SkillMirrorDefense",												"jalbenex.skill.concrete.SkillOneHandMastery",												"jalbenex.skill.concrete.SkillPowerBreak",												"jalbenex.skill.concrete.SkillQuickStep",												"jalbenex.skill.concrete.SkillRangeMastery",												"jalbenex.skill.concrete.SkillSasta",												"jalbenex.skill.concrete.SkillShadow",												"jalbenex.skill.concrete.SkillShieldMastery",												"jalbenex.skill.concrete.SkillShockWave",												"jalbenex.skill.concrete.SkillShoutOfAngry",												"jalbenex.skill.concrete.SkillSpiritTraining",												"jalbenex.skill.concrete.SkillStaffMastery",												"jalbenex.skill.concrete.SkillStoneSkin",												"jalbenex.skill.concrete.SkillStun",												"jalbenex.skill.concrete.SkillSummonPururavas",												"jalbenex.skill.concrete.SkillTeleport",												"jalbenex.skill.concrete.SkillThornySpiral",												"jalbenex.skill.concrete.SkillTwoHandMastery",												"jalbenex.skill.concrete.SkillWailOfValkyrie",												"jalbenex.skill.concrete.SkillWindBlade",												"jalbenex.skill.concrete.SkillMindBooster",												"jalbenex.skill.concrete.SkillMortalCrush",												"jalbenex.skill.concrete.SkillSlashingWave",												"jalbenex.skill.concrete.SkillDamageAbsortion",												"jalbenex.skill.concrete.SkillGreaterHealing",												"jalbenex.skill.concrete.SkillDamageEnchanter",												"jalbenex.skill.concrete.SkillAssassination",												"jalbenex.skill.concrete.SkillCrushingHeaven",												"jalbenex.skill.concrete.SkillAbsoluteFire",												"jalbenex.skill.concrete.SkillGlacierPrison",												"jalbenex.skill.concrete.SkillThunderCrush",												"jalbenex.skill.concrete.SkillInsaneSasta",
																"jalbenex.skill.concrete.SkillShatterMonster",
																"jalbenex.skill.concrete.SkillBerserkerAttack",
																"jalbenex.skill.concrete.SkillMountainClap",
																"jalbenex.skill.concrete.SkillFeebleMonster"
											};

			string skillclassname;
			// for each skill module loading, create its instance and insert it on index.
			foreach (string modname in skillmodulenames) {
				skillclassname = modname;
				

				Type type = Type.GetType(skillclassname);
				ConstructorInfo constructor = type.GetConstructor(types);
				Skill c = (Skill)constructor.Invoke(param);
				// Keyed by the id the constructor set, e.g. SkillStoneSkin sets 45; a later class
				// with the same id replaces the earlier one.
				_skills[c.id] = c;
			}

			// loading xml data
			XmlNode n = GameData.skills;

			// Only "skill" elements are read; any other child is skipped.
			foreach (XmlNode node in n.ChildNodes) {
				if (node.Name == "skill") {
					// An id with no registered class gives a null skill here, which fails at its
					// first effect attribute other than level.
					int skill_id = Int32.Parse(node.Attributes["id"].Value);
					Skill skill = (Skill)_skills[skill_id];
					foreach (XmlNode effect_node in node.ChildNodes) {
						if (effect_node.Name == "effect") {
							int level = Int32.Parse(effect_node.Attributes["level"].Value);
							// Every attribute except level becomes effect name, then level, then
							// raw string: <effect level="3" attack="0.5"/> stores
							// effects["attack"][3] = "0.5".
							foreach (XmlAttribute attribute in effect_node.Attributes) {
								if (attribute.Name != "level") {
									string att_name = attribute.Name;
									// The per-name table is created on first sight, and later
									// levels add to it; a repeated level overwrites the earlier
									// value.
									if (!skill.effects.ContainsKey(attribute.Name)) {
										skill.effects[att_name] = new Hashtable();
									}
									((Hashtable)skill.effects[att_name])[level] = attribute.Value;
								}
							}
						}
					}
				}
			}
			// we can now initialize skill effect hashtables.
			foreach (DictionaryEntry skillmodule in _skills) {
				// Runs only after all XML has been read, so each skill's initialize sees every
				// level of every effect.
				Skill  cc = (Skill)skillmodule.Value;
				cc.initialize();
			}
		}

		public Skill this[int skill_id] {
			get {
				// Unknown ids return null, so callers must check before using the result.
				if (!_skills.ContainsKey(skill_id)) return null;
				return (Skill)_skills[skill_id];
			}
		}
	}

	public sealed class SkillEffect {

		private Character _source;

		private Skill _skill;

		private int _level;

		private DateTime _end_time;

		private Hashtable _destination;

		public Hashtable destination {
			get { return _destination; }
		}

		/// <summary>
		/// The expiry is the source's game server time plus time milliseconds, e.g. 5000 ends five
		/// seconds after now.
		/// </summary>
		public SkillEffect(Character source, Skill skill, int level, int time) {
			_source = source;
			_skill = skill;
			_level = level;
			_end_time = source.game_server.now.AddMilliseconds(time);
			_destination = new Hashtable();
		}

		/// <summary>
		/// Keyed by character id, so adding the same character twice keeps one entry.
		/// </summary>
		public void add_destination(Character c) {
			_destination[c.id] = c;
		}


		public void apply() {}


		public void defy() {}

	}

}
