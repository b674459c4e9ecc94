using System;
using System.Data.Odbc;

namespace jalbenex.database
{
	/// <summary>
	/// Database is the class that represents a connection to the database.
	/// </summary>
	public sealed class Database
	{
		/// <summary>
		/// The name of the account table.
		/// </summary>
		public const string ACCOUNT_TABLE = "croemu_account";
		
		/// <summary>
		/// The name of the character name table.
		/// </summary>
		public const string CHARACTER_NAME_TABLE = "croemu_character_name";
		
		/// <summary>
		/// The format string for a player table, without the table number.
		/// </summary>
		public const string PLAYER_TABLE = "croemu_player_";
		
		/// <summary>
		/// The format string for a character table, without the table number.
		/// </summary>
		public const string CHARACTER_TABLE = "croemu_character_";
		
		/// <summary>
		/// The number of characters on an account.
		/// </summary>
		public const int CHARACTERS_PER_ACCOUNT = 4;
		/// <summary>
		/// The number of accounts in one character table.
		/// <br/>This is equal to 5000 character slots.
		/// </summary>
		public const int ACCOUNTS_PER_CHARACTER_TABLE = 
			5000/CHARACTERS_PER_ACCOUNT;
		
		/// <summary>
		/// The format string for an item table, without the table number.
		/// </summary>
		public const string ITEM_TABLE = "croemu_item_";
		
		/// <summary>
		/// The number of accounts in one item table.
		/// </summary>
		public const int ACCOUNTS_PER_ITEM_TABLE = 12;
		/// <summary>
		/// The number of accounts in one player table.
		/// </summary>
		public const int ACCOUNTS_PER_PLAYER_TABLE = 4000;
		
		/// <summary>
		/// The GameServer that owns this database connection.
		/// </summary>
		private jalbenex.game.GameServer _game_server;
		
		/// <summary>
		/// One DatabaseAccess shared by every action prepared on this Database, so they all use one
		/// connection, command and adapter.
		/// </summary>
		private DatabaseAccess _access;
		
#		region Connection Strings
		
		/// <summary>
		/// The base connection string, excluding database
		/// <br/>The server alone - always exists
		/// </summary>
		/// <value>The server connection string.</value>
		public string server_connection_string
		{
			get
			{
				// Rebuilt from the config on every read, with values concatenated as they are.
				return "driver="+game.Config.current["sql_driver"]
					+";server="+ game.Config.current["sql_hostname"]
					+";uid="+game.Config.current["sql_username"]
					+";pwd="+game.Config.current["sql_password"];
			}
		}

		/// <summary>
		/// The database connection string.
		/// <br/>the database itself has to exist for this string to work
		/// </summary>
		/// <value>The database connection string.</value>
		public string connection_string
		{
			get
			{
				// Adds the database name, so the database must already exist when a connection
				// opens.
				return this.server_connection_string
				        + ";database=" + game.Config.current["sql_database"];
			}
		}
		
		#endregion
		
		#region static utility functions

		#region Character ID calculations
		
		/// <summary>
		/// The ID of the first character on an account.
		/// </summary>
		/// <param name="account_id">The numeric ID of an account.</param>
		public static int character_id_base(int account_id)
		{	return account_id * CHARACTERS_PER_ACCOUNT;
		}
		#endregion
		
		#region Table number calculations
				
		/// <summary>
		/// Table number of character tables that contain character for an account.
		/// </summary>
		/// <param name="account_id">numeric ID of an account</param>
		public static int character_table_of(int account_id)
		{	return account_id / ACCOUNTS_PER_CHARACTER_TABLE;
		}
		
		/// <summary>
		/// Table number of item tables that contain items for characters on an account.
		/// </summary>
		/// <param name="account_id">numeric ID of an account</param>
		public static int item_table_of(int account_id)
		{	return account_id / ACCOUNTS_PER_ITEM_TABLE;
		}
		
		/// <summary>
		/// Table number of player tables that contain a row for this account.
		/// </summary>
		/// <param name="account_id">numeric ID of an account</param>
		public static int player_table_of(int account_id)
		{	return account_id / ACCOUNTS_PER_PLAYER_TABLE;
		}
		#endregion
		
		#endregion
		
		#region instance methods
		
