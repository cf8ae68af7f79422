// Test helper: a fresh player on the menu, fed the commands host/ takes, one process-wide engine.
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static Play() { Scenes.Register(); }

	// A first run: no saved values, Controller not yet initialised, the menu loaded and started.
	public static void Fresh()
	{
		PlayerPrefs.DeleteAll();
		NewProcess();
		Controller.shouldSwitchToUpgrades = false;
		Controller.SetGameType(Constants.GameType.kGameTypeNormal);
		Time.timeScale = 1;
		Engine.LoadScene("MenuScene");
		Engine.Step();
	}

	// Controller's statics as a new start of the game finds them; saved values stay.
	public static void NewProcess()
	{
		typeof(Controller).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	public static string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string command in commands)
			output += Program.Execute(command);
		return output;
	}

	public static string Screen { get { return Program.Screen(); } }
	public static GameController Game { get { return GameController.SharedController(); } }
	public static KTPlayer Player { get { return Game.player; } }
}
