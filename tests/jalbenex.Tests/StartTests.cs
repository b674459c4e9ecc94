/*
 * Checks the console side of Program. It covers Main reading commands from standard input until
 * quit, plus the format, news, clients, account and help commands, each run through
 * ServerFixture.command, which returns what the command printed.
 */
using System;
using System.IO;
using jalbenex.clientpacket;
using jalbenex.game;
using jalbenex.serverpacket;
using Xunit;

namespace jalbenex.Tests
{
	[Collection("server")]
	public class StartTests
	{
		[Fact]
		public void main_starts_the_server_and_quit_ends_it()
		{
			Program.stop();
			TextReader stdin = Console.In;
			// Main reads these lines as typed commands, sets the news and then quits.
			Console.SetIn(new StringReader("news started\nquit\n"));
			try
			{
				Program.Main(new string[0]);
			}
			finally
			{
				Console.SetIn(stdin);
			}
			// After quit the server is terminated and the news it was given remains, with "server
			// end" as the last log line.
			Assert.Equal(Server.ServerState.ss_terminated, Server.instance.state);
			Assert.Equal("started", Server.instance.game_server.server_news);
			string[] log = File.ReadAllLines("croemu.log");
			Assert.EndsWith("server end", log[log.Length - 1]);
			// Restarted for the other tests that share the server.
			Program.start();
		}

		[Fact]
		public void format_empties_the_accounts_and_a_taken_name_is_refused()
		{
			ServerFixture.command("account someone secret");
			ServerFixture.command("format");
			// After format the same name can be created again, and the command prints 1. A second
			// account with that name is refused.
			Assert.Equal("1", ServerFixture.command("account someone secret").Trim());
			Assert.Equal("username already in use", ServerFixture.command("account someone other").Trim());
		}

		[Fact]
		public void news_reaches_a_new_client()
		{
			ServerFixture.command("news hello there");
			try
			{
				using (GameClient c = new GameClient())
				{
					string content = c.wait<News>().content;
					// The greeting holds the version, the client's address and the news set just
					// before.
					Assert.Contains("Version: ", content);
					Assert.Contains("Your IP: 127.0.0.1", content);
					Assert.EndsWith("hello there", content);
				}
			}
			finally
			{
				// The news is emptied again so later clients do not get this text.
				ServerFixture.command("news ");
			}
		}

		[Fact]
		public void clients_lists_a_connected_client()
		{
			using (GameClient c = GameClient.play())
			{
				// Each line of the clients output gives the address, the state and the character
				// name.
				Assert.Contains("127.0.0.1 cs_playing " + c.character_name, ServerFixture.command("clients"));
			}
		}

		[Fact]
		public void a_new_account_logs_in_with_no_characters()
		{
			ServerFixture.command("account newcomer pass");
			using (GameClient c = new GameClient())
			{
				c.send(GameClient.authenticate("newcomer", "pass"));
				Assert.Equal("newcomer", c.wait<Authentication>().username);
				Assert.Equal(0, c.wait<PlayerCharacterCount>().count);
			}
		}

		[Fact]
		public void an_unknown_command_lists_the_commands()
		{
			// The help output is exactly the COMMANDS text.
			Assert.Equal(Program.COMMANDS, ServerFixture.command("help").Trim());
		}
	}
}
