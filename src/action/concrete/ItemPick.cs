/*
 * Declares an item-pick action whose constructor stores nothing and whose execute does nothing.
 */
using System;
using jalbenex.map;
using jalbenex.character;

namespace jalbenex.action.concrete
{
	public class ItemPick : Action
	{
		public ItemPick (PlayerCharacter pc, int item_id) {
			
		}
		public override void execute () {
		}
	}
}