		#region constructors
		/// <summary>
		/// Create a database connection owned by a GameServer.
		/// </summary>
		public Database(jalbenex.game.GameServer gs)
		{
			_game_server = gs;
			_access = new DatabaseAccess(this);
		}
		#endregion
		
		#region public access to the database
		
		/// <summary>
		/// Destroys and recreates the database.<br/>
		/// <b>All existing data in the database is lost!</b>
		/// </summary>
		public void format_database()
		{
			// Uses its own connections, not _access. The first has no database because it drops
			// and recreates it; the second opens inside the new one.
			OdbcConnection c;
			OdbcCommand m;
			
			c = new OdbcConnection(this.server_connection_string);
			m = c.CreateCommand();
			c.Open();

			m.CommandText = "drop database if exists `"
			              + jalbenex.game.Config.current["sql_database"]+"`";
			m.ExecuteNonQuery();

			m.CommandText = "create database if not exists `"
			              + jalbenex.game.Config.current["sql_database"]+"`";
			m.ExecuteNonQuery();
			
			m.Dispose();

			c.Close();
			c.Dispose();

			c = new OdbcConnection(this.connection_string);
			m = c.CreateCommand();
			c.Open();
			
			// auto_increment supplies the account IDs that the table-number functions divide. Only
			// these two tables are made here; numbered tables are created per account.
			m.CommandText = "create table if not exists `"+ACCOUNT_TABLE+"` (`account_id` int auto_increment primary key, `username` varchar(20), `password` varchar(20), `email` varchar(255), `ip_address` varchar(16))";
			m.ExecuteNonQuery();
			
			m.CommandText = "create table if not exists `"+CHARACTER_NAME_TABLE+"` (`name` varchar(20))";
			m.ExecuteNonQuery();
			
			m.Dispose();
			
			c.Close();
			c.Dispose();
		}
		
		/// <summary>
		/// Prepare a DatabaseAction to access this database.
		/// </summary>
		/// <param name="da"></param>
		public void prepare_action(DatabaseAction da)
		{
			// Every execute calls this first, because _access is only set here. Nested actions
			// receive the same object.
			da.database_access = _access;
		}
		
		/// <summary>
		/// Create a player table iff it does not already exist.
		/// </summary>
		/// <param name="i">Numeric table ID</param>
		public void create_player_table(int i)
		{
			OdbcCommand m = _access.command;
			// "if not exists" makes repeated calls for the same number harmless.
			m.CommandText = "create table if not exists `" + PLAYER_TABLE + i+"` (`account_id` int primary key, `money_in_bank` int)";
			m.ExecuteNonQuery();
		}
		
		/// <summary>
		/// Create a character table iff it does not already exist.
		/// </summary>
		/// <param name="i">Numeric table ID</param>
		public void create_character_table(int i)
		{
			OdbcCommand m = _access.command;
			m.CommandText = "create table if not exists `" + CHARACTER_TABLE + i+"` (`character_id` int, `name` varchar(20), `character_class` int, `character_level` int, `money_in_hand` int, `home_map` int, `hp` int, `mp` int, `status_str` int, `status_dex` int, `status_sta` int, `status_int` int, `fame` int, `skill` varchar(200), `skill_level` varchar(200), primary key (`character_id`))";
			m.ExecuteNonQuery();
		}
		
		/// <summary>
		/// Create an item table iff it does not already exist.
		/// </summary>
		/// <param name="i">Numeric table ID</param>
		public void create_item_table(int i)
		{
			OdbcCommand m = _access.command;
			// The primary key on (character_id, index) allows one item per slot per character.
			m.CommandText = "create table if not exists `" + ITEM_TABLE + i+"` (`character_id` int, `index` int, `item_prototype` int, `item_class` int, `item_shifters` varchar(100), primary key (`character_id`, `index`))";
			m.ExecuteNonQuery();
		}

		#endregion
		
		#endregion
	}

	/// <summary>
	/// Contains all parts required to access the database. Not used externally,
	/// except by DatabaseActions.
	/// </summary>
	sealed public class DatabaseAccess
	{
		/// <summary>
		/// The Odbc data adapter used by the database.
		/// </summary>
		private OdbcDataAdapter _adapter;

