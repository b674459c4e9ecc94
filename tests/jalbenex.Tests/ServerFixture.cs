using System;
using System.IO;
using System.Threading;
using jalbenex.game;
using Xunit;

namespace jalbenex.Tests
{
	/// <summary>
	/// Starts the one game server the tests share, on the shipped data file, with a freshly
	/// formatted database.
	/// </summary>
	public class ServerFixture
	{
		static int _names = 0;

		public ServerFixture()
		{
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			Program.start();
			Program.command("format", TextWriter.Null);
		}

		/// <summary>
		/// A user or character name no other test uses.
		/// </summary>
		public static string name(string prefix)
		{
			return prefix + Interlocked.Increment(ref _names);
		}

		/// <summary>
		/// Lets players use the debug chat commands or not, as the debug_commands setting does.
		/// </summary>
		public static void debug_commands(bool on)
		{
			Config.current["debug_commands"] = on ? "true" : "false";
		}

		/// <summary>
		/// Runs a typed command and gives what it printed.
		/// </summary>
		public static string command(string line)
		{
			StringWriter output = new StringWriter();
			Program.command(line, output);
			return output.ToString();
		}
	}

	[CollectionDefinition("server")]
	public class ServerCollection : ICollectionFixture<ServerFixture>
	{
	}
}
