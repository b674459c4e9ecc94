/*
 * Shared state and behaviour for every character on the map: identity, stats, status bits, the set
 * of characters in view, and a two-step position. Movement is staged. Callers set new_position or
 * new_area; update_warps applies an area change; update_motions calls change_area when the pending
 * position lies in another area. report then sends field-of-view changes and the position packet,
 * which commits the move. Combat runs through plan_attack and prevent_attack on a CharacterAttack.
 * The make_ methods build packets that each subclass's dispatch_player_viewers delivers.
 */
using System;
using System.Collections;
using jalbenex.game;
using jalbenex.serverpacket;
using jalbenex.map;
using jalbenex.action.concrete;
using jalbenex.skill;
using jalbenex.packet;

namespace jalbenex.character {
	public abstract class Character {
		/// <summary>
		/// Each member is one bit of status word 0, so flags combine with OR; running plus stun is
		/// 1 + 256 = 257.
		/// </summary>
		public enum CharacterFlag1 : int {
			cf_none = 0,
			cf_running = 1,
			cf_ice_prison = 4,
			cf_shout = 16,
			cf_bind = 32,
			cf_mirror_defense = 64,
			cf_power_break = 128,
			cf_stun = 256,
			cf_holy_armor = 512,
			cf_magic_shield = 1024,
			cf_attack_up = 4096,
			cf_aidora = 8192,
			cf_slaid = 16384,
			cf_force_scroll = 32768,
			cf_defense_scroll = 65536,
			cf_stone_skin = 262144,
			cf_quick_step = 524288,
			cf_wail_of_valkyrie = 1048576,
			cf_lion_heart = 2097152,
			cf_encourage = 4194304,
			cf_haste = 16777216,
			cf_life_up = 33554432,
			cf_aura = 67108864,
			cf_freezing = 134217728,
			cf_poisonned = 268435456,
			cf_paralized = 536870912,
			cf_burning = 1073741824,
		}
		public enum CharacterFlag2 : int {
			cf_none = 0,
			cf_damage_absortion = 2,
			cf_greater_healing = 4,
			cf_damage_enchanter = 8
		}

		protected int _id;
		protected string _name;
		/// <summary>
		/// Deadline before which can_use_skill is false; SkillUse sets it to now plus the skill
		/// delay.
		/// </summary>
		protected DateTime _skill_time;
		/// <summary>
		/// Index 0 holds CharacterFlag1 bits and index 1 holds CharacterFlag2 bits;
		/// make_status_flag sends both words.
		/// </summary>
		protected uint[] _status_flag;
		protected Hashtable _skill_effect;
		protected GameServer _game_server;

		protected int _hp;
		protected int _mp;
		protected int _character_class;
		protected int _attack_min;
		protected int _attack_max;
		protected int _defense;
		protected int _accuracy;
		protected int _dodge;
		protected int _hp_max;
		protected int _mp_max;
		protected int _critical;
		protected int _add_fire;
		protected int _add_water;
		protected int _add_lightning;
		protected int _add_poison;
		protected int _vs_fire;
		protected int _vs_water;
		protected int _vs_lightning;
		protected int _vs_poison;
		protected bool _dead;
		/// <summary>
		/// True after construction and after update_warps enters a new area; a pass with no pending
		/// area sets it false.
		/// </summary>
		protected bool _first_entry;
		/// <summary>
		/// Values are the characters in view; broadcasts loop over them and send only to the
		/// PlayerCharacter ones.
		/// </summary>
		protected Hashtable _viewing_characters;
		protected MapEngine _map_engine;
		protected Position _position;
		protected MapArea _area;
		/// <summary>
		/// Pending move for this tick: update_warps copies it into position without clearing it,
		/// and report_movements commits it and sets it to null, so a warp is still broadcast.
		/// </summary>
		protected Position _new_position;
		/// <summary>
		/// Pending area: when it is set, update_warps runs leave_area (only if a current area
		/// exists) and then enter_area; nothing in this class clears it.
		/// </summary>
		protected MapArea _new_area;
		protected MapArea[] _fov;