		/// <summary>
		/// The Odbc connection object to the server. Should not be accessed
		/// from outside this class, may be null if no connection is open.
		/// </summary>
		private OdbcConnection _connection;

		/// <summary>
		/// A command, used for all commands except selects.
		/// </summary>
		private OdbcCommand _command;
		
		/// <summary>
		/// Must be set before reading adapter, which copies it into a new SelectCommand.
		/// </summary>
		private string _select_command;
		
		/// <summary>
		/// The database that this access object belongs to.
		/// </summary>
		private Database _database;
		
		/// <summary>
		/// Prepared data adapter. Should be used by DatabaseAction
		/// objects to perform queries.
		/// </summary>
		/// <value></value>
		/// <exclude />
		/// <seealso cref="database.DatabaseAction"/>
		public OdbcDataAdapter adapter
		{
			get
			{
				// Must run before touching _adapter: on first use, or after a reconnect, the
				// connection getter creates a new adapter.
				OdbcConnection c = connection;//lazy-initialized

				// destroy the old select command
				if(_adapter.SelectCommand != null)
					_adapter.SelectCommand.Dispose();
					
				// create a new select command
				_adapter.SelectCommand = new OdbcCommand(_select_command, c);
				// Callers add parameters to this SelectCommand. It is disposed on the next read of
				// adapter.
				return _adapter;
			}
		}
		
		/// <summary>
		/// A current, open, connection to the database server.
		/// </summary>
		public OdbcConnection connection
		{
			get
			{
				// If there is an already open connection, use it. :)
				if(_connection != null && _connection.State == System.Data.ConnectionState.Open)
					return _connection;

				// If there is not an already open connection, open one.
				if(_connection != null)
					_connection.Dispose();
				// A reconnect disposes and replaces the command and adapter, so objects taken
				// before it are disposed.
				_connection = new OdbcConnection(_database.connection_string);
				_connection.Open();
				if(_command != null)
					_command.Dispose();
				
				// Create a command object
				_command = _connection.CreateCommand();

				// If there was a data adapter, destroy it.
				if(_adapter != null)
					_adapter.Dispose();
				
				// Create a data adapter
				_adapter = new OdbcDataAdapter(_select_command, _connection);
				return _connection;
			}
		}
		
		/// <summary>
		/// The basic command object. Can be used to execute arbitrary non-select
		/// queries.
		/// </summary>
		/// <value></value>
		/// <exclude />
		/// <seealso cref="database.DatabaseAction" />
		public OdbcCommand command
		{
			get
			{
				// refresh the connection if needed, ignore returned value.
				OdbcConnection c = this.connection;
				// Returns the one shared command. CommandText and Parameters persist between uses,
				// so callers set both.
				return _command;
			}
		}
		
		public string select_command
		{
			get{ return _select_command; }
			set{ _select_command = value; }
		}
		
		/// <summary>
		/// Close the OdbcConnection and destroy allocated objects.
		/// </summary>
		public void terminate_connection()
		{
			// Fields are not nulled, so a later read of connection sees a closed connection and
			// opens a new one.
			if(_command != null)
				_command.Dispose();
			if(_connection != null && _connection.State == System.Data.ConnectionState.Open)
				_connection.Close();
			
			if(_connection != null)
				_connection.Dispose();
			
			if(_adapter != null)
				_adapter.Dispose();
		}

		/// <summary>
		/// Construct a DatabaseAccess.
		/// </summary>
		/// <param name="d">The database which the object will use.</param>
		public DatabaseAccess(Database d)
		{
			// All start null; the connection getter creates them on first use.
			_connection = null;
			_adapter = null;
			_command = null;
			_database = d;
		}
	}

	/// <summary>
	/// Thrown when a DatabaseAction fails.
	/// </summary>
	public class DatabaseActionException : Exception
	{
		/// <summary>
		/// The DatabaseAction that caused the exception.
		/// </summary>
		protected DatabaseAction _database_action;

		public DatabaseAction database_action{get{return _database_action;}}	
		
		/// <summary>
		/// Construct a DatabaseActionException
		/// </summary>
		/// <param name="da">DatabaseAction which caused the exception</param>
		/// <param name="message">Descriptive error message</param>
		public DatabaseActionException(DatabaseAction da, string message) : base(message)
		{
			_database_action = da;
		}
	}
}
