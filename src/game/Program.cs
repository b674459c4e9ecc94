/*
 * Runs the game server from the console. Each typed line goes to command until input ends or a
 * quit arrives, and then the server is stopped. start and stop poll the shared server's state
 * every 10 ms, so they return only once it is running or terminated. command splits a line into a
 * verb and its remaining text, then acts on the server's game server.
 */
using System;
using System.IO;
using System.Threading;

using jalbenex.database;

namespace jalbenex.game
{
	public class Program
	{
		public const string COMMANDS = "commands: format, account USERNAME PASSWORD, clients, news TEXT, quit";

		public static void Main(string[] args)
		{
			start();

			string line;
			// The loop ends when input runs out (ReadLine gives null) or when command returns
			// false for quit; stop runs in both cases.
			while ((line = Console.ReadLine()) != null && command(line, Console.Out))
			{
			}

			stop();
		}

		/// <summary>
		/// Starts the server and returns once it is running.
		/// </summary>
		public static void start()
		{
			Server.instance.start();
			while (Server.instance.state != Server.ServerState.ss_running)
				Thread.Sleep(10);
		}

		/// <summary>
		/// Stops the server and returns once it has ended.
		/// </summary>
		public static void stop()
		{
			Server.instance.terminate();
			while (Server.instance.state != Server.ServerState.ss_terminated)
				Thread.Sleep(10);
		}

		/// <summary>
		/// Runs one typed command and writes its answer to output; false once the command is quit.
		/// </summary>
		public static bool command(string line, TextWriter output)
		{
			// The line splits into at most two parts, so "news hello world" keeps "hello world"
			// whole; an empty line gives "" and falls to default.
			string[] words = line.Trim().Split(new char[] { ' ' }, 2);
			GameServer gs = Server.instance.game_server;

			switch (words[0])
			{
				case "format":
					new Database(gs).format_database();
					break;
				case "account":
					// Exactly a user name and a password are needed; "account a" or "account a b
					// c" prints the usage instead.
					string[] account = words.Length > 1 ? words[1].Split(' ') : new string[0];
					if (account.Length != 2)
					{
						output.WriteLine(COMMANDS);
						break;
					}
					try
					{
						CreateAccount ca = new CreateAccount(account[0], account[1]);
						ca.execute(new Database(gs));
						output.WriteLine(ca.account._account_id);
					}
					catch (DatabaseActionException e)
					{
						output.WriteLine(e.Message);
					}
					break;
				case "clients":
					foreach (Client c in Server.instance.retrieve_clients().Values)
					{
						output.WriteLine(c.connection.remote_ip + " " + c.state +
							(c.character != null ? " " + c.character.name : ""));
					}
					break;
				case "news":
					// A news command with no text clears the news to an empty string.
					gs.server_news = words.Length > 1 ? words[1] : "";
					break;
				case "quit":
					return false;
				default:
					output.WriteLine(COMMANDS);
					break;
			}
			return true;
		}
	}
}