		public int id {
			get { return _id; }
		}
		public string name {
			get { return _name; }
		}
		public DateTime skill_time {
			get { return _skill_time; }
			set { _skill_time = value; }
		}
		public uint[] status_flag {
			get { return _status_flag; }
		}
		public Hashtable skill_effect {
			get { return _skill_effect; }
		}
		public GameServer game_server {
			get { return _game_server; }
		}
		public int hp {
			get { return _hp; }
			set { _hp = value; }
		}
		public int mp {
			get { return _mp; }
			set { _mp = value; }
		}
		public int character_class {
			get { return _character_class; }
		}
		public int attack_min {
			get { return _attack_min; }
			set { _attack_min = value; }
		}
		public int attack_max {
			get { return _attack_max; }
			set { _attack_max = value; }
		}
		public int defense {
			get { return _defense; }
			set { _defense = value; }
		}
		public int accuracy {
			get { return _accuracy; }
			set { _accuracy = value; }
		}
		public int dodge {
			get { return _dodge; }
			set { _dodge = value; }
		}
		public int hp_max {
			get { return _hp_max; }
			set { _hp_max = value; }
		}
		public int mp_max {
			get { return _mp_max; }
			set { _mp_max = value; }
		}
		public int critical {
			get { return _critical; }
			set { _critical = value; }
		}
		public int add_fire {
			get { return _add_fire; }
			set { _add_fire = value; }
		}
		public int add_water {
			get { return _add_water; }
			set { _add_water = value; }
		}
		public int add_lightning {
			get { return _add_lightning; }
			set { _add_lightning = value; }
		}
		public int add_poison {
			get { return _add_poison; }
			set { _add_poison = value; }
		}
		public int vs_fire {
			get { return _vs_fire; }
			set { _vs_fire = value; }
		}
		public int vs_water {
			get { return _vs_water; }
			set { _vs_water = value; }
		}
		public int vs_lightning {
			get { return _vs_lightning; }
			set { _vs_lightning = value; }
		}
		public int vs_poison {
			get { return _vs_poison; }
			set { _vs_poison = value; }
		}
		public bool dead {
			get { return _dead; }
		}
		public bool first_entry {
			get { return _first_entry; }
		}
		public Hashtable viewing_characters {
			get { return _viewing_characters; }
		}
		public MapEngine map_engine {
			get { return _map_engine; }
		}
		public Position position {
			get { return _position; }
		}
		public MapArea area {
			get { return _area; }
		}
		public Position new_position {
			get { return _new_position; }
			set { _new_position = value; }
		}
		public MapArea new_area {
			get { return _new_area; }
			set { _new_area = value; }
		}
		public MapArea[] fov {
			get { return _fov; }
		}

