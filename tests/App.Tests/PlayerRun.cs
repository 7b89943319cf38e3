using System;
using System.Diagnostics;
using System.IO;

namespace App.Tests
{
	/// <summary>
	/// Runs the Player as a new user would: a fresh process (the game keeps its state in statics and in its
	/// persistent data folder, both new here), the server stand-in on a copy of stubs/GameServer/data that the
	/// test may change, commands on its input. Output holds the screens and the server's request log.
	/// </summary>
	public class PlayerRun
	{
		public string DataDir { get; private set; }
		public string Output { get; private set; }

		public PlayerRun()
		{
			DataDir = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
			Copy(Player.Host.FindFolder("stubs/GameServer/data"), Path.Combine(DataDir, "data"));
		}

		public void Answer(string path, string json)
		{
			File.WriteAllText(Path.Combine(DataDir, "data", path + ".json"), json);
		}

		// The run's answer at the path, with a part of the shipped one replaced.
		public PlayerRun Changed(string path, string part, string by)
		{
			string file = Path.Combine(DataDir, "data", path + ".json");
			Xunit.Assert.Contains(part, File.ReadAllText(file));
			Answer(path, File.ReadAllText(file).Replace(part, by));
			return this;
		}

		// The last screen the Player printed.
		public string Screen
		{
			get { return Output.Substring(Output.LastIndexOf("== scene:", StringComparison.Ordinal)); }
		}

		public PlayerRun Run(string scene, params string[] commands)
		{
			string player = typeof(Player.Host).Assembly.Location;
			var start = new ProcessStartInfo("dotnet", "\"" + player + "\" " + scene + " --data \"" + Path.Combine(DataDir, "data") + "\"") {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			start.Environment["APP_DATA_DIR"] = Path.Combine(DataDir, "app");
			using (Process process = Process.Start(start)) {
				var error = process.StandardError.ReadToEndAsync();
				foreach (string command in commands) {
					process.StandardInput.WriteLine(command);
				}
				process.StandardInput.WriteLine("quit");
				Output = process.StandardOutput.ReadToEnd() + error.Result;
				process.WaitForExit();
			}
			return this;
		}

		static void Copy(string from, string to)
		{
			foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) {
				Directory.CreateDirectory(dir.Replace(from, to));
			}
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
				File.Copy(file, file.Replace(from, to));
			}
		}
	}
}
