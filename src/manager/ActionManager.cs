/*
 * Collects actions in a FIFO queue and runs them in the order they were added when execute is
 * called.
 */
using System;
using System.Collections;

using jalbenex.action;
using jalbenex.game;


namespace jalbenex.manager
{
	public sealed class ActionManager
	{
		// アクションを保持するキュー
		private Queue _action_queue;

		private GameServer _game_server;

		public ActionManager(GameServer gs)
		{
			_game_server = gs;
			_action_queue = new Queue();
		}

		// add: アクションキューへ要素を追加します
		public void add(jalbenex.action.Action a)
		{
			_action_queue.Enqueue(a);
		}

		// execute: キューに溜まったアクションを実行します
		public void execute()
		{
			jalbenex.action.Action a;
			// Actions queued while execute is running are also run in the same call, because the
			// loop continues until the queue is empty.
			while (_action_queue.Count > 0) {
				a = (jalbenex.action.Action)_action_queue.Dequeue();
				a.execute();
			}
		}
	}
}
