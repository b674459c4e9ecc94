using System.Data.Odbc;

namespace jalbenex.database
{
	/// <summary>
	/// Check if a character name is available.
	/// </summary>
	public sealed class CheckCharacterName : DatabaseAction
	{
		/// <summary>
		/// name to look for
		/// </summary>
		private string _name;
		
		/// <summary>
		/// true if name is available
		/// </summary>
		private bool _valid;
		
		/// <summary>
		/// true if name is available
		/// </summary>
		public bool valid{ get { return _valid; } }
		
		/// <summary>
		/// Create a CheckCharacterName action.
		/// </summary>
		/// <param name="name">name to look for</param>
		public CheckCharacterName(string name)
		{
			_name = name;
		}
		
		/// <summary>
		/// valid becomes true only when no row in the name table matches.
		/// </summary>
		public sealed override void execute (Database d)
		{
			d.prepare_action(this);
			// Reset first, so a run that throws leaves valid false.
			_valid = false;
			
			System.Data.DataSet ds = new System.Data.DataSet();			

			_access.select_command = "select name from `"+Database.CHARACTER_NAME_TABLE+"` where name = ?";
			OdbcDataAdapter adapter = _access.adapter;
			adapter.SelectCommand.Parameters.AddWithValue("@name", _name);
			adapter.Fill(ds, Database.CHARACTER_NAME_TABLE);
			
			System.Data.DataTable dt = ds.Tables[0];

			// If no rows are returned, then there is no such name. Otherwise, the name exists.			
			_valid = ( dt.Rows.Count == 0 );

		}
	}
	
	/// <summary>
	/// Create a character on an account.
	/// </summary>
	public sealed class CreateCharacter : DatabaseAction
	{
		/// <summary>
		/// The ID of the account to create the character in.
		/// </summary>
		private int _account_id;
		
		/// <summary>
		/// The index of the character on the account. (0-3)
		/// </summary>
		private int _index;
		
		/// <summary>
		/// The name of the character.
		/// </summary>
		private string _character_name;
		
		/// <summary>
		/// The character class.
		/// </summary>
		private int _character_class;
		
		/// <summary>
		/// Create a CreateCharacter action.
		/// </summary>
		/// <param name="account_id">The ID of the account to create<br/>the character in.</param>
		/// <param name="index">The index of the character on the account.</param>
		/// <param name="character_name">The name of the character.</param>
		/// <param name="character_class">The character class.</param>
		public CreateCharacter(int account_id, int index, string character_name, int character_class)
		{
			_account_id = account_id;
			_index = index;
			_character_name = character_name;
			_character_class = character_class;
		}
		
		/// <summary>
		/// The name is recorded before the character row. If the second insert fails, the name
		/// stays taken.
		/// </summary>
		public sealed override void execute (Database d)
		{
			d.prepare_action(this);
			
			CheckCharacterName ccn = new CheckCharacterName(_character_name);
			ccn.execute(d);
			if(!ccn.valid)
				throw new DatabaseActionException(this, "invalid name");
			
			OdbcCommand command = _access.command;
			
			/* record the name in the character name table */
			command.CommandText = "insert into `"+Database.CHARACTER_NAME_TABLE+ "` (name) values (?)";
			// Clears parameters left on the shared command by earlier statements.
			command.Parameters.Clear();
			command.Parameters.AddWithValue("@name", _character_name);
			command.ExecuteNonQuery();
			command.Parameters.Clear();
			
			/* Create the character in the character table */
			string zero_array;
			// Builds 40 comma-separated zeros: 1 + 39 * 3 = 118 characters, within the
			// varchar(200) of skill and skill_level.
			zero_array = "0";
			int i;
			for(i = 1; i < 40; i++) 
				zero_array += ", 0";
			
			// character_id is base + index; example: account 7, index 2 gives 30. It is the
			// primary key, so an occupied slot makes the insert fail. Only name is a ? parameter.
			command.CommandText = "insert into `"+Database.CHARACTER_TABLE+Database.character_table_of(_account_id)+"` (character_id, name, character_class, character_level, money_in_hand, home_map, hp, mp, status_str, status_dex, status_sta, status_int, fame, skill, skill_level) values (  '" +
				( Database.character_id_base(_account_id) + _index )+
				"', ?, '"+_character_class+
				"', '1', '0', '0', '30', '30', '14', '14', '14', '14', '320000', '"+zero_array+"', '"+zero_array+"')";
			command.Parameters.Clear();
			command.Parameters.AddWithValue("@name", _character_name);
			command.ExecuteNonQuery();
			command.Parameters.Clear();
		}
	}
	
	/// <summary>
	/// Retrieve a character from an account.
	/// </summary>
	public sealed class RetrieveCharacter : DatabaseAction
	{
		/// <summary>
		/// The ID of the account containing the character.
		/// </summary>
		private int _account_id;
		
		/// <summary>
		/// The index of the character on the accounts. (0-3)
		/// </summary>
		private int _index;
		
		/// <summary>
		/// A System.Data.DataRow containing the character data columns.
		/// </summary>
		private System.Data.DataRow _data;
		
		public System.Data.DataRow data{ get { return _data; } }
		
		/// <summary>
		/// Create a RetrieveCharacter action.
		/// </summary>
		/// <param name="account_id">The ID of the account containing the character.</param>
		/// <param name="index">The index of the character on the account.</param>
		public RetrieveCharacter(int account_id, int index)
		{
			_account_id = account_id;
			_index = index;
		}

		public sealed override void execute (Database d)
		{
			d.prepare_action(this);
			
			string character_table;
		
			character_table = Database.CHARACTER_TABLE+Database.character_table_of(_account_id);
			// Same id formula as CreateCharacter, so both address the same row.
			int character_id = ( Database.character_id_base(_account_id) + _index );
			
			System.Data.DataSet ds;
			System.Data.DataTable dt;

			ds = new System.Data.DataSet();

			_access.select_command = "select * from`"+character_table+"` where character_id = '"+character_id+"'";

			_access.adapter.Fill(ds, character_table);
			dt = ds.Tables[0];
			
			// Anything but one row, including an empty slot, throws.
			if(dt.Rows.Count != 1)
				throw new DatabaseActionException(this, "database error");
			
			_data = dt.Rows[0];
		}
	}
}
