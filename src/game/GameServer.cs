/*
 * Owns the listening socket and every manager, and drives the game one tick at a time. The
 * constructor builds the managers, each given this server; begin loads configuration, creates the
 * database and shared singletons, then opens the socket. Each run call pumps the sockets and then
 * walks network input, map items, interactions, clients and actions in a fixed order, ending by
 * removing dead clients; finish closes the socket. now holds one timestamp shared by everything
 * done in a tick.
 */
using System;
using System.Net;
using System.Reflection;
using System.Text;
using jalbenex.connection;
using jalbenex.log;
using jalbenex.packet;
using jalbenex.database;
using jalbenex.manager;
using jalbenex.item;
using jalbenex.map;
using jalbenex.skill;

namespace jalbenex.game
{
    public sealed class GameServer
    {
        /// <summary>
        /// Default tick delay; run hands it to TCPSocketController.interval multiplied by 1000 and
        /// resets to it after each pump.
        /// </summary>
        public const int PROCESS_DELAY = 150;

        private TCPServerSocket _socket;

        private Database _database;

        private AccountManager _account_manager;
        private ClientManager _client_manager;
        private PlayerManager _player_manager;
        private CharacterManager _character_manager;
        private MapManager _map_manager;
        private ActionManager _action_manager;
        private ItemManager _item_manager;
        private TeamManager _team_manager;
        private InteractionManager _interaction_manager;

        private string _server_news;

        public Database database { get { return _database; } }
        public AccountManager account_manager { get { return _account_manager; } }
        public ClientManager client_manager { get { return _client_manager; } }
        public PlayerManager player_manager { get { return _player_manager; } }
        public CharacterManager character_manager { get { return _character_manager; } }
        public MapManager map_manager { get { return _map_manager; } }
        public ActionManager action_manager { get { return _action_manager; } set { _action_manager = value; } }
        public ItemManager item_manager { get { return _item_manager; } }
        public TeamManager team_manager { get { return _team_manager; } set { _team_manager = value; } }
        public InteractionManager interaction_manager { get { return _interaction_manager; } }

        public string server_news { get { return _server_news; } set { _server_news = value; } }

        DateTime _now;
        public DateTime now { get { return _now; } }

        public GameServer()
        {
            _socket = new TCPServerSocket(new ServerConnectionHandler(this));

            _account_manager = new AccountManager(this);
            _client_manager = new ClientManager(this);
            _character_manager = new CharacterManager(this);
            _player_manager = new PlayerManager(this);
            _action_manager = new ActionManager(this);
            _item_manager = new ItemManager(this);
            _map_manager = new MapManager(this);
            _team_manager = new TeamManager(this);
            _interaction_manager = new InteractionManager(this);

            _server_news = "";

            _now = DateTime.Now;

            _process_delay = PROCESS_DELAY;
        }

        public void begin()
        {
            // initialize must come first: it fills defaults that load then overwrites with entries
            // from the XML file.
            Config.initialize();

            Config.load();

            _database = new Database(this);
            // These locals are never read; fetching each instance only makes the singleton exist
            // before the socket starts accepting clients.
            ServerPacketFactory f = ServerPacketFactory.instance;
            ClientPacketFactory f2 = ClientPacketFactory.instance;
            ItemPrototypes ip = ItemPrototypes.instance;
            Skills s = Skills.instance;

            // Convert.ToInt32 copes with the port being either the integer default or a string
            // read from XML.
            _socket.open(new IPEndPoint(IPAddress.Parse((string) (Config.current["server_address"])), Convert.ToInt32(Config.current["server_port"])));

            LogFile.instance.add(new InfoEvent("listening: " + Config.current["server_address"] + ":" + Config.current["server_port"]));
            LogFile.instance.add(new InfoEvent("server begin"));
        }

        public void finish()
        {
            _socket.close();

            LogFile.instance.add(new InfoEvent("server end"));
        }

        public void run()
        {
            // The delay for this pump is whatever process_delay was lowered to during the previous
            // tick; it is reset to the default right after.
            TCPSocketController.interval = _process_delay * 1000;

            TCPSocketController.process();
            _process_delay = PROCESS_DELAY;

            // One timestamp per tick, read by every pass below.
            _now = DateTime.Now;

            // Network input is handled first, so requests taken in this call are seen by the map,
            // interaction, client and action passes of the same call; dead clients are cleared
            // last.
            _client_manager.process_clients_network();

            #region Process map items
            _map_manager.process();
            #endregion

            #region Interactions
            _interaction_manager.process();
            #endregion

            #region Process clients
            _client_manager.process_clients();
            #endregion

            #region Actions
            _action_manager.execute();
            #endregion

            _client_manager.clean_dead_clients();
        }

        #region Server news
        public string make_news(Client c)
        {
            StringBuilder sb = new StringBuilder();

            // The header shows the running assembly's version and the client's remote IP ahead of
            // the configured news text.
            Version v = Assembly.GetExecutingAssembly().GetName().Version;

            sb.Append("Cronous Emulation Server\r\n");
            sb.Append("Version: ");
            sb.Append(v.ToString());
            sb.Append("\r\n");
            sb.Append("Your IP: ");
            sb.Append(c.connection.remote_ip);
            sb.Append("\r\n");
            sb.Append("--\r\n");
            sb.Append(_server_news);

            return sb.ToString();
        }
        #endregion    

        int _process_delay;
        public int process_delay
        {
            get
            {
                return _process_delay;
            }

            set
            {
                // The setter only ever lowers the delay: from 150, setting 50 gives 50, and
                // setting 200 afterwards leaves 50 until run resets it.
                if (_process_delay > value)
                {
                    _process_delay = value;
                }
            }
        }
    }
}
