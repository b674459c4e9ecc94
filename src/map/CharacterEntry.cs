/*
 * Describes the NPCs placed on a map as read from map data and turns each description into a live
 * character through make. Both kinds take a new id from the engine's NonPlayerManager. Each is
 * placed at the entry's x and y with a fixed z of -2000 and is given the map area for that
 * position. Monsters also copy combat figures from their character class.
 */
using jalbenex.game;
using jalbenex.character;
using jalbenex.serverpacket;

namespace jalbenex.map
{
	/// <summary>
	/// Summary description for CharacterEntry.
	/// </summary>
	public abstract class CharacterEntry
	{
		public int _character_id;
		public string _name;
		public int _hp;

		public int _x;
		public int _y;

		/// <summary>
		/// Builds a character for the given engine; the caller registers it, as load_characters and
		/// process_respawn do.
		/// </summary>
		public abstract NonPlayerCharacter make(MapEngine me);
	}

	public class ActorEntry : CharacterEntry
	{
		public int _dialog;
		public override NonPlayerCharacter make(MapEngine me)
		{
			ActorCharacter character = 
				new ActorCharacter(me.game_server, me.characters.make(), this);

			Position p = new Position(_x, _y, -2000);

			character.new_position = p;
			character.new_area = me[p];
			return character;
		}

		/// <summary>
		/// Builds the packet that carries this actor's dialog id.
		/// </summary>
		public OpenDialog make_open_dialog()
		{
			OpenDialog od = new OpenDialog();
			od.dialog_id = (uint)_dialog;

			return od;
		}
	}

	public class MonsterEntry : CharacterEntry
	{
		public int _interval;
		public override NonPlayerCharacter make(MapEngine me)
		{
			MonsterCharacter character = 
				new MonsterCharacter(me.game_server, me.characters.make(), this);

			Position p = new Position(_x, _y, -2000);
			// The class table entry for this id must be a NonPlayerCharacterClass, or the cast
			// throws.
			NonPlayerCharacterClass npcc = 
				(NonPlayerCharacterClass)CharacterClasses.instance[_character_id];

			character.new_position = p;
			character.new_area = me[p];

			// copy information from character class.
			character.attack_min = npcc.attack_min;
			character.attack_max = npcc.attack_max;
			character.defense = npcc.defense;
			character.accuracy = npcc.accuracy;
			character.dodge = npcc.dodge;

			character.attack_range = npcc.attack_range;
			character.fov_range = npcc.fov_range;

			return character;
		}
	}
}
