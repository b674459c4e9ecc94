/*
 * Binds each ItemShifter.ShifterType value to a public handler method of this class by reflection,
 * once, when the singleton is constructed. shift then looks up the handler for a type and invokes
 * it with the calculator and the shifter's integer parameter. Handlers act in one of four ways:
 * they add to the calculator's accumulators or attribute offsets, write straight into the
 * character, call a skill-level method on the player, or do nothing. The handler name comes from
 * the enum member's name, so renaming a member or a method breaks that binding.
 */
using System;
using System.Collections;
using System.Reflection;

using jalbenex.item;

namespace jalbenex.character {
	public sealed class StatusShifter {
		/// <summary>
		/// The single shared instance, built by the static field initializer; the constructor is
		/// private, so no other instance exists.
		/// </summary>
		public static StatusShifter instance {
			get { return _instance; }
		}
		private static StatusShifter _instance = new StatusShifter();
		private Type _item_shifter_type;
		private Type _item_shifter_type_enumeration;
		/// <summary>
		/// Maps each boxed ShifterType value to its MethodInfo, or to null when no public method
		/// has the derived name.
		/// </summary>
		private Hashtable _shifter_methods;
		private StatusShifter() {
			// An unqualified name passed to Type.GetType is found only in the executing assembly
			// or the core library; if it is not found, the result is null and GetNestedType on the
			// next line throws.
			_item_shifter_type = Type.GetType( "jalbenex.item.ItemShifter" );
			_item_shifter_type_enumeration = _item_shifter_type.GetNestedType( "ShifterType" );
			_shifter_methods = new Hashtable();
			
			string shname;
			MethodInfo method;
			foreach( ItemShifter.ShifterType st in Enum.GetValues( _item_shifter_type_enumeration ) ) {
				shname = Enum.GetName( _item_shifter_type_enumeration, st );
				// The first two characters of the member name are dropped and "shift" is prefixed,
				// so a member spelled xx_acc maps to shift_acc.
				shname = "shift" + shname.Remove( 0, 2 );
				// GetMethod(string) returns null when no public method has this name, and that
				// null is stored, so the missing handler only shows up when shift is called.
				method = GetType().GetMethod( shname );
				_shifter_methods[st] = method;
			}
		}
		/// <summary>
		/// The arguments are boxed into an array for MethodInfo.Invoke; a null entry makes the call
		/// throw NullReferenceException, and an exception thrown inside a handler comes back
		/// wrapped in TargetInvocationException.
		/// </summary>
		public void shift( PlayerStatusCalculator psc, ItemShifter.ShifterType s, int p ) {
			object[] param;
			param = new object[] { psc, p };
			((MethodInfo)_shifter_methods[s]).Invoke( this, param );
		}
		
		//shifters
		public void shift_acc( PlayerStatusCalculator psc, int p ) {
			// Flat handlers add to accumulators, so two equipped +5 accuracy shifters leave
			// _shift_accuracy at 10.
			psc._shift_accuracy += p;
		}
		
