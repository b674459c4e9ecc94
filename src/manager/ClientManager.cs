/*
 * Owns every connected Client, keyed by its connection. On each tick, process_clients_network runs
 * first and process_clients second. remove_client only queues a client, and clean_dead_clients
 * removes queued clients later, so _clients is never changed while one of the foreach loops is
 * enumerating it (the enumerator would throw).
 */
using System;
using System.Collections;

using jalbenex.action;
using jalbenex.character;
using jalbenex.connection;
using jalbenex.game;
using jalbenex.log;


namespace jalbenex.manager
{
	public sealed class ClientManager
	{
		private Hashtable _clients;                // [ClientConnection] -> {Client}
		private ArrayList _client_remove_list;     // 次の tick で削除する Client のリスト
		private GameServer _game_server;

		public Hashtable clients {
			get {
				return _clients;
			}
		}

		// コンストラクタ
		public ClientManager(GameServer gs)
		{
			_game_server = gs;
			_clients = new Hashtable();
			_client_remove_list = new ArrayList();
		}

		// インデクサ
		public Client this[ClientConnection cc] {
			get {
				// An unknown connection gives null.
				return (Client)_clients[cc];		
			}
		}

		// ゲームサーバ内部の方法
		public bool add_client(ClientConnection cc)
		{
			int max_clients = (int)Config.current["max_clients"];

			// The comparison is strict: with max_clients 100, a connection is accepted while 99
			// clients exist and refused once 100 exist.
			if (_clients.Count < max_clients) {
				// クライアント数がまだまだ余裕があるかどうかをチェック
				Client c = new Client(_game_server, cc);
				_clients[cc] = c;
				LogFile.instance.add(new InfoEvent("client connected: " + c.connection.remote_ip +
					", clients: " + _clients.Count));

				return true;
			}
			else {
				// クライアント数が制限を超えているならば、そのクライアントは切断
				cc.close();
				return false;
			}
		}

		// 削除するクライアントを登録
		public void remove_client(Client c)
		{
			_client_remove_list.Add(c);
		}

		// 削除すべきクライアントを削除
		public void clean_dead_clients()
		{
			if (_client_remove_list.Count > 0) {
				foreach (Client c in _client_remove_list) {
					// Each client is cleaned before it leaves the table, and the log line reports
					// the count after removal.
					c.clean();						// destructor に依存しない
					_clients.Remove(c.connection);			// クライアントを削除
					LogFile.instance.add(new InfoEvent("client disconnected: " + c.connection.remote_ip +
						", clients: " + _clients.Count));
				}
				_client_remove_list.Clear();	// 少し醜い: ガベッジコレクションの間にクリアした方がよいかも知れません

				// 出来れば早いうちにクリーンにするべき？
				GC.Collect();
			}
		}

		// すべてのクライアントを tick ごとに動かす
		// 第１段階 : ネットワークを処理し新しいパケットが受信されているかどうか調べる
		public void process_clients_network()
		{
			// すべてのクライアントを個々に動かす
			Client c;
			foreach (DictionaryEntry de in _clients) {
				c = (Client)de.Value;
				c.process_network();
			}
		}

		// 第２段階 : 個々のクライアントについて行動を処理し、必要なパケットを送信する
		public void process_clients()
		{
			// Works in two passes: every playing character updates its warps and motions first,
			// and only then does any character report, so reports see the state of all characters
			// after this tick's updates.
			ArrayList clients_report = new ArrayList(_clients.Count);
			Client c;
			foreach (DictionaryEntry de in _clients) {
				c = (Client)de.Value;
				// Clients that are not yet playing have no character to update and are skipped.
				if (c.state == Client.ClientState.cs_playing) {
					clients_report.Add(c);
					c.character.update_warps();
					c.character.update_motions();
				}
			}

			foreach (Client c2 in clients_report) {
				c2.character.report();
			}
		}
	}
}
