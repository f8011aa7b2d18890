// Stand-in game server program: `GameServer [--game-port N] [--web-port N] [--account name:password]...
// [--tournament title]...` (a quick-match tournament, open for entry until it starts in 10 minutes; it runs an hour).
// Ports also come from STANDIN_GAME_PORT / STANDIN_WEB_PORT (defaults 7001 and 7080).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int gamePort = Setting("STANDIN_GAME_PORT", 7001);
			int webPort = Setting("STANDIN_WEB_PORT", 7080);
			StandInServer server = new StandInServer();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--game-port") gamePort = int.Parse(args[i + 1]);
				else if (args[i] == "--web-port") webPort = int.Parse(args[i + 1]);
				else if (args[i] == "--tournament")
					server.State.AddTournament(args[i + 1], ETournamentMode.eTournamentMode_DemonRush, TimeSpan.FromMinutes(10), TimeSpan.FromHours(1), 2, 800009);
				else if (args[i] == "--account")
				{
					string[] pair = args[i + 1].Split(':', 2);
					server.State.AddAccount(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
				}
			}
			server.Start(gamePort, webPort);
			Console.WriteLine("stand-in server: game 127.0.0.1:" + server.GamePort + ", web http://127.0.0.1:" + server.WebPort);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		private static int Setting(string name, int fallback)
		{
			int value;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
		}
	}
}
