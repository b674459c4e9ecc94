/*
 * Reads the game's XML file and hands out child elements of its game_data and game_server sections
 * through static properties. Both sections are parsed from the same file, each by its own load,
 * when the class is first used. A load failure is rethrown wrapped with a message and surfaces as
 * a type initialization error on first access.
 */
using System;
using System.Xml;

namespace jalbenex.game
{
    public class GameData
    {
        public static string FILENAME = "croemu.xml";

        private static XmlElement load_game_data()
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external resources the file refers
            // to.
            doc.XmlResolver = null;

            try
            {
                doc.Load(FILENAME);
            }
            catch (Exception f)
            {
                throw new Exception("Failed loading game data file", f);
            }

            return doc.DocumentElement["game_data"];
        }
        private static XmlElement load_game_server()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                doc.Load(FILENAME);
            }
            catch (Exception f)
            {
                throw new Exception("Failed loading game server information file", f);
            }

            return doc.DocumentElement["game_server"];
        }

        /// <summary>
        /// Static fields initialize in textual order, so _data loads before _server; each property
        /// looks up its child by name on every call and yields null if it is absent.
        /// </summary>
        private static XmlElement _data = load_game_data();
        public static XmlElement item_prototypes { get { return _data["item_prototypes"]; } }
        public static XmlElement maps { get { return _data["maps"]; } }
        public static XmlElement characters { get { return _data["characters"]; } }
        public static XmlElement skills { get { return _data["skills"]; } }

        private static XmlElement _server = load_game_server();
        public static XmlElement configs { get { return _server["configs"]; } }
    }
}
