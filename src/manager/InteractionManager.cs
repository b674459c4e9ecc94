using System;
using System.Collections;

using jalbenex.action;
using jalbenex.game;


namespace jalbenex.manager
{
	public class InteractionManager
	{
		private GameServer _game_server;

		// <キー: 終了時間>-<値: Interaction > のリスト
		private SortedList _interactions;

		// プロパティ
		public GameServer game_server {
			get {
				return _game_server;
			}
		}

		public SortedList interactions {
			get {
				return _interactions;
			}
		}

		public InteractionManager(GameServer gs)
		{
			_game_server = gs;
			_interactions = new SortedList();
		}

		// 追加
		public void add(Interaction interaction)
		{
			// 終了時間を取得
			DateTime dt = interaction.end_time;

			// 指定するところに情報を設定
			if (interaction.destination != null) {
				interaction.destination.interaction = interaction; // 実施先
			}
			// Owner and destination both point back here; remove clears both.
			interaction.owner.interaction = interaction;	// 実施者

			// リストに同じ終了時刻がないかチェック
			while (_interactions.ContainsKey(dt) == true) {
				// 同じ時刻を 1ms ずつずらして格納
				// 実際には同じ時間の処理が複数あるので、厳密対応は無理
				dt = dt.AddMilliseconds(1);
			}
			// The adjusted time is written back so remove can find the entry by its key.
			interaction.end_time = dt;
			_interactions[interaction.end_time] = interaction;
		}

		// 削除
		public void remove(Interaction interaction)
		{
			// 指定するところの情報を消去
			if (interaction.destination != null) {
				interaction.destination.interaction = null;
			}
			interaction.owner.interaction = null;

			// リストから削除
			_interactions.Remove(interaction.end_time);
		}

		// 終了時間を過ぎたインタラクションを取り消す
		public void process()
		{
			DateTime now = _game_server.now;

			// clear takes the head off the list, so the loop always moves on.
			while (_interactions.Count > 0 && (DateTime)_interactions.GetKey(0) <= now) {
				Interaction interaction = (Interaction)_interactions.GetByIndex(0);
				interaction.cancel();
				interaction.clear();
			}
		}
	}
}
