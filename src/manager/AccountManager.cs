/*
 * Tracks which accounts are in use by mapping each account id to the client using it. use refuses
 * a second claim on an id until free releases it.
 */
using System.Collections;

using jalbenex.game;


namespace jalbenex.manager
{
	public sealed class AccountManager
	{
		// アカウント
		private Hashtable _accounts; // [(integer)account_id] -> {(Client)}

		private GameServer _game_server;

		// プロパティ
		public Hashtable accounts {
			get {
				return _accounts;
			}
		}

		// コンストラクタ
		public AccountManager(GameServer gs)
		{
			_game_server = gs;
			_accounts = new Hashtable();
		}

		// アカウントが使用中かどうかCheck
		public bool is_in_use(Account a)
		{
			return _accounts.ContainsKey(a.id);
		}

		// アカウントを使用開始
		public bool use(Account a, Client c)
		{
			// An id that is already in use keeps its current client, and the call returns false.
			if (_accounts.ContainsKey(a.id)) {
				return false;
			}
			_accounts[a.id] = c;
			return true;
		}

		// アカウントを使用終了
		public void free(Account a)
		{
			// Removing an id that is not in use does nothing.
			_accounts.Remove(a.id);
		}
	}
}
