using System.Data.Odbc;
using System.Collections;

namespace jalbenex.database
{
	/// <summary>
	/// Create an account in the database.
	/// </summary>
	public sealed class CreateAccount : DatabaseAction
	{
		/// <summary>
		/// account username
		/// </summary>
		private string _username;
		
		/// <summary>
		/// account password
		/// </summary>
		private string _password;
		
		/// <summary>
		/// account email
		/// </summary>
		private string _email;
		
		/// <summary>
		/// account information after execute is successful.
		/// </summary>
		private AccountInformation _account;
		
		/// <summary>
		/// name of new account
		/// </summary>
		public string username { get { return _username; } }
		
		/// <summary>
		/// password of new account
		/// </summary>
		public string password { get { return _password; } }
		
		/// <summary>
		/// email of new account
		/// </summary>
		public string email { get { return _email; } set{ _email = value;} }

		/// <summary>
		/// The account information of the new account,
		/// available after execute() is successful.
		/// </summary>
		public AccountInformation account{ get { return _account;} }
			
		/// <summary>
		/// create a CreateAccount action.
		/// </summary>
		/// <param name="username">username of new account</param>
		/// <param name="password">password of new account</param>
		public CreateAccount(string username, string password)
		{
			_username = username;
			_password = password;
		}
		
		/// <summary>
		/// Order matters: look up the username, insert the row, read it back for the auto-increment
		/// ID, then create the numbered tables and the player row.
		/// </summary>
		public sealed override void execute (Database d)
		{
			d.prepare_action(this);
			
			RetrieveAccount retrieve_action;
			
			retrieve_action = new RetrieveAccount(_username);
			// Starts as null so that a failed lookup leaves it null and the username counts as
			// free.
			_account = null;
			// RetrieveAccount throws when the row count is not exactly one, and that exception is
			// swallowed, so only a single match blocks the name.
			try
			{
				retrieve_action.execute(d);
				_account = retrieve_action.account;
			}
			catch(DatabaseActionException) { }
			
			if( _account != null)
			{
				throw new DatabaseActionException(this, "username already in use");
			}


			// The retrieve action was prepared on the same Database, so both share one
			// DatabaseAccess and this is the same command object.
			OdbcCommand command = _access.command;
			
			try { 
				command.CommandText =
					"insert into `"+
						Database.ACCOUNT_TABLE+
						"` (username, password) values (  ?, ?)"; 
				// The shared command keeps parameters from its last use. ODBC binds ? markers by
				// position, so username must be added before password.
				command.Parameters.Clear();
				command.Parameters.AddWithValue("@username", username);
				command.Parameters.AddWithValue("@password", password);
				command.ExecuteNonQuery();
				command.Parameters.Clear();
			}
			catch(System.Exception ex) { 
				throw new DatabaseActionException(this, "database error: "+ex.Message);
			}

			// Retrieve the account again to get the account ID.
			retrieve_action.execute(d);
			// The ID is assigned by auto_increment and is only known after the insert. This read
			// is outside any try, so its exception propagates as is.
			_account = retrieve_action.account;

			int player_table;

			try{ 
				/* create the players table if it does not already exist */
				player_table = Database.player_table_of(_account._account_id);
				// The tables use "if not exists", so the first account in a range creates them and
				// later ones reuse them. Example: account_id 4001 / 4000 = table 1.
				d.create_player_table(player_table);

				/* create the characters table if it does not already exist */
				d.create_character_table(player_table);

				d.create_item_table(player_table);
				
				// Parameters were cleared after the insert, so this statement binds nothing.
				// account_id is the primary key, so a second row for the same account fails.
				command.CommandText = "insert into `"+Database.PLAYER_TABLE+player_table+"` (account_id, money_in_bank) values ( '"+_account._account_id+"', '0')";
				command.ExecuteNonQuery();
			}
			catch(System.Exception ex) { 
				throw new DatabaseActionException(this, "database error: "+ex.Message);
			}
		}
	}
	
	/// <summary>
	/// Retrieve an account from the database by username.
	/// </summary>
	public sealed class RetrieveAccount : DatabaseAction
	{
		/// <summary>
		/// username of account to retrieve
		/// </summary>
		private string _username;
		
		/// <summary>
		/// retrieved account information
		/// </summary>
		private AccountInformation _account;
		
		/// <summary>
		/// username of account to retrieve
		/// </summary>
		public string username{ get { return _username; } }
		
		/// <summary>
		/// retrieved account
		/// </summary>
		public AccountInformation account{ get { return _account; } }
		
