/*
 * Keeps server settings in one static table: initialize fills defaults, and load then overwrites
 * or adds entries from the config elements in the XML file's configs section.
 */
using System.Collections;
using System.Xml;

namespace jalbenex.game
{
    using jalbenex;
    using jalbenex.log;

    public sealed class Config
    {
        #region prepare
        static Hashtable _c = new Hashtable();
        #endregion

        public static void initialize()
        {
            #region Defaults
            _c["server_address"] = "0.0.0.0";
            // Defaults for port and max_clients are integers while values from XML are strings, so
            // readers must convert, as GameServer does with the port.
            _c["server_port"] = 19779;

            _c["max_clients"] = 100;

            _c["debug_commands"] = "false";

            _c["sql_driver"] = "{MySQL ODBC 3.51 Driver}";
            _c["sql_hostname"] = "localhost";
            _c["sql_username"] = "root";
            _c["sql_password"] = "";
            _c["sql_database"] = "croemu";
            #endregion
        }

        public static void load()
        {
            #region Config
            XmlElement xe = GameData.configs;

            XmlNodeList xnl = xe.ChildNodes;

            foreach (XmlNode xn in xnl)
            {
                if (xn.Name == "config")
                {
                    // Child nodes not named config are skipped; a repeated name keeps its last
                    // value.
                    _c[xn.Attributes["name"].Value] = xn.Attributes["value"].Value;
                }
            }
            #endregion
        }

        public static Hashtable current { get { return _c; } }
    }
}
