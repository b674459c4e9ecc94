/*
 * Tracks the NPCs of one map engine and runs their per-tick work no more often than every
 * PROCESS_DELAY milliseconds. process_npcs handles work in this order. First it handles monsters
 * queued as dead: it announces each death, removes the monster, queues its respawn and frees its
 * id. Next it updates and reports every registered NPC. Then it lets the NPCs flagged active act.
 * Finally it clears the dead and active sets. add_dead and add_active only fill those sets; the
 * work happens on the next due pass.
 */
using System;
using System.Collections;
using jalbenex;
using jalbenex.map;
using jalbenex.game;
using jalbenex.character;

namespace jalbenex.manager
{
	public sealed class NonPlayerManager
	{
		/// <summary>
		/// Milliseconds between NPC passes; also handed to the server as its process delay after
		/// each pass.
		/// </summary>
		public const int PROCESS_DELAY = 150;

		private MapEngine _map_engine;

		private IDManager _id_manager;
		private Hashtable _dead_characters;
		private Hashtable _active_characters;

		private DateTime _next_process;

		public NonPlayerManager(MapEngine me)
		{
			_map_engine = me;
			_id_manager = new IDManager();

			_dead_characters = new Hashtable();
			_active_characters = new Hashtable();
			_next_process = _map_engine.game_server.now;	// process from now
		}

		public int make()
		{
			// Ids are handed out negated: an allocated 5 becomes -5, and free and the indexer
			// negate it back to 5 before calling the IDManager.
			int id = -_id_manager.allocate_id(null);
			return id;
		}

		public void free(NonPlayerCharacter npc)
		{
			_id_manager.free_id(-npc.id);
		}

		public NonPlayerCharacter this[int id] 
		{
			get {
				return (NonPlayerCharacter)(_id_manager.get_object(-id)); 
			} set { 
				_id_manager.set_object(-id, value); 
			}
		}

		public void process_npcs()
		{
			// Not yet due: tell the server how long is left and do nothing else on this call.
			if(_next_process > _map_engine.game_server.now) {

				_map_engine.game_server.process_delay = 
					(_next_process - _map_engine.game_server.now).Milliseconds;
				return;
			}

			// process dead characters.
			foreach(DictionaryEntry de in _dead_characters) {
				
				MonsterCharacter mc = (MonsterCharacter)(de.Value);
				
				mc.report_death();
				mc.leave_area();
				mc.report();

				_map_engine.enqueue_respawn(mc);
				free(mc);
			}

			_dead_characters.Clear();

			// prepare to move.
			foreach(DictionaryEntry de in _id_manager.items) {

				NonPlayerCharacter npc = (NonPlayerCharacter)(de.Value);
				npc.update_warps();
				npc.update_motions();
			}

			// report moves to viewers.
			foreach(DictionaryEntry de in _id_manager.items) {

				NonPlayerCharacter npc = (NonPlayerCharacter)(de.Value);
				npc.report();
			}

			// process who are in active.
			foreach(DictionaryEntry de in _active_characters) {

				NonPlayerCharacter npc = (NonPlayerCharacter)(de.Value);
				npc.process();
			}

			// Activity must be flagged again each pass for an NPC to run again.
			_active_characters.Clear();

			_next_process = _map_engine.game_server.now.AddMilliseconds(PROCESS_DELAY);
			_map_engine.game_server.process_delay = PROCESS_DELAY;
		}

		public void add_dead(MonsterCharacter mc)
		{
			// Keyed by the monster's entry, so is_dead can be asked by entry while its respawn
			// waits. A second death for the same entry before the pass replaces the first.
			_dead_characters[mc.monster_entry] = mc;
		}

		public bool is_dead(MonsterEntry me)
		{
			return _dead_characters.ContainsKey(me);
		}

		public void add_active(NonPlayerCharacter npc)
		{
			// Keyed by id, so flagging one NPC several times before a pass makes it run once.
			_active_characters[npc.id] = npc;
		}
	}
}
