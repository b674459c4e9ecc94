/*
 * Verifies a login by fetching the stored account by username and comparing passwords, keeping the
 * account ID on success. load_characters reads characters by that ID, so check must succeed first.
 */
using System;
using System.Collections;

namespace jalbenex.game
{
	public class Account
	{
		protected string _username;
		protected string _password;
		protected int _id;
		
		public string username{ get {return _username;} }
		public int id{ get {return _id;} }
		
		public Account(string username, string password)
		{
			_username = username;
			_password = password;
		}
		
		public bool check(jalbenex.database.Database database)
		{
			jalbenex.database.AccountInformation account;
			try { 
				jalbenex.database.RetrieveAccount command = new jalbenex.database.RetrieveAccount(_username);
				command.execute(database);
				account = command.account;
			} catch(Exception e) {
				// Any failure, including a missing or duplicated username, is logged and reported
				// as a failed check.
				jalbenex.log.LogFile.instance.add(new jalbenex.log.InfoEvent("account check of " + _username + " failed: " + e.Message));
				return false;
			}
			
			// Exact, case-sensitive string comparison; a mismatch leaves _id unchanged.
			if(account._password != _password) {
				return false;
			}
			//storing player ID
			_id = account._account_id;
			return true;
		}

		public ArrayList load_characters(jalbenex.database.Database database)
		{
			// Before a successful check, _id is still 0.
			jalbenex.database.RetrieveCharacters command = new jalbenex.database.RetrieveCharacters(_id);
			command.execute(database);
			
			return command.characters;
		}
	}
}
