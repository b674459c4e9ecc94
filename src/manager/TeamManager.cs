/*
 * Holds two tables for the game server: the set of teams, each stored with itself as both key and
 * value, and a map from each player character to its team. The add and remove methods only edit
 * these tables. Adding a character again replaces its team.
 */
using System.Collections;
using jalbenex.game;
using jalbenex.character;

namespace jalbenex.manager
{
	/// <summary>
	/// Summary description for TeamManager.
	/// </summary>
	public sealed class TeamManager
	{
		private Hashtable _teams;
		private Hashtable _characters;
		private GameServer _game_server;

		public Hashtable teams
		{
			get {
				return _teams;
			}
		}

		public Hashtable characters
		{
			get {
				return _characters; 
			}
		}

		public GameServer game_server
		{
			get {
				return _game_server;
			}
		}

		public TeamManager(GameServer gs)
		{
			_game_server = gs;
			_characters = new Hashtable();
			_teams = new Hashtable();
		}

		public void add_team(Team t)
		{
			_teams[t] = t;
		}

		public void remove_team(Team t)
		{
			_teams.Remove(t);
		}

		public void add_character(Team t, PlayerCharacter pc)
		{
			_characters[pc] = t;
		}

		public void remove_character(PlayerCharacter pc)
		{
			_characters.Remove(pc);
		}

	}
}
