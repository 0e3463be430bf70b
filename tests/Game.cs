// Runs the host program in its own process, as a player would: commands on standard input, what
// it prints back. Each game gets its own data folder, so no two tests share PlayerPrefs; the
// folder goes when the game is disposed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

public class Game : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

	public Game()
	{
		Directory.CreateDirectory(Data);
		Env["GAME_DATA"] = Data;
		Env["GAME_CONTENT_SERVER"] = "file:///nonexistent";
		Env["FB_FOLDER"] = Path.Combine(Data, "facebook");
	}

	/// <summary>Runs one start of the game with these commands; gives what it printed.</summary>
	public string Run(params string[] commands)
	{
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "Game.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
			WorkingDirectory = dir
		};
		foreach (KeyValuePair<string, string> e in Env) info.Environment[e.Key] = e.Value;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			p.StandardInput.Close();
			Task<string> output = p.StandardOutput.ReadToEndAsync();
			if (!p.WaitForExit(60000))
			{
				p.Kill(true);
				Assert.Fail("the host had not exited after 60 s; it printed:\n" + output.Result);
			}
			return output.Result;
		}
	}

	public void Dispose()
	{
		Directory.Delete(Data, true);
	}

	public string Prefs { get { return File.ReadAllText(Path.Combine(Data, "prefs.json")); } }

	/// <summary>The value kept under the key in PlayerPrefs, as text; null when there is none.</summary>
	public string Pref(string key)
	{
		JsonElement e;
		return JsonDocument.Parse(Prefs).RootElement.TryGetProperty(key, out e) ? e.ToString() : null;
	}

	/// <summary>Writes a file of the Facebook stand-in's folder for this game.</summary>
	public void Facebook(string file, string text)
	{
		Directory.CreateDirectory(Env["FB_FOLDER"]);
		File.WriteAllText(Path.Combine(Env["FB_FOLDER"], file), text);
	}
}
