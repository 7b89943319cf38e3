// The Player: starts the game the way Unity would, prints the screen as text and reads commands.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "Top";
			string data = null;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--data" && i + 1 < args.Length) {
					data = args[++i];
				} else {
					scene = args[i];
				}
			}
			using (var host = new Host(data ?? Host.FindFolder("stubs/GameServer/data"))) {
				Console.WriteLine("game server stand-in at " + host.Server.BaseUrl);
				Console.WriteLine(host.LoadScene(scene));
				string line;
				while ((line = Console.ReadLine()) != null) {
					line = line.Trim();
					if (line == "quit") {
						break;
					}
					if (line.Length > 0) {
						Console.WriteLine(host.Command(line));
					}
				}
			}
			return 0;
		}
	}
}
