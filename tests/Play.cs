// Test helper: a fresh player on the menu, fed the commands host/ takes, one process-wide engine.
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test drives one engine and Controller's statics, so tests never run in parallel.
/// </summary>
public static class Play
{
	static Play() { Scenes.Register(); }

	// A first run: no saved values, Controller not yet initialised, the menu loaded and started.
	public static void Fresh()
	{
		// Prefs are cleared before Controller is marked uninitialised, so its next initialisation
		// reads no saved values.
		PlayerPrefs.DeleteAll();
		NewProcess();
		// These statics outlive NewProcess. Without resetting them, a paused or battle test would
		// leak timeScale 0 or its game type.
		Controller.shouldSwitchToUpgrades = false;
		Controller.SetGameType(Constants.GameType.kGameTypeNormal);
		Time.timeScale = 1;
		// A fixed seed keeps enemy placement the same on every run.
		UnityEngine.Random.InitState(7);
		Engine.LoadScene("MenuScene");
		Program.FirstFrame();
	}

	// Controller's statics as a new start of the game finds them; saved values stay.
	public static void NewProcess()
	{
		// The field is found by name. If it is renamed, GetField returns null and every test fails
		// here.
		typeof(Controller).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	public static string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string command in commands)
			output += Program.Execute(command);
		return output;
	}

	// Clicks a menu button that starts GameScene, then plays until the camera has flown in and enemies are placed.
	public static void Start(string click = "WildPlayClicked", string button = null)
	{
		// Start("LevelButtonClicked", "LevelButton_1") sends "click LevelButtonClicked
		// LevelButton_1".
		Do("click " + click + (button == null ? string.Empty : " " + button));
		Until(() => Enemies.Length > 0);
	}

	// Level 10 with mate 1 found; the player stands far from the mate until an attacker is sent to it.
	public static void StartWithMateUnderAttack()
	{
		Controller.UpdateCurrency(9000);
		Controller.UnlockFamilyMember(1);
		Start();
		Player.transform.position = new Vector3(0, 0, 100);
		Until(() => Fed() && Game.saveTimeLabel.gameObject.activeSelf, 90);
	}

	// Keeps the player alive through a long wait.
	public static bool Fed()
	{
		// Always returns true, so it can lead a condition joined with &&.
		if (Stamina < 0.5f)
			Game.RefillEnergy();
		return true;
	}

	public static void Until(System.Func<bool> done, float seconds = 30)
	{
		// Runs at most seconds / Engine.FixedStep steps. done runs once more after the loop, so a
		// condition with side effects, as in Hunt, acts one extra time.
		for (int i = 0; i < seconds / Engine.FixedStep && !done(); i++)
			Engine.Step();
		Assert.True(done());
	}

	public static Enemy[] Enemies
	{
		// Dead enemies drop out, so indexes shift after a kill.
		get { return System.Array.FindAll(Object.FindObjectsOfType<Enemy>(), e => !e.isColliderTriggerEnemy && e.State != Constants.EnemyState.kEnemyDead); }
	}

	// Puts an enemy on the ground in front of the player.
	public static Enemy Put(Enemy enemy, float distance)
	{
		enemy.transform.position = Player.transform.position + Player.transform.forward * distance;
		return enemy;
	}

	// Kills the enemies of that type on the field, as they are placed, until done.
	public static void Hunt(Constants.EnemyType type, System.Func<bool> done)
	{
		Until(() =>
		{
			foreach (Enemy enemy in Enemies)
				if (enemy.Type == type)
					enemy.ApplyDamage(10000);
			return Fed() && done();
		}, 120);
	}

	// What the ad service and the game print, errors included, while the action runs.
	public static string Printed(System.Action action)
	{
		// Both streams are restored even when the action throws.
		System.IO.TextWriter console = System.Console.Out, errors = System.Console.Error;
		System.IO.StringWriter printed = new System.IO.StringWriter();
		System.Console.SetOut(printed);
		System.Console.SetError(printed);
		try { action(); }
		finally { System.Console.SetOut(console); System.Console.SetError(errors); }
		return printed.ToString();
	}

	public static float Stamina { get { return Game.staminaSlider.GetComponent<UISlider>().value; } }

	public static string Screen { get { return Program.Screen(); } }
	public static GameController Game { get { return GameController.SharedController(); } }
	public static KTPlayer Player { get { return Game.player; } }
}