		public void shift_att( PlayerStatusCalculator psc, int p ) {
			psc._shift_attack += p;
		}
		/// <summary>
		/// Handlers with empty bodies still resolve and are invoked without error, so their types
		/// have no effect on stats.
		/// </summary>
		public void shift_mag( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_cri( PlayerStatusCalculator psc, int p ) {
			// Critical goes straight onto the character, not into an accumulator.
			psc._character.critical += p;
		}
		
		public void shift_ddg( PlayerStatusCalculator psc, int p ) {
			psc._shift_dodge += p;
		}
		
		public void shift_def( PlayerStatusCalculator psc, int p ) {
			psc._shift_defense += p;
		}
		
		public void shift_asp( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_msp( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_str( PlayerStatusCalculator psc, int p ) {
			// Attribute handlers move the offsets relative to 14: a +3 strength shifter on an
			// _sstr of 6 gives 9.
			psc._sstr += p;
		}
		
		public void shift_dex( PlayerStatusCalculator psc, int p ) {
			psc._sdex += p;
		}
		
		public void shift_sta( PlayerStatusCalculator psc, int p ) {
			psc._ssta += p;
		}
		
		public void shift_int( PlayerStatusCalculator psc, int p ) {
			psc._sint += p;
		}
		
		/// <summary>
		/// Adds p to all four attribute offsets, which equals applying the strength, dexterity,
		/// stamina and intelligence handlers with the same p.
		/// </summary>
		public void shift_ast( PlayerStatusCalculator psc, int p ) {
			psc._sstr += p;
			psc._sdex += p;
			psc._ssta += p;
			psc._sint += p;
		}
		
		public void shift_afm( PlayerStatusCalculator psc, int p ) {}
		
		/// <summary>
		/// Resistance and element-bonus handlers write directly to the character's fields.
		/// </summary>
		public void shift_vsf( PlayerStatusCalculator psc, int p ) {
			psc._character.vs_fire += p;
		}
		
		public void shift_vsw( PlayerStatusCalculator psc, int p ) {
			psc._character.vs_water += p;
		}
		
		public void shift_vsl( PlayerStatusCalculator psc, int p ) {
			psc._character.vs_lightning += p;
		}
		
		public void shift_vsp( PlayerStatusCalculator psc, int p ) {
			psc._character.vs_poison += p;
		}
		
		/// <summary>
		/// Raises all four resistances by p, the same as applying vsf, vsw, vsl and vsp once each.
		/// </summary>
		public void shift_vsa( PlayerStatusCalculator psc, int p ) {
			psc._character.vs_fire += p;
			psc._character.vs_water += p;
			psc._character.vs_lightning += p;
			psc._character.vs_poison += p;
		}
		
		public void shift_adf( PlayerStatusCalculator psc, int p ) {
			psc._character.add_fire += p;
		}
		
		public void shift_adw( PlayerStatusCalculator psc, int p ) {
			psc._character.add_water += p;
		}
		
		public void shift_adl( PlayerStatusCalculator psc, int p ) {
			psc._character.add_lightning += p;
		}
		
		public void shift_adp( PlayerStatusCalculator psc, int p ) {
			psc._character.add_poison += p;
		}
		
		public void shift_mhp( PlayerStatusCalculator psc, int p ) {
			// Flat hp and mp bonuses go into accumulators kept apart from the percentage ones
			// below.
			psc._shift_hp += p;
		}
		
		public void shift_mmp( PlayerStatusCalculator psc, int p ) {
			psc._shift_mp += p;
		}
		
		public void shift_wgt_p( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_mhp_p( PlayerStatusCalculator psc, int p ) {
			// Percentage accumulators hold the raw integer sum of parameters; nothing here
			// converts them into a fraction.
			psc._shift_hp_p += p;
		}
		
		public void shift_mmp_p( PlayerStatusCalculator psc, int p ) {
			psc._shift_mp_p += p;
		}
		
		public void shift_wgt( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_wgd( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_dur( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_hpr( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_mpr( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_def_r( PlayerStatusCalculator psc, int p ) {
			// These _r handlers add directly to the character's defense, accuracy and dodge
			// instead of to the calculator's accumulators.
			psc._character.defense += p;
		}
		
		public void shift_acc_r( PlayerStatusCalculator psc, int p ) {
			psc._character.accuracy += p;
		}
		
		public void shift_att_r( PlayerStatusCalculator psc, int p ) {}
		
		public void shift_ddg_r( PlayerStatusCalculator psc, int p ) {
			psc._character.dodge += p;
		}
		
		/// <summary>
		/// Every handler from pc1 through wc5 has an empty body, so these types resolve and run but
		/// change nothing.
		/// </summary>
		public void shift_pc1( PlayerStatusCalculator psc, int p ) {}
		public void shift_pc2( PlayerStatusCalculator psc, int p ) {}
		public void shift_pc3( PlayerStatusCalculator psc, int p ) {}
		public void shift_pc4( PlayerStatusCalculator psc, int p ) {}
		public void shift_pc5( PlayerStatusCalculator psc, int p ) {}
		public void shift_ps1( PlayerStatusCalculator psc, int p ) {}
		public void shift_ps2( PlayerStatusCalculator psc, int p ) {}
		public void shift_ps3( PlayerStatusCalculator psc, int p ) {}
		public void shift_ps4( PlayerStatusCalculator psc, int p ) {}
		public void shift_ps5( PlayerStatusCalculator psc, int p ) {}
		public void shift_vc1( PlayerStatusCalculator psc, int p ) {}
		public void shift_vc2( PlayerStatusCalculator psc, int p ) {}
		public void shift_vc3( PlayerStatusCalculator psc, int p ) {}
		public void shift_vc4( PlayerStatusCalculator psc, int p ) {}
		public void shift_vc5( PlayerStatusCalculator psc, int p ) {}
		public void shift_vs1( PlayerStatusCalculator psc, int p ) {}
		public void shift_vs2( PlayerStatusCalculator psc, int p ) {}
		public void shift_vs3( PlayerStatusCalculator psc, int p ) {}
		public void shift_vs4( PlayerStatusCalculator psc, int p ) {}
		public void shift_vs5( PlayerStatusCalculator psc, int p ) {}
		public void shift_mc1( PlayerStatusCalculator psc, int p ) {}
		public void shift_mc2( PlayerStatusCalculator psc, int p ) {}
		public void shift_mc3( PlayerStatusCalculator psc, int p ) {}
		public void shift_mc4( PlayerStatusCalculator psc, int p ) {}
		public void shift_mc5( PlayerStatusCalculator psc, int p ) {}
		public void shift_ms1( PlayerStatusCalculator psc, int p ) {}
		public void shift_ms2( PlayerStatusCalculator psc, int p ) {}
		public void shift_ms3( PlayerStatusCalculator psc, int p ) {}
		public void shift_ms4( PlayerStatusCalculator psc, int p ) {}
		public void shift_ms5( PlayerStatusCalculator psc, int p ) {}
		public void shift_wc1( PlayerStatusCalculator psc, int p ) {}
		public void shift_wc2( PlayerStatusCalculator psc, int p ) {}
		public void shift_wc3( PlayerStatusCalculator psc, int p ) {}
		public void shift_wc4( PlayerStatusCalculator psc, int p ) {}
		public void shift_wc5( PlayerStatusCalculator psc, int p ) {}
		/// <summary>
		/// These handlers ignore p and pass the digit in their own name, so shift_bs3 always calls
		/// shift_basic_skill_level(3) whatever the item's parameter.
		/// </summary>
		public void shift_bs1( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_basic_skill_level(1);
		}
		public void shift_bs2( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_basic_skill_level(2);
		}
		public void shift_bs3( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_basic_skill_level(3);
		}
		public void shift_bs4( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_basic_skill_level(4);
		}
		public void shift_bs5( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_basic_skill_level(5);
		}
		/// <summary>
		/// Same pattern as above for class skills: the digit in the name is the argument.
		/// </summary>
		public void shift_cs1( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_class_skill_level(1);
		}
		public void shift_cs2( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_class_skill_level(2);
		}
		public void shift_cs3( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_class_skill_level(3);
		}
		public void shift_cs4( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_class_skill_level(4);
		}
		public void shift_cs5( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_class_skill_level(5);
		}
		/// <summary>
		/// Same pattern for all skills: shift_as1 through shift_as5 pass 1 through 5.
		/// </summary>
		public void shift_as1( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_all_skill_level(1);
		}
		public void shift_as2( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_all_skill_level(2);
		}
		public void shift_as3( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_all_skill_level(3);
		}
		public void shift_as4( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_all_skill_level(4);
		}
		public void shift_as5( PlayerStatusCalculator psc, int p ) {
			psc._player.shift_all_skill_level(5);
		}
		/// <summary>
		/// Empty bodies: these types are accepted and have no effect.
		/// </summary>
		public void shift_hgd( PlayerStatusCalculator psc, int p ) {}
		public void shift_hft( PlayerStatusCalculator psc, int p ) {}
		public void shift_vmt( PlayerStatusCalculator psc, int p ) {}
		public void shift_mmt( PlayerStatusCalculator psc, int p ) {}
		public void shift_emt( PlayerStatusCalculator psc, int p ) {}
		public void shift_ahp( PlayerStatusCalculator psc, int p ) {}
		public void shift_amp( PlayerStatusCalculator psc, int p ) {}
		public void shift_cdm( PlayerStatusCalculator psc, int p ) {}
		public void shift_adm( PlayerStatusCalculator psc, int p ) {}

		public void shift_acc_p( PlayerStatusCalculator psc, int p ) {
			// Percentage handlers for accuracy, attack, dodge and defense feed the _p
			// accumulators; the magic one does nothing.
			psc._shift_accuracy_p += p;
		}
		public void shift_att_p( PlayerStatusCalculator psc, int p ) {
			psc._shift_attack_p += p;
		}
		public void shift_mag_p( PlayerStatusCalculator psc, int p ) {}
		public void shift_ddg_p( PlayerStatusCalculator psc, int p ) {
			psc._shift_dodge_p += p;
		}
		public void shift_def_p( PlayerStatusCalculator psc, int p ) {
			psc._shift_defense_p += p;
		}
		public void shift_dmt( PlayerStatusCalculator psc, int p ) {}
	}
}
