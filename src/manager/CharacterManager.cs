/*
 * Registry of online player characters, reachable both by id and by name, plus a separate table of
 * dead characters. connect creates the PlayerCharacter from the player's id and the account
 * character's name and stores it in both lookup tables; disconnect removes it from both. The
 * indexers return null for unknown keys.
 */
using System.Collections;

using jalbenex.character;
using jalbenex.database;
using jalbenex.game;
using jalbenex.map;


namespace jalbenex.manager
{
	public sealed class CharacterManager
	{
		// キャラクターのテーブル
		private Hashtable _characters_id;    // [(integer)char_id] -> {(PlayerCharacter)} 
		private Hashtable _characters_name;  // [(string)char_name] -> {(PlayerCharacter)}

		// 画面には見えないけど管理する必要があるキャラクター
		private Hashtable _dead_characters;  // [(integer)char_id] -> {(PlayerCharacter)}

		private GameServer _game_server;

		// コンストラクタ
		public CharacterManager(GameServer gs)
		{
			_game_server = gs;
			_characters_id = new Hashtable();
			_characters_name = new Hashtable();
			_dead_characters = new Hashtable();
		}

		// getter
		public PlayerCharacter this[int id] {
			get {
				if (_characters_id.ContainsKey(id)) {
					return (PlayerCharacter)_characters_id[id];
				}
				else {
					return null;
				}
			}
		}

		public PlayerCharacter this[string name] {
			get {
				if (_characters_name.ContainsKey(name)) {
					return (PlayerCharacter)_characters_name[name];
				}
				else {
					return null;
				}
			}
		}

		// キャラクターのマネージャへの登録と削除	
		public void connect(Player p, AccountCharacter ac)
		{
			// The character id is the player's id cast to int, so one player has one character
			// entry.
			PlayerCharacter pc = new PlayerCharacter(_game_server, (int)p.id, ac._character_name, p);
			_characters_id[pc.id] = pc;
			// A second character with the same name replaces the earlier one in the name table,
			// but both remain in the id table.
			_characters_name[pc.name] = pc;
		}

		public void disconnect(PlayerCharacter c)
		{
			// Does not touch _dead_characters, so a character recorded by add_dead stays in that
			// table.
			_characters_id.Remove(c.id);
			_characters_name.Remove(c.name);
		}

		// 死亡したキャラクターの登録
		public void add_dead(PlayerCharacter c)
		{
			// A repeated id replaces the earlier dead entry.
			_dead_characters[c.id] = c;
		}
	}
}
