/*
 * Moves an item between the body container (ic) and the hand container (bag) and reports the
 * result. A place of -1 unequips into the first free bag slot. Any other place equips from the bag
 * into that slot and swaps out the worn item. Either way the owner gets a refreshed final status
 * and a result packet, with flag 1 when nothing moved. Viewing players get an outfit change only
 * when something did move.
 */
using System;
using System.Collections;
using jalbenex.game;
using jalbenex.item;
using jalbenex.packet;
using jalbenex.serverpacket;
using jalbenex.connection;
using jalbenex.character;

namespace jalbenex.action.concrete {
	public class EquipmentChange : Action {
		protected ItemInstance _item;
		protected Player _player;
		protected int _place;

		public EquipmentChange (Player p, ItemInstance i, int place) {
			_player = p;
			_item = i;
			_place = place;
		}
		public override void execute() {
			ItemContainer ic = _player.item_containers[(int)Player.ContainerType.ct_body];
			ItemContainer bag = _player.item_containers[(int)Player.ContainerType.ct_hand];
			PlayerCharacter pc = _player.client.character;
			ClientConnection conn = _player.client.connection;
			OutfitChange op = new OutfitChange ();
			op.character_id = ( short ) pc.id;
			bool changed = false;
			if (_place == -1) {
				// unequip
				ItemUnequiping iu = new ItemUnequiping ();
				// _place now holds the slot the item was found in, so the outfit packet reports
				// that slot; -1 means the item is not worn.
				_place = ic.index_of (_item);
				if (_place == -1)
					iu.flag = 1;
				else {
					// A full bag also gives flag 1 and leaves the item worn.
					int slot = bag.free_slot ();
					if (slot == -1)
						iu.flag = 1;
					else {
						ic[_place] = null;
						bag[slot] = _item;
						changed = true;
					}
				}
				// The status and result packets go out whether or not anything moved.
				pc.refresh ();
				conn.push_packet (pc.make_character_final_status (_player.client));
				conn.push_packet (iu);
				op.item_prototype = 0xffff;
			} else {
				// equip
				ItemEquiping ie = new ItemEquiping ();
				ie.equipment_type = ( byte ) _place;
				int ii = bag.index_of (_item);
				if (ii == -1) // shouldn't happen so report error
					ie.flag = 1;
				else {
					// Swap: if slot 5 held a sword and the new item sat at bag index 3, slot 5
					// gets the new item and the sword goes to index 3. If slot 5 was empty, index
					// 3 is left empty.
					ItemInstance pre_wn = ic[_place];
					ic[_place] = _item;
					bag[ii] = null;
					if (pre_wn != null) // switching
						bag[ii] = pre_wn;
					changed = true;
				}
				pc.refresh ();
				conn.push_packet (pc.make_character_final_status (_player.client));
				conn.push_packet (ie);
				pc.report_hp_change ();
				conn.push_packet (pc.make_mana ());
				// Viewers receive 0xffff for a slot emptied by unequipping, or this prototype id
				// for an equipped item.
				op.item_prototype = ( ushort ) _item.prototype._id;
			}
			op.equipment_type = ( byte ) _place;
			// Viewers only hear of an outfit that changed.
			if (!changed)
				return;
			foreach (DictionaryEntry de in _player.client.character.viewing_characters) {
				if (de.Value is PlayerCharacter) {
					PlayerCharacter opc = (PlayerCharacter) de.Value;
					opc.player.client.connection.push_packet (op);
				}
			}
		}
	}
}
