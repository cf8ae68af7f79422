/*
 * Drives the game through Play's command interface, one test per job. Each test starts from the
 * fresh menu the constructor sets up, issues clicks, stick moves, waits and key presses, then
 * checks the Screen text, Controller's saved values or live scene objects. Tests that need play
 * call Play.Start, which loads GameScene and steps the engine until enemies are placed. Longer
 * scenarios step with Play.Until, often passing Play.Fed so the player survives the wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md, played through host/'s scenes.
public class JobTests
{
	/// <summary>
	/// Play.Fresh wipes PlayerPrefs, clears Controller's initialised flag, resets the time scale
	/// and seeds the random generator with 7 before loading MenuScene, so every test starts from
	/// the same first run.
	/// </summary>
	public JobTests() { Play.Fresh(); }

	[Fact]
	public void Job01_MenuStart()
	{
		// The trailing newline pins the whole value, so a level of 10 would not pass as 1.
		Assert.Contains("label CoinsLabel: 0\n", Play.Screen);
		Assert.Contains("label LevelLabel: 1\n", Play.Screen);
	}

	[Fact]
	public void Job02_WildPlay()
	{
		Play.Do("click WildPlayClicked");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(Constants.GameType.kGameTypeNormal, Controller.GetGameType());
	}

	[Fact]
	public void Job03_Family()
	{
		Play.Do("click FamilyClicked");
		Assert.DoesNotContain("Mate1", Play.Screen);
		Play.Do("click FamilyBackClicked");
		Controller.UnlockFamilyMember(1);
		// The lay time is set 6*60+5 = 365 back. The checks expect the first egg to have become
		// Baby1 and egg 2 to be counting down; only its leading "44:5" is matched, so the last
		// digit may vary.
		Controller.SetEggLayTime(1, -6 * 60 - 5);
		Play.Do("click FamilyClicked");
		string screen = Play.Screen;
		Assert.Contains("panel: FamilyMenu", screen);
		Assert.Contains("Mate1: idle", screen);
		Assert.Contains("shown: Mate1Baby1", screen);
		Assert.Contains("shown: Mate1Egg2", screen);
		Assert.Contains("label Mate1Egg2Time: 44:5", screen);
		Assert.DoesNotContain("Mate2", screen);
		Play.Do("click FamilyBackClicked");
		Assert.DoesNotContain("FamilyMenu", Play.Screen);
	}

	[Fact]
	public void Job04_Kills()
	{
		// Two kills on type 1 and one on type 10: the menu shows TrexKills as 2, leaves
		// SmallPigKills out, and its total of 2 counts only the listed row.
		Controller.UpdateKills(1, 2);
		Controller.UpdateKills(10, 1);
		Play.Do("click KillsClicked");
		Assert.Contains("label TrexKills: 2\n", Play.Screen);
		Assert.DoesNotContain("SmallPigKills", Play.Screen);
		Assert.Contains("label TotalKills: 2\n", Play.Screen);
		Play.Do("click KillsBackClicked");
		Assert.DoesNotContain("KillsMenu", Play.Screen);
	}

	[Fact]
	public void Job05_Upgrades()
	{
		// Worked case: from 250 coins the first strength upgrade costs 100 and leaves 150. The
		// price then rises to 200 and the points read 2 of 10.
		Controller.UpdateCurrency(250);
		Play.Do("click UpgradesClicked", "click StrengthUpgradeClicked");
		Assert.Contains("label CoinsLabel: 150\n", Play.Screen);
		Assert.Contains("label StrengthPrice: 200\n", Play.Screen);
		Assert.Contains("label StrengthPoints: 2/10\n", Play.Screen);
		// With 150 coins the 200 price cannot be paid, so a popup opens and the currency stays at
		// 150.
		Play.Do("click StrengthUpgradeClicked");
		Assert.Contains("panel: UpgradesPopup", Play.Screen);
		Assert.Equal(150, Controller.GetCurrency());
		Play.Do("click UpgradesPopupClicked", "click UpgradesBackClicked");
		Assert.DoesNotContain("panel: Upgrades", Play.Screen);
	}

	[Fact]
	public void Job06_RewardedVideo()
	{
		// Two rewarded videos take a fresh save from 0 to 300 coins, and the next reward offered
		// is 400.
		Play.Do("click ShowRewardedVideo", "click ShowRewardedVideo");
		Assert.Contains("label CoinsLabel: 300\n", Play.Screen);
		Assert.Equal(400, Controller.GetRewardVideoValue());
	}

	[Fact]
	public void Job07_MoreGames()
	{
		// Play.Printed captures the console, where the interstitial reports being shown.
		Assert.Contains("Ad: interstitial shown", Play.Printed(() => Play.Do("click MoreGamesClocked")));
	}

	[Fact]
	public void Job08_HowToPlay()
	{
		Play.Do("click HowToPlayClicked");
		Assert.Contains("panel: HowToPlayMenu", Play.Screen);
		Play.Do("click HowToPlayBackClicked");
		Assert.DoesNotContain("HowToPlayMenu", Play.Screen);
	}

	[Fact]
	public void Job09_Bosses()
	{
		// With only the T-rex boss unlocked, the boss menu lists it in the death state and the
		// Spino boss idle.
		Controller.UnlockTrexBoss();
		Play.Do("click BossPressed");
		Assert.Contains("TrexBoss: death", Play.Screen);
		Assert.Contains("SpinoBoss: idle", Play.Screen);
		Play.Do("click BossBackPressed");
		Assert.DoesNotContain("BossMenu", Play.Screen);
	}

	[Fact]
	public void Job10_Adventures()
	{
		// On a fresh save, neither adventure 2 nor a button whose suffix is not a number starts a
		// game.
		Play.Do("click LevelButtonClicked LevelButton_2", "click LevelButtonClicked LevelButton_x");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Play.Do("click AdventuresBackClicked", "click LevelButtonClicked LevelButton_1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(Constants.GameType.kGameTypeAdventures, Controller.GetGameType());
		Assert.Equal(1, Controller.adventureNumber);
	}

	[Fact]
	public void Job11_Battles()
	{
		Play.Do("click BattlesBackClicked", "click Battle3Clicked");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(Constants.GameType.kGameTypeBattles, Controller.GetGameType());
		Assert.Equal(Constants.EnemyType.kEnemyTriceratops, Controller.GetBattleType());
	}

	[Fact]
	public void Job12_MenuCamera()
	{
		Play.Do("wait 1.5");
		Assert.Equal(new Vector3(0, 4, -12), Camera.main.transform.position);
		Assert.True(Camera.main.GetComponent<SmoothFollow>().enabled);
	}

	[Fact]
	public void Job13_StartOfPlay()
	{
		// One 0.02 s step after the click the loading panel is up. It is gone once enemies are
		// placed, and by then the camera sits at KTCamera.targetPos; ten more seconds place
		// further enemies.
		Play.Do("click WildPlayClicked", "wait 0.02");
		Assert.Contains("panel: LoadingPanel", Play.Screen);
		Play.Until(() => Play.Enemies.Length > 0);
		Assert.DoesNotContain("LoadingPanel", Play.Screen);
		Assert.Equal(Camera.main.GetComponent<KTCamera>().targetPos, Camera.main.transform.localPosition);
		int placed = Play.Enemies.Length;
		Play.Do("wait 10");
		Assert.True(Play.Enemies.Length > placed);
	}

	[Fact]
	public void Job14_Move()
	{
		Play.Start();
		Vector3 start = Play.Player.transform.position;
		// A small forward stick walks. A full stick forward and to the right runs, carries the
		// player over 10 units from the start and turns it to a yaw between 5 and 90 degrees.
		Play.Do("stick 0 0.3", "wait 1");
		Assert.Equal(Constants.PlayerState.kPlayerWalking, Play.Player.State);
		Play.Do("stick 0.5 1", "wait 1");
		Assert.Equal(Constants.PlayerState.kPlayerRunning, Play.Player.State);
		Assert.True(Vector3.Distance(start, Play.Player.transform.position) > 10);
		Assert.InRange(Play.Player.transform.eulerAngles.y, 5, 90);
		Play.Do("stick 0 0");
		Assert.Equal(Constants.PlayerState.kPlayerIdle, Play.Player.State);
		float yaw = Camera.main.transform.eulerAngles.y;
		Play.Do("drag 5");
		Assert.NotEqual(yaw, Camera.main.transform.eulerAngles.y);
	}

	[Fact]
	public void Job15_Attack()
	{
		Play.Start();
		Enemy enemy = Play.Enemies[0];
		// Stamina is lowered first, so the check above 0.95 after the kill shows it was restored.
		Play.Game.ApplyPlayerDamage(50);
		Play.Until(() =>
		{
			// The enemy is put back 2 units ahead before every attack; Until gives up after its
			// default 30 s.
			Play.Put(enemy, 2);
			Play.Do("click AttackClicked", "wait 0.6");
			return enemy.State == Constants.EnemyState.kEnemyDead;
		});
		Assert.True(Controller.GetKills(Play.Game.GetEnemyTypeNumber(enemy.Type)) > 0);
		Assert.True(Controller.IsTaskCompleted(1));
		Assert.True(Controller.GetCurrency() >= 1000);
		Assert.Contains("label LevelLabel: 2\n", Play.Screen);
		Assert.True(Play.Stamina > 0.95f);
		// On a machine whose locale writes decimals with a comma, the scene and the commands read 0.6 as 0.6.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE treats "." as a group separator, so a culture-bound parse would read "0.6" as 6
		// and miss the 0.6 to 0.7 s range. The culture is put back in finally for later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Play.Start("RestartClicked");
			float start = Time.time;
			Play.Do("click AttackClicked", "wait 0.6");
			Assert.InRange(Time.time - start, 0.6f, 0.7f);
			Assert.NotEqual(Constants.PlayerState.kPlayerAttacking, Play.Player.State);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void Job16_Stamina()
	{
		Play.Start();
				Play.Do("wait 1");
		Assert.True(Play.Stamina < 1);
		// 150 damage brings up the low-energy warning; a further 100 kills the player.
		Play.Game.ApplyPlayerDamage(150);
		Play.Do("wait 0.02");
		Assert.Contains("label MsgLabel: Energy Low, Hunt Now!", Play.Screen);
		Play.Game.ApplyPlayerDamage(100);
		Play.Do("wait 0.1");
		Assert.Equal(Constants.PlayerState.kPlayerDead, Play.Player.State);
		Assert.Contains("panel: GameOverPanel", Play.Screen);
	}

	[Fact]
	public void Job17_Enemies()
	{
		Play.Start();
		// Only an idle enemy that can attack is used. Placed 15 units ahead, it runs within 0.1 s,
		// attacks, and turns idle again once the player is 100 units off.
		Play.Until(() => Play.Enemies.Any(e => e.canAttack && e.State == Constants.EnemyState.kEnemyIdle));
		Enemy enemy = Play.Put(Play.Enemies.First(e => e.canAttack && e.State == Constants.EnemyState.kEnemyIdle), 15);
		Play.Do("wait 0.1");
		Assert.Equal(Constants.EnemyState.kEnemyRunning, enemy.State);
		Play.Until(() => enemy.State == Constants.EnemyState.kEnemyAttacking);
		float before = Play.Stamina;
		Play.Do("wait 1.5");
		Assert.True(before - Play.Stamina > 0.02f);
		Play.Player.transform.position += new Vector3(100, 0, 0);
		Play.Until(() => enemy.State == Constants.EnemyState.kEnemyIdle);
	}

	[Fact]
	public void Job18_PauseResume()
	{
		Play.Start();
		// Pausing sets the time scale to 0, so the 1 s wait leaves stamina unchanged.
		Play.Do("click PauseClicked");
		Assert.Equal(0, Time.timeScale);
		float stamina = Play.Stamina;
		Play.Do("wait 1");
		Assert.Contains("panel: PausePanel", Play.Screen);
		Assert.Equal(stamina, Play.Stamina);
		Play.Do("click ResumeClicked");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("PausePanel", Play.Screen);
	}

	[Fact]
	public void Job19_HomeRestartEscape()
	{
		// Restart reloads GameScene and counts one restart; Home and the Escape key both return to
		// MenuScene.
		Play.Do("click WildPlayClicked", "click RestartClicked");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(1, Controller.GetRestartCount());
		Play.Do("click HomeClicked");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Play.Do("click WildPlayClicked", "key Escape");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void Job20_CameraSwitch()
	{
		Play.Start();
		KTCamera camera = Camera.main.GetComponent<KTCamera>();
		// Each camera click toggles between KTCamera's top and normal targets; 3 s lets the camera
		// settle.
		Play.Do("click CameraClicked", "wait 3");
		Assert.Equal(camera.topTargetPos, camera.transform.localPosition);
		Play.Do("click CameraClicked", "wait 3");
		Assert.Equal(camera.targetPos, camera.transform.localPosition);
	}

	[Fact]
	public void Job21_CallForHelp()
	{
		Play.Start();
		Play.Put(Play.Enemies[0], 6);
		Play.Do("click CallClicked");
		Assert.Contains("label HelpLabel: You don't have any Family yet", Play.Screen);
		// Family member 1 is unlocked and the game restarted before calling again, and this time
		// the call sends member 1 running toward the enemy.
		Controller.UnlockFamilyMember(1);
		Play.Do("click RestartClicked");
		Play.Until(() => Play.Enemies.Length > 0);
		Play.Put(Play.Enemies[0], 6);
		Play.Do("click CallClicked");
		Assert.Contains("label HelpLabel: Help is on the Way", Play.Screen);
		Assert.Contains("family 1: run", Play.Screen);
		Play.Until(() => Play.Screen.Contains("family 1: attack"));
	}

	[Fact]
	public void Job22_FindFamily()
	{
		Play.Start();
		FamilyMember mate = Play.Player.familyMembers[0];
		// Stepping onto mate 1 unlocks it, starts its egg timer, shows Egg1 and sets it running.
		Play.Player.transform.position = mate.transform.position;
		Play.Do("wait 0.1");
		Assert.True(Controller.IsFamilyMemberUnlocked(1));
		Assert.NotEqual(0, Controller.GetEggLayTime(1));
		Assert.Contains("label MsgLabel: You found a family member!!", Play.Screen);
		Assert.Contains("shown: Egg1", Play.Screen);
		Assert.Contains("family 1: run", Play.Screen);
		// A dead enemy 1.7 units in front of the mate must print no exception. The mate keeps
		// running until it is within 2 units of home.
		Enemy dead = Play.Enemies[0];
		dead.ApplyDamage(10000);
		dead.transform.position = mate.transform.position + mate.transform.forward * 1.7f;
		Assert.DoesNotContain("Exception", Play.Printed(() => Play.Do("wait 0.1")));
		Assert.Contains("family 1: run", Play.Screen);
		Play.Until(() => Vector3.Distance(mate.transform.position, mate.homeTransform.position) < 2);
	}

	[Fact]
	public void Job23_MateUnderAttack()
	{
		Play.StartWithMateUnderAttack();
		Enemy attacker = Play.Enemies.Where(e => e.State != Constants.EnemyState.kEnemyIdle).OrderBy(e => Vector3.Distance(e.transform.position, Play.Player.familyMembers[0].transform.position)).First();
		// Killing the attacker nearest the mate sets the saved message at once, without a step.
		attacker.ApplyDamage(10000);
		Assert.Equal("Mate Saved!", Play.Game.msgLabel.text);
		Play.Do("wait 0.1");
		Assert.DoesNotContain("SaveTimeLabel", Play.Screen);
	}

	[Fact]
	public void Job24_Bosses()
	{
		// With 4000 coins and five bosses unlocked, the first boss runs at a player 20 units away
		// on z.
		Controller.UpdateCurrency(4000);
		Controller.UnlockSpinoBoss();
		Controller.UnlockParasaurolophusBoss();
		Controller.UnlockTrexBoss();
		Controller.UnlockRaptorBoss();
		Controller.UnlockTriceratopsBoss();
		Play.Start();
		Enemy boss = Play.Game.bosses[0].GetComponent<Enemy>();
		Play.Player.transform.position = boss.transform.position - new Vector3(0, 0, 20);
		Play.Do("wait 0.1");
		Assert.Equal(Constants.EnemyState.kEnemyRunning, boss.State);
		// Killing it unlocks the Pteranodon boss, and 1.1 s later the game is won.
		boss.ApplyDamage(10000);
		Assert.Equal("Boss Defeated", Play.Game.msgLabel.text);
		Assert.Equal("Task Complete:\nPteranodonBoss", Play.Game.helpLabel.text);
		Assert.True(Controller.IsPteranodonBossUnlocked());
		Play.Do("wait 1.1");
		Assert.Equal("You Won the Game", Play.Game.msgLabel.text);
		Assert.Contains("youWon", Play.Screen);
	}

	[Fact]
	public void Job25_Fire()
	{
		// Standing at (-40, 0, 40) for 0.5 s plays fire sounds and costs over 0.3 of the stamina
		// bar.
		Controller.UpdateCurrency(9000);
		Play.Start();
		float before = Play.Stamina;
		Play.Player.transform.position = new Vector3(-40, 0, 40);
		Play.Do("wait 0.5");
		Assert.Contains("sounds: fire", Play.Screen);
		Assert.True(before - Play.Stamina > 0.3f);
	}

	[Fact]
	public void Job26_Weather()
	{
		Play.Start();
		EffectsHandler effects = Object.FindObjectsOfType<EffectsHandler>()[0];
		// Fed refills stamina below half and always returns true, so it only keeps the player
		// alive. Rain comes first, lightning within 5.1 s, then within 60 s fire rain replaces the
		// rain.
		Play.Until(() => Play.Fed() && effects.rainEffects.Any(r => r.activeSelf));
		Play.Do("wait 5.1");
		Assert.True(effects.thunderAndLightening.intenseLightningCount > 0);
		Play.Until(() => Play.Fed() && !effects.rainEffects.Any(r => r.activeSelf) && effects.fireRainEffects[0].activeSelf, 60);
	}

	[Fact]
	public void Job27_TriggerPlaces()
	{
		Play.Start();
		// RaptorNest's small enemies stay idle until the player stands at (0, 0, 40), then all run
		// within 0.1 s.
		Enemy[] raptors = Object.FindObjectsOfType<EnemyCreatorPlace>().First(p => p.name == "RaptorNest").smallEnemies;
		Assert.All(raptors, r => Assert.Equal(Constants.EnemyState.kEnemyIdle, r.State));
		Play.Player.transform.position = new Vector3(0, 0, 40);
		Play.Do("wait 0.1");
		Assert.All(raptors, r => Assert.Equal(Constants.EnemyState.kEnemyRunning, r.State));
	}

	[Fact]
	public void Job28_InGameAds()
	{
		Play.Start();
		// Output is captured across the whole wait, because the ad prints only when the 5 s
		// countdown ends.
		string printed = Play.Printed(() =>
		{
			Play.Until(() => Play.Fed() && Play.Game.adShowLabel.gameObject.activeSelf, 60);
			Assert.Contains("label AdShowLabel: Ad will be shown in 5 seconds", Play.Screen);
			Play.Do("wait 5.1");
		});
		Assert.Contains("Ad: interstitial shown during game play", printed);
		Assert.DoesNotContain("AdShowLabel", Play.Screen);
	}

	[Fact]
	public void Job29_AdventureInGame()
	{
		Controller.CompleteTask(1);
		Play.Start("LevelButtonClicked", "LevelButton_1");
		Assert.Contains("label AdventureTitle: Adventure 1", Play.Screen);
		Assert.Contains("label AdventureHeading: Piglet Hunt", Play.Screen);
		// Play is blocked on adventure 1's intro until its play button is clicked.
		Assert.False(Play.Game.CanInteract);
		Play.Do("click AdventuresPlayClicked");
		Assert.True(Play.Game.CanInteract);
		Play.Hunt(Constants.EnemyType.kEnemySmallPig, () => Play.Screen.Contains("Adventure Complete"));
		Assert.Equal(3, Controller.GetLevelStars(1));
		Assert.True(Controller.IsAdventureUnlocked(2));
		Assert.Contains("sprite Star3: Star\n", Play.Screen);
		// Coins equal 40 per small pig kill (type 10) plus 300, counted from the fresh save's 0.
		Assert.Equal(40 * Controller.GetKills(10) + 300, Controller.GetCurrency());
		Play.Do("click AdventuresPlayClicked", "wait 0.1");
		Assert.Contains("label AdventureHeading: Raptor Pups", Play.Screen);
	}

	[Fact]
	public void Job30_BattleInGame()
	{
		// battleEnemyCount is static and Play.Fresh does not reset it, so finally puts it back to
		// 3.
		Controller.battleEnemyCount = 6;
		try
		{
			Play.Start("Battle3Clicked");
			Assert.Equal(6, Play.Enemies.Length);
		}
		finally { Controller.battleEnemyCount = 3; }
		// Restart keeps battle 3, which places 3 triceratops; killing them all wins.
		Play.Start("RestartClicked");
		Enemy[] enemies = Play.Enemies;
		Assert.Equal(3, enemies.Length);
		Assert.All(enemies, e => Assert.Equal(Constants.EnemyType.kEnemyTriceratops, e.Type));
		Play.Hunt(Constants.EnemyType.kEnemyTriceratops, () => Play.Enemies.Length == 0);
		Assert.Contains("label GameOverLabel: You Won!", Play.Screen);
	}

	[Fact]
	public void Job31_UpgradesFromGame()
	{
		Play.Start();
		Play.Do("click UpgradesClicked", "wait 0.1");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Contains("panel: UpgradesMenu", Play.Screen);
		// Arriving from the game opens the upgrades menu and clears the switch flag.
		Assert.False(Controller.shouldSwitchToUpgrades);
	}

	[Fact]
	public void Job32_DeadEnemiesReturnToThePool()
	{
		Play.Start();
		// A killed enemy in front of the player stays active. Once the player turns 180 degrees it
		// is deactivated and free for reuse.
		Enemy enemy = Play.Put(Play.Enemies[0], 6);
		enemy.ApplyDamage(10000);
		Play.Do("wait 0.1");
		Assert.True(enemy.gameObject.activeSelf);
		Play.Player.transform.Rotate(0, 180, 0);
		Play.Do("wait 0.1");
		Assert.False(enemy.gameObject.activeSelf);
		Assert.True(enemy.IsFree());
	}
}