		/// <summary>
		/// Create a RetrieveAccount action.
		/// </summary>
		/// <param name="username">username of account to retrieve</param>
		public RetrieveAccount(string username)
		{
			_username = username;
		}
		
		/// <summary>
		/// Requires exactly one matching row; zero or several throw DatabaseActionException and
		/// leave account unchanged.
		/// </summary>
		public sealed override void execute (Database d)
		{
			d.prepare_action(this);
			System.Data.DataSet ds;
			System.Data.DataTable dt;
			System.Data.DataRow dr;
			
			ds = new System.Data.DataSet();
			// Must be set before reading adapter, because that getter builds a new SelectCommand
			// from the current text.
			_access.select_command = "select * from `"+Database.ACCOUNT_TABLE+"` where username = ?";
			OdbcDataAdapter adapter = _access.adapter;
			adapter.SelectCommand.Parameters.AddWithValue("@username", _username);
			// The DataSet is new, so the filled table is always at index 0.
			adapter.Fill(ds, "croemu_account");
			
			dt = ds.Tables[0];
			
			if(dt.Rows.Count != 1)
			{
				throw new DatabaseActionException(this, "error while looking for account");
			}
			
			dr = dt.Rows[0];
			
			_account = new AccountInformation();
			_account._account_id = (int)dr["account_id"];
			_account._username = (string)dr["username"];
			// username and password are cast without a null check, so NULL in either column
			// throws. email and ip_address keep their defaults when NULL.
			_account._password = (string)dr["password"];
			if(!dr.IsNull("email"))
				_account._email = (string)dr["email"];
			if(!dr.IsNull("ip_address"))
				_account._ip_address = (string)dr["ip_address"];
		
		}
	}

	/// <summary>
	/// Describes a character which is read from an account.
	/// </summary>
	public class AccountCharacter
	{
		/// <summary>
		/// character index (0-3) on account
		/// </summary>
		public int _index;

		/// <summary>
		/// character class
		/// </summary>
		public int _character_class;
		
		/// <summary>
		/// character level
		/// </summary>
		public int _character_level;
		
		/// <summary>
		/// character name
		/// </summary>
		public string _character_name;
	}
	
	/// <summary>
	/// Read characters on an account.
	/// </summary>
	public sealed class RetrieveCharacters : DatabaseAction
	{
		/// <summary>
		/// account ID of account whose characters are being read
		/// </summary>
		private int _account_id;
		
		/// <summary>
		/// AccountCharacters describing an account's characters.
		/// </summary>
		private ArrayList _characters;

		/// <summary>
		/// AccountCharacters describing an account's characters.
		/// </summary>
		public ArrayList characters{ get { return _characters; } }

		/// <summary>
		/// Create a RetrieveCharacters action.
		/// </summary>
		/// <param name="account_id">account whose characters to read</param>
		public RetrieveCharacters(int account_id)
		{
			_account_id = account_id;
		}
		
		/// <summary>
		/// Reads slots base..base+3. Example: account_id 7 gives base 28, ids 28 to 31, in table 7
		/// / 1250 = 0.
		/// </summary>
		public sealed override void execute(Database d)
		{
			d.prepare_action(this);
			
			// A new list on each run, so results never carry over between executions.
			_characters = new ArrayList();
		
			int i;
			int base_id;
			
			System.Data.DataSet ds;
			System.Data.DataTable dt;
			
			string character_table;
			
			base_id = Database.character_id_base(_account_id);
			character_table = Database.CHARACTER_TABLE+Database.character_table_of(_account_id);
			
			string query;
			// Builds "(character_id = '28') or (character_id = '29') ..."; each loop term closes
			// the previous parenthesis, and the final ")" closes the last.
			query = "select character_id, name, character_class, character_level from `" + character_table + "` "+
			                 "where (character_id = '"+base_id+"'";
			for(i = 1; i < Database.CHARACTERS_PER_ACCOUNT; i++)
				query += ") or (character_id = '" + (base_id + i)+"'";
			
			query += ")";
			
			_access.select_command = query;
			
			ds = new System.Data.DataSet();                                          
			
			_access.adapter.Fill(ds, character_table);
			
			dt = ds.Tables[0];
			
			foreach( System.Data.DataRow dr in dt.Rows )
			{
				AccountCharacter ch;
				ch = new AccountCharacter();
				// Empty slots return no row, so the list may hold fewer than four entries, in
				// database order. Example: id 30 - base 28 = index 2.
				ch._index = (((int)dr["character_id"]) - base_id);
				ch._character_class = (int)dr["character_class"];
				ch._character_level = (int)dr["character_level"];
				ch._character_name = (string)dr["name"];
				_characters.Add(ch);
			}
		}
	}
}