		public Character (GameServer gs, int id, string name) {
			_id = id;
			_name = name;
			_game_server = gs;
			_viewing_characters = new Hashtable ();
			_dead = false;
			_first_entry = true;
			_status_flag = new uint[2];
			_skill_effect = new Hashtable ();
			// Because skill_time starts at now and can_use_skill needs a strictly later clock,
			// skills are refused until time moves on.
			_skill_time = game_server.now;
		}
		public abstract void change_area (MapArea ma);
		public abstract void leave_area ();
		public abstract void enter_area ();
		public abstract void appear (Character c);
		public abstract void disappear (Character c);
		public void update_warps () {
			if (_new_area == null) {
				_first_entry = false;
				return;
			}
			_first_entry = true;
			if (_area != null)
				leave_area ();
			enter_area ();
			if (_new_position != null)
				_position = _new_position;
		}
		/// <summary>
		/// Finds the area of the pending position and calls change_area only when it differs from
		/// the current area; the position itself stays pending.
		/// </summary>
		public virtual void update_motions () {
			if (_new_position != null) {
				MapArea ma = _map_engine[_new_position];
				if (ma != _area)
					change_area (ma);
			}
		}
		/// <summary>
		/// Makes visibility mutual: this character's appear is told about c, and c's appear is told
		/// about this one; disappearing mirrors it.
		/// </summary>
		protected void process_appearing_character (Character c) {
			appear (c);
			c.appear(this);
		}
		protected void process_disappearing_character (Character c) {
			disappear (c);
			c.disappear(this);
		}
		/// <summary>
		/// report_character_fov runs while new_position is still set, because report_movements
		/// clears it.
		/// </summary>
		public void report () {
			report_character_fov ();
			report_movements ();
		}
		/// <summary>
		/// With a pending position, every player viewer gets the same position packet; the position
		/// is then committed and cleared, so a second call in the same tick sends nothing.
		/// </summary>
		public virtual void report_movements () {
			if (_new_position != null) {
				CharacterPosition cp_packet = make_character_position (_new_position);
				// report to characters in fov
				foreach (System.Collections.DictionaryEntry de in _viewing_characters) {
					if (de.Value is PlayerCharacter) {
						PlayerCharacter pc = (PlayerCharacter) de.Value;
						pc.player.client.connection.push_packet (cp_packet);
					}
				}
				_position = _new_position;
				_new_position = null;
			}
		}
		public abstract void report_character_fov ();
		public virtual void send_profile (Client c) {
			c.connection.push_packet (make_character_profile ());
		}
		public virtual void refresh () {
		}
		// For regular flag manipulation
		public void add_status_flag (CharacterFlag1 f) {
			// OR sets one bit and leaves the rest: a word of 256 plus cf_running becomes 257. The
			// remove overloads clear a bit with AND NOT, and the has overloads test whether the
			// AND is non-zero.
			_status_flag[0] = _status_flag[0] | ( ( uint ) f );
		}
		public void add_status_flag (CharacterFlag2 f) {
			_status_flag[1] = _status_flag[1] | ( ( uint ) f );
		}
		public void remove_status_flag (CharacterFlag1 f) {
			_status_flag[0] = _status_flag[0] & ~((uint) f);
		}
		public void remove_status_flag (CharacterFlag2 f) {
			_status_flag[1] = _status_flag[1] & ~((uint) f);
		}
		public bool has_status_flag (CharacterFlag1 f) {
			return ((_status_flag[0] & ( ( uint ) f)) != 0);
		}
		public bool has_status_flag (CharacterFlag2 f) {
			return ((_status_flag[1] & ( ( uint ) f)) != 0);
		}
		public Health make_health () {
			Health health_packet = new Health ();
			health_packet.health = ( ushort ) _hp;
			return health_packet;
		}
		public Mana make_mana () {
			Mana mana_packet = new Mana ();
			mana_packet.mana = ( ushort ) _mp;
			return mana_packet;
		}
		public abstract CharacterProfile make_character_profile ();
		public serverpacket.CharacterEntry make_character_entry () {
			serverpacket.CharacterEntry character_entry_packet = new serverpacket.CharacterEntry ();
			character_entry_packet.character_id = ( short ) _id;
			character_entry_packet.character_name = _name;
			return character_entry_packet;
		}
		public CharacterExit make_character_exit () {
			CharacterExit character_exit_packet = new CharacterExit ();
			character_exit_packet.character_id = _id;
			return character_exit_packet;
		}
		public CharacterPosition make_character_position (Position p) {
			CharacterPosition cp_packet = new CharacterPosition ();
			cp_packet.x = ( short ) p._x;
			cp_packet.y = ( short ) p._y;
			cp_packet.z = ( short ) p._z;
			cp_packet.character_id = ( short ) _id;
			cp_packet.data1 = 1;
			return cp_packet;
		}
		public StatusFlag make_status_flag () {
			StatusFlag sf_packet = new StatusFlag ();
			sf_packet.character_id = ( short ) _id;
			sf_packet.flag1 = _status_flag[0];
			sf_packet.flag2 = _status_flag[1];
			return sf_packet;
		}
		public virtual SkillUsing make_skill_using (Skill s) {
			SkillUsing su_packet = new SkillUsing ();
			su_packet.skill_id = ( uint ) s.id;
			su_packet.source_character_id = _id;
			return su_packet;
		}
		public CharacterHealth make_character_health () {
			CharacterHealth ch_packet = new CharacterHealth ();
			ch_packet.character_id = _id;
			ch_packet.character_health = ( ushort ) _hp;
			return ch_packet;
		}
		public CharacterDeath make_character_death () {
			CharacterDeath cd_packet = new CharacterDeath ();
			cd_packet.character_id = _id;
			return cd_packet;
		}
		/// <summary>
		/// Runs on the attacker first: damage is rolled from the attack's min, max and accuracy and
		/// doubled on a critical, so a roll of 30 becomes 60.
		/// </summary>
		public void plan_attack (CharacterAttack ca) {
			int damage = GameRandom.instance.attack_point (ca.attack_min, ca.attack_max, ca.accuracy);
			ca.damage = damage;
			if (ca.critical)
				ca.damage *= 2;
		}
		/// <summary>
		/// Runs on the target second. For example, 60 against defense 25 leaves 35, and a dodge
		/// ratio of 0.5 gives 17 after truncation. Damage at or below defense becomes 0 and skips
		/// the dodge roll. HP falls by the result, and die runs when HP reaches 0 or less.
		/// </summary>
		public void prevent_attack (CharacterAttack ca) {
			int damage = ca.damage;
			damage -= ca.defense;
			if (damage < 0)
				damage = 0;
			else if (damage > 0) {
				double ratio = GameRandom.instance.dodge (ca.accuracy, ca.dodge);
				damage = ( int ) (damage * ratio);
			}
			ca.damage = damage;
			_hp -= damage;
			if (_hp <= 0)
				die ();
		}
		/// <summary>
		/// Only the first call sets HP to 0 and marks the character dead; later calls return at
		/// once.
		/// </summary>
		public virtual void die () {
			if (_dead)
				return;
			_hp = 0;
			_dead = true;
		}
		/// <summary>
		/// Sends the death packet to player viewers; the base die sends nothing.
		/// </summary>
		public void report_death () {
			dispatch_player_viewers (make_character_death ());
		}
		/// <summary>
		/// Wraps one packet in an array for the abstract overload that each subclass implements.
		/// </summary>
		public void dispatch_player_viewers (Packet p) {
			Packet[] packets = { p };
			dispatch_player_viewers (packets);
		}
		public abstract void dispatch_player_viewers (Packet[] packets);
		/// <summary>
		/// Clamps at hp_max before the broadcast: hp 90, max 100 and a heal of 25 give 100. heal_mp
		/// clamps the same way but reports nothing.
		/// </summary>
		public void heal_hp (int dhp) {
			_hp = _hp + dhp;
			if (_hp > _hp_max)
				_hp = _hp_max;
			report_hp_change ();
		}
		public void heal_mp (int dmp) {
			_mp = _mp + dmp;
			if (_mp > _mp_max)
				_mp = _mp_max;
		}
		public virtual void report_hp_change () {
			dispatch_player_viewers (make_health ());
		}
		/// <summary>
		/// The clock must be strictly later than skill_time, so a request at exactly that moment is
		/// refused.
		/// </summary>
		public bool can_use_skill () {
			return (_game_server.now > _skill_time);
		}
		public abstract void use_skill (Skill s, Character target);
		public abstract void receive_attack (Attacking a);
	}
}
