using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Player does, on a data folder of its own, and drives it frame by frame.
/// </summary>
public abstract class GameTest : IDisposable
{
	public static readonly DateTime FirstDay = new DateTime(2026, 1, 1);

	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> logs = new List<string>();

	protected GameController Game { get { return GameController.Instance; } }
	protected UI Ui { get { return Game.ui; } }

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
	}

	/// <summary>
	/// Launches the game (again, keeping saved data) some hours after the first day and waits for the
	/// home screen.
	/// </summary>
	protected void Launch(double hoursLater = 0)
	{
		EngineHost.Reset();
		ResetStatics();
		EngineHost.StartDate = FirstDay.AddHours(hoursLater);
		Application.logMessageReceived += (message, stackTrace, type) => logs.Add(message);
		SceneManager.Scenes[GameScene.MAIN_SCENE] = GameScene.BuildMain;
		GameScene.BuildLoader();
		Wait(6);
	}

	protected void Wait(float seconds)
	{
		EngineHost.Run(seconds);
	}

	protected void Tap(string path, int index = 0)
	{
		Assert.True(EngineHost.Tap(path, index), "nothing to tap at " + path);
		EngineHost.Frame();
	}

	/// <summary>
	/// A finger swipe across mid-screen, then the frame in which the shop notices the page change.
	/// </summary>
	protected void Swipe(float fromX, float toX)
	{
		EngineHost.Press(fromX, 1000);
		EngineHost.Frame();
		EngineHost.Move(toX, 1000);
		EngineHost.Frame();
		EngineHost.Release(toX, 1000);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	/// <summary>
	/// Play from the home screen, through the countdown, to the launched snake.
	/// </summary>
	protected void StartNormalGame()
	{
		Tap("homeUI/playButton");
		Wait(4);
		Assert.Equal(GameState.Playing, Game.currentState);
	}

	protected bool Logged(string text)
	{
		return logs.Exists(line => line.Contains(text));
	}

	/// <summary>
	/// The game's own statics outlive a scene; a new launch starts them afresh as a new process would.
	/// </summary>
	static void ResetStatics()
	{
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
		typeof(PurchaseManager).GetField("m_StoreController", flags).SetValue(null, null);
		typeof(PurchaseManager).GetField("m_StoreExtensionProvider", flags).SetValue(null, null);
		ValidationManager.OnVerifyStart = null;
		ValidationManager.OnVerifyComplete = null;
		ValidationManager.OnVerifyError = null;
		((IDictionary)typeof(DelayedCaller).GetField("callers", flags).GetValue(null)).Clear();
	}

	public void Dispose()
	{
		Exception error = EngineHost.LastException;
		EngineHost.Reset();
		if (Directory.Exists(dataPath))
			Directory.Delete(dataPath, true);
		Assert.Null(error);
	}
}
