// Stand-in for the phone running the Unity player: fills the scene table, builds the Loader scene, runs
// frames and reads the player's commands from standard input, one a line (# starts a comment).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static int Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SceneManager.Scenes[GameScene.MAIN_SCENE] = GameScene.BuildMain;
		UnityEngine.Random.InitState(1);
		GameScene.BuildLoader();
		EngineHost.Frame();

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// A comment starts at a '#' that begins a word; tap's PATH#N keeps its index.
			int comment = line.StartsWith("#") ? 0 : line.IndexOf(" #");
			string command = (comment >= 0 ? line.Substring(0, comment) : line).Trim();
			if (command.Length == 0)
				continue;
			Console.WriteLine("> " + command);
			try
			{
				Run(command);
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.Message);
			}
		}
		if (!EngineHost.QuitRequested)
			Application.Quit();
		return 0;
	}

	/// <summary>
	/// Runs one command; a command that acts on the game is followed by one frame.
	/// </summary>
	static void Run(string command)
	{
		string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "wait":
				EngineHost.Run(Number(arg));
				return;
			case "tap":
				int hash = arg.LastIndexOf('#');
				int index = hash >= 0 ? int.Parse(arg.Substring(hash + 1)) : 0;
				if (!EngineHost.Tap(hash >= 0 ? arg.Substring(0, hash) : arg, index))
					Console.WriteLine("! nothing to tap at " + arg);
				break;
			case "press":
				EngineHost.Press(Number(xy[0]), Number(xy[1]));
				break;
			case "move":
				EngineHost.Move(Number(xy[0]), Number(xy[1]));
				break;
			case "release":
				EngineHost.Release(Number(xy[0]), Number(xy[1]));
				break;
			case "key":
				EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				break;
			case "gui":
				EngineHost.PressGui(arg);
				break;
			case "alert":
				if (!MobileNative.PressAlertButton(arg))
					Console.WriteLine("! no dialog button " + arg);
				break;
			case "focus":
				EngineHost.SetFocus(arg == "in");
				break;
			case "ads":
				HeyzapAds.NetworkMode = arg == "off" ? HZNetworkMode.None : arg == "skip" ? HZNetworkMode.SkipNextRewarded : HZNetworkMode.Available;
				return;
			case "state":
				PrintState();
				return;
			case "quit":
				Application.Quit();
				return;
			default:
				Console.WriteLine("! unknown command " + words[0]);
				return;
		}
		EngineHost.Frame();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void PrintState()
	{
		GameController gc = GameController.Instance;
		if (gc == null)
		{
			Console.WriteLine("state: loading");
			return;
		}
		Console.WriteLine(string.Format("state: mode={0} state={1} score={2} best={3} coin={4} level={5} snakes={6} blocks={7} lang={8} paused={9}",
			gc.currentMode, gc.currentState, gc.Score, gc.Data.bestScore, gc.Coin, gc.SnakeLevel, gc.snakes.Count,
			gc.blockHolder.blocks.Count, gc.Language, gc.IsPaused));
		List<string> panels = new List<string>();
		foreach (FieldInfo field in typeof(UI).GetFields())
		{
			UIComponent panel = field.GetValue(gc.ui) as UIComponent;
			if (panel != null && panel.Alpha > 0)
				panels.Add(field.Name);
		}
		Console.WriteLine("panels: " + string.Join(" ", panels) + (gc.ui.IsBlocked ? " blocked" : string.Empty));
	}
}
