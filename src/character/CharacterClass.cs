/*
 * Holds every character class, player and non-player, in one lookup keyed by class id.
 * CharacterClasses is a singleton filled once by its static initializer: the four built-in player
 * classes go in first, then each child of GameData.characters is passed to
 * NonPlayerCharacterClass.load. Because the table is built when CharacterClasses is first used,
 * GameData must already be loaded by then.
 */
using System.Collections;
using System.Xml;
using jalbenex.game;

namespace jalbenex.character
{
    public abstract class CharacterClass
    {
        protected int _id;
        protected string _name;

        public int id
        {
            get
            {
                return _id;
            }
        }        

        public string name
        {
            get
            {
                return _name;
            }
        }

        public CharacterClass()
        {
        }       
    }

    public sealed class CharacterClasses
    {
        private static CharacterClasses _instance = new CharacterClasses();
        private Hashtable _classes;

        public static CharacterClasses instance
        {
            get
            {
                return _instance;
            }
        }

        private CharacterClasses()
        {
            _classes = new Hashtable();

            PlayerCharacterClass pcc = PlayerCharacterClass.make_paladin_class();
            _classes[pcc.id] = pcc;

            pcc = PlayerCharacterClass.make_valkyrie_class();
            _classes[pcc.id] = pcc;

            pcc = PlayerCharacterClass.make_magician_class();
            _classes[pcc.id] = pcc;

            pcc = PlayerCharacterClass.make_warrior_class();
            _classes[pcc.id] = pcc;

            XmlElement xe = GameData.characters;

            // With no characters element, only the player classes exist; an XML class whose id
            // matches a player class replaces it, since the indexer assignment overwrites.
            if (xe != null)
            {
                foreach (XmlNode n in xe)
                {
                    NonPlayerCharacterClass npcc = NonPlayerCharacterClass.load(n);
                    if (npcc != null)
                    {
                        _classes[npcc.id] = npcc;
                    }
                }
            }
        }

        public CharacterClass this[int character_class]
        {
            get
            {
                // Unknown ids give null rather than throwing.
                if (!_classes.ContainsKey(character_class))
                    return null;

                return (CharacterClass) _classes[character_class];
            }
        }
    }
}
