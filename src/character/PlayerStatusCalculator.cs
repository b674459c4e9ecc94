/*
 * Collects what a player's stat recalculation needs: attribute offsets from a baseline of 14, the
 * body equipment and its weapon slot, and every equipped item's shifters sorted into three lists.
 * Each calculate_ method sends one list through StatusShifter.instance, which adds to this
 * object's _shift_ fields and attribute offsets or writes straight to the character.
 * calculate_equipments also adds armour defense and dodge, and calculate_skills lets each learned
 * skill load itself against this calculator.
 */
using System.Collections;

using jalbenex.item;
using jalbenex.game;
using jalbenex.skill;

namespace jalbenex.character
{
	public sealed class PlayerStatusCalculator
	{
		/// <summary>
		/// Attribute offsets relative to 14: a status_str of 20 gives _sstr 6, and a status_str of
		/// 10 gives -4.
		/// </summary>
		public int _sstr;
		public int _ssta;
		public int _sdex;
		public int _sint;
		/// <summary>
		/// Flat (_shift_) and percentage (_p) accumulators start at zero and are raised only by
		/// StatusShifter handlers.
		/// </summary>
		public int _shift_attack;
		public int _shift_dodge;
		public int _shift_accuracy;
		public int _shift_defense;
		public int _shift_hp;
		public int _shift_mp;
		public int _shift_attack_p;
		public int _shift_dodge_p;
		public int _shift_accuracy_p;
		public int _shift_defense_p;
		public int _shift_hp_p;
		public int _shift_mp_p;
		public PlayerCharacter _character;
		public Player _player;
		public WeaponInstance _weapon;
		public ItemContainer _equipment;
		/// <summary>
		/// Each type list has a parameter list kept at the same index, so every Add to one list is
		/// paired with an Add to the other.
		/// </summary>
		public ArrayList _shifter;
		public ArrayList _shifter_parameters;
		public ArrayList _status_shifter;
		public ArrayList _status_shifter_parameters;
		public ArrayList _revision_shifter;
		public ArrayList _revision_shifter_parameters;
		public PlayerStatusCalculator( PlayerCharacter pc ) {
			_character = pc;
			_player = pc.player;
			_sstr = _player.status_str - 14;
			_ssta = _player.status_sta - 14;
			_sdex = _player.status_dex - 14;
			_sint = _player.status_int - 14;
			
			_equipment = _player.item_containers[(int)Player.ContainerType.ct_body];
			// A null weapon slot gives a null _weapon; an item in that slot that is not a
			// WeaponInstance makes this cast throw InvalidCastException.
			_weapon = (WeaponInstance)_equipment[(int)ItemPrototype.EquipmentType.e_weapon];
			_shifter = new ArrayList();
			_shifter_parameters = new ArrayList();
			_status_shifter = new ArrayList();
			_status_shifter_parameters = new ArrayList();
			_revision_shifter = new ArrayList();
			_revision_shifter_parameters = new ArrayList();
			
			int iter;
			ItemShifter.ShifterType s;
			// Sorting is checked in order: a type that passes affects_status goes to the status
			// list even if is_revision would also accept it, and anything else goes to the general
			// list.
			foreach( ItemInstance ii in _equipment.items ) {
				if( ii != null ) {
					// shifter and shifter_parameter are read at the same index, so each item must
					// carry equal-length arrays.
					for( iter = 0; iter < ii.shifter.Length; iter++ ) {
						s = (ItemShifter.ShifterType)ii.shifter[iter];
						if( ItemShifter.affects_status(s) ) {
							_status_shifter.Add( s );
							_status_shifter_parameters.Add( ii.shifter_parameter[iter] );
						}
						else if( ItemShifter.is_revision(s) ) {
							_revision_shifter.Add( s );
							_revision_shifter_parameters.Add( ii.shifter_parameter[iter] );
						}
						else {
							_shifter.Add( s );
							_shifter_parameters.Add( ii.shifter_parameter[iter] );
						}
					}
				}
			}
		}
		
		public void calculate_actual_status() {
			int iter;
			for( iter = 0; iter < _status_shifter.Count; iter++ ) {
				StatusShifter.instance.shift( this, 
				                              (ItemShifter.ShifterType)_status_shifter[iter],
				                              (int)_status_shifter_parameters[iter]);
			}
		}
		
		public void calculate_equipments() {
			int iter;
			EquipmentInstance ei;
			// Starts at slot 2, so slots 0 and 1 add no defense or dodge here; the cast throws if
			// an occupied slot holds something that is not an EquipmentInstance.
			for( iter = 2; iter < _equipment.capacity; iter++ ) {
				ei = (EquipmentInstance)_equipment.items[iter];
				if( ei != null ) {
					_character.defense += ei.prototype._defense;
					_character.dodge += ei.prototype._dodge;
				}
			}
			// Revision shifters are applied after the armour totals have been added to the
			// character.
			for( iter = 0; iter < _revision_shifter.Count; iter++ ) {
				StatusShifter.instance.shift( this,
				                              (ItemShifter.ShifterType)_revision_shifter[iter],
				                              (int)_revision_shifter_parameters[iter]);
			}
		}
		
		public void calculate_shifters() {
			int iter;
			for( iter = 0; iter < _shifter.Count; iter++ ) {
				StatusShifter.instance.shift(this, 
				                             (ItemShifter.ShifterType)_shifter[iter],
				                             (int)_shifter_parameters[iter]);
			}
		}
		
		public void calculate_skills() {
			int skid;
			// Only the keys of _player.skill are used, as skill ids that index Skills.instance.
			foreach( DictionaryEntry de in _player.skill ) {
				skid = (int)de.Key;
				Skills.instance[skid].load( this, _player );
			}
		}
	}
}
