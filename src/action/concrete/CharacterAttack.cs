/*
 * Resolves one attack between two characters. The constructor copies the attacker's accuracy and
 * attack range and the target's dodge and defense, and prepares the Attacking packet. execute then
 * rolls the hit, sends the packet and reports debug text. The characters compute the damage
 * themselves: plan_attack on the source, then prevent_attack on the destination, which also
 * subtracts it from HP.
 */
using System;
using jalbenex.game;
using jalbenex.skill;
using jalbenex.serverpacket;
using jalbenex.item;
using jalbenex.packet;
using jalbenex.character;

namespace jalbenex.action.concrete
{
	public class CharacterAttack : Action
	{
		protected Character _source;
		protected Character _destination;
		protected int _damage;
		protected bool _critical;
		protected bool _missed;
		protected int _accuracy;
		protected int _attack_min;
		protected int _attack_max;
		protected int _dodge;
		protected int _defense;
		protected Attacking _attacking_packet;

		public Character source {
			get { return _source; }
		}
		public Character destination {
			get { return _destination; }
		}
		public int damage {
			get { return _damage; }
			set { _damage = value; }
		}
		public bool critical {
			get { return _critical; }
			set { _critical = value; }
		}
		public bool missed {
			get { return _missed; }
			set { _missed = value; }
		}
		public int accuracy {
			get { return _accuracy; }
			set { _accuracy = value; }
		}
		public int attack_min {
			get { return _attack_min; }
			set { _attack_min = value; }
		}
		public int attack_max {
			get { return _attack_max; }
			set { _attack_max = value; }
		}
		public int dodge {
			get { return _dodge; }
			set { _dodge = value; }
		}
		public int defense {
			get { return _defense; }
			set { _defense = value; }
		}
		public CharacterAttack (Character src, Character dst) {
			_source = src;
			_destination = dst;
			_damage = 0;
			_missed = false;
			_critical = false;
			_accuracy = _source.accuracy;
			_attack_min = _source.attack_min;
			_attack_max = _source.attack_max;
			_dodge = _destination.dodge;
			_defense = _destination.defense;
			
			_attacking_packet = new Attacking ();
			_attacking_packet.src_id = _source.id;
			_attacking_packet.dst_id = ( short ) _destination.id;
		}
		protected virtual void check_hit() {
			ushort flag = 0;
			// A miss settles everything else: damage stays 0, critical stays false and the flag
			// stays 0.
			_missed = GameRandom.instance.miss (_accuracy, _destination.dodge);
			if (!_missed) {
				if (!_missed)
					flag |= 0x01;
				_critical = GameRandom.instance.critical_hit (_source.critical);
				if (_critical)
					flag |= 0x02;
				// Order matters: plan_attack sets raw damage and doubles it on a critical, then
				// prevent_attack reduces it and takes it off the destination's HP, possibly
				// killing it.
				_source.plan_attack (this);
				_destination.prevent_attack (this);
			}
			// A critical hit gives flag 0x03, a plain hit 0x01 and a miss 0.
			_attacking_packet.flag = flag;
		}
		
		protected virtual void dispatch_packet () {
			// dispatch attacking packet
			if (_damage == 0 || _missed) {
				// A miss, or a hit fully absorbed by defense, only goes to the destination's
				// player viewers; a damaging hit goes to receive_attack, which each Character
				// subclass implements.
				_destination.dispatch_player_viewers ( _attacking_packet );
			} else {
				_destination.receive_attack (_attacking_packet);
			}
		}
		/// <summary>
		/// Each side that is a player in debug mode gets one line: a 40-point critical on character
		/// 7 shows the attacker "[a] 7: (c) dmg=40", and a miss shows "(m)" with no damage.
		/// </summary>
		public void dispatch_debug_info () {
			if (_source is PlayerCharacter) {
				Client cl = ( (PlayerCharacter) _source).player.client;
				if (cl.debug_mode) {
					string str = "[a] " + _destination.id + ":";
					if (_missed)
						str += " (m)";
					else {
						if (_critical) 
							str += " (c)";
						str += " dmg=" + _damage;
					}
					cl.tell (str);
				}
			}
			if (_destination is PlayerCharacter) {
				Client cl = ( (PlayerCharacter) _destination).player.client;
				if (cl.debug_mode) {
					string str = "[d] " + _source.id + ":";
					if (_missed)
						str += " (m)";
					else {
						if (_critical)
							str += " (c)";
						str += " dmg=" + _damage;
					}
					cl.tell (str);
				}
			}
		}
		/// <summary>
		/// Sealed, so subclasses can only change the virtual steps and never their order; damage
		/// must be final before dispatch_packet reads it.
		/// </summary>
		public sealed override void execute() {
			check_hit ();
			dispatch_packet ();
			dispatch_debug_info ();
		}
	}
}
