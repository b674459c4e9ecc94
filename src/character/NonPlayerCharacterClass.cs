/*
 * Describes the combat stats of one non-player class and builds it from XML. The constructor sets
 * a default for every stat, and load overrides each one only when the node carries a matching
 * attribute. A node with just id and name therefore yields 145 hp, attack 3-3, attack range 10 and
 * field-of-view range 50. CharacterClasses calls load for each child of the characters data and
 * keeps the non-null results.
 */
using System.Xml;
using jalbenex.database;

namespace jalbenex.character
{
    public class NonPlayerCharacterClass : CharacterClass
    {
        protected int _hp;
        protected int _attack_min;
        protected int _attack_max;
        protected int _defense;
        protected int _accuracy;
        protected int _dodge;
        protected int _attack_range;
        protected int _fov_range;

        public int hp
        {
            get
            {
                return _hp;
            }
        }

        public int attack_min
        {
            get
            {
                return _attack_min;
            }
        }

        public int attack_max
        {
            get
            {
                return _attack_max;
            }
        }

        public int defense
        {
            get
            {
                return _defense;
            }
        }

        public int accuracy
        {
            get
            {
                return _accuracy;
            }
        }

        public int dodge
        {
            get
            {
                return _dodge;
            }
        }

        public int attack_range
        {
            get
            {
                return _attack_range;
            }
        }

        public int fov_range
        {
            get
            {
                return _fov_range;
            }
        }

        public NonPlayerCharacterClass()
        {
            _hp = 145;
            _attack_min = 3;
            _attack_max = 3;
            _defense = 2;
            _accuracy = 2;
            _dodge = 2;
            _attack_range = 10;
            _fov_range = 50;
        }

        public static NonPlayerCharacterClass load(XmlNode data)
        {
            // Nodes with any other name, including XML comment and whitespace nodes whose Name
            // starts with '#', return null and are skipped by the caller.
            if (data.Name == "character")
            {
                NonPlayerCharacterClass c = new NonPlayerCharacterClass();
                // id and name are required: if either attribute is missing, its indexer returns
                // null and reading Value throws a NullReferenceException.
                c._id = int.Parse(data.Attributes["id"].Value);
                c._name = data.Attributes["name"].Value;

                // Every numeric attribute goes through int.Parse, so a value such as hp="12.5"
                // throws a FormatException, which propagates out of the CharacterClasses
                // constructor.
                if (data.Attributes["hp"] != null)
                    c._hp = int.Parse(data.Attributes["hp"].Value);

                if (data.Attributes["attack_min"] != null)
                    c._attack_min = int.Parse(data.Attributes["attack_min"].Value);

                if (data.Attributes["attack_max"] != null)
                    c._attack_max = int.Parse(data.Attributes["attack_max"].Value);

                if (data.Attributes["defense"] != null)
                    c._defense = int.Parse(data.Attributes["defense"].Value);

                if (data.Attributes["accuracy"] != null)
                    c._accuracy = int.Parse(data.Attributes["accuracy"].Value);

                if (data.Attributes["dodge"] != null)
                    c._dodge = int.Parse(data.Attributes["dodge"].Value);

                if (data.Attributes["attack_range"] != null)
                    c._attack_range = int.Parse(data.Attributes["attack_range"].Value);

                if (data.Attributes["fov_range"] != null)
                    c._fov_range = int.Parse(data.Attributes["fov_range"].Value);

                return c;
            }
            else
                return null;
        }
    }
}
