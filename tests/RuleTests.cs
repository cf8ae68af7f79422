/*
 * Covers the branches and limits the jobs rely on: failing and losing on zero stamina, enemy
 * placement at low level, colour thresholds of the stamina and health bars, egg hatching, the
 * guards on calling for help, the cap on upgrade points, and a mate's death when the save time
 * runs out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests
{
	public RuleTests() { Play.Fresh(); }

	[Fact]
	public void StaminaOutFailsTheAdventureAndLosesTheBattle()
	{
		// Zero stamina fails adventure 1 with an empty first star and leaves adventure 2 locked;
		// in battle 1 it shows the loss text.
		Play.Start("LevelButtonClicked", "LevelButton_1");
		Play.Do("click AdventuresPlayClicked");
		Play.Game.ApplyPlayerDamage(10000);
		Play.Do("wait 0.1");
		Assert.Contains("label AdventureTitle: Adventure Failed", Play.Screen);
		Assert.Contains("sprite Star1: Star_Background", Play.Screen);
		Assert.False(Controller.IsAdventureUnlocked(2));
		Play.Do("click HomeClicked");
		Play.Start("Battle1Clicked");
		Play.Game.ApplyPlayerDamage(10000);
		Play.Do("wait 0.1");
		Assert.Contains("label GameOverLabel: You Lost, Try Again", Play.Screen);
	}

	[Fact]
	public void BelowLevelFiveOnlySmallTypesArePlacedThreeToFiveAtATime()
	{
		// A fresh save is at level 1, so 3 to 5 enemies are placed, and after 30 s only small
		// types are present.
		Play.Start();
		Constants.EnemyType[] small = { Constants.EnemyType.kEnemySmallPig, Constants.EnemyType.kEnemySmallRaptor, Constants.EnemyType.kEnemyRabbit, Constants.EnemyType.kEnemyBirdDino, Constants.EnemyType.kEnemyPig };
		Assert.InRange(Play.Enemies.Length, 3, 5);
		Play.Do("wait 30");
		Assert.All(Play.Enemies, e => Assert.Contains(e.Type, small));
	}

	[Fact]
	public void StaminaBarTurnsYellowThenRedAndRefillsGreen()
	{
		Play.Start();
		UISprite overlay = Play.Game.staminaSlider.overlaySprite;
		// 132 damage turns the bar yellow and 162 in all turns it red; a refill makes it green and
		// the player idle.
		Play.Game.ApplyPlayerDamage(132);
		Play.Do("wait 0.02");
		Assert.Equal(Color.yellow, overlay.color);
		Play.Game.ApplyPlayerDamage(30);
		Play.Do("wait 0.02");
		Assert.Equal(Color.red, overlay.color);
		Play.Game.RefillEnergy();
		Play.Do("wait 0.02");
		Assert.Equal(Color.green, overlay.color);
		Assert.Equal(Constants.PlayerState.kPlayerIdle, Play.Player.State);
	}

	[Fact]
	public void EggCountdownEndsInAHatchAndTheNextEgg()
	{
		Controller.UnlockFamilyMember(1);
		// A lay time of 358 back leaves Egg1 at 00:01. Three seconds later it has hatched and egg
		// 2 has been laid.
		Controller.SetEggLayTime(1, -(6 * 60 - 2));
		Play.Do("click FamilyClicked");
		Assert.Contains("label Mate1Egg1Time: 00:01", Play.Screen);
		Play.Do("wait 3");
		Assert.True(Controller.GetEggHatched(1));
		Assert.NotEqual(0, Controller.GetEggLayTime(2));
		Assert.Contains("shown: Mate1Baby1", Play.Screen);
		Assert.Contains("label Mate1Egg2Time: 44:5", Play.Screen);
	}

	[Fact]
	public void EnemyHealthBarTurnsYellowAtThirtyAndRedAtTenPercent()
	{
		Play.Start();
		Enemy enemy = Play.Enemies[0];
		EnergyBarToolkit.FilledRendererUGUI bar = enemy.energyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
		Assert.Equal(Color.green, bar.spriteBarColor);
		// Three quarters of max health in damage leaves about 25%, under the 30% mark. A fifth
		// more leaves about 5%, under 10%, and the enemy is still alive.
		enemy.ApplyDamage(enemy.maxHealth * 3 / 4);
		Assert.Equal(Color.yellow, bar.spriteBarColor);
		enemy.ApplyDamage(enemy.maxHealth / 5);
		Assert.Equal(Color.red, bar.spriteBarColor);
		Assert.NotEqual(Constants.EnemyState.kEnemyDead, enemy.State);
	}

	[Fact]
	public void CallForHelpSaysNothingWithoutAnEnemyOrWhenDead()
	{
		Play.Start();
		// No enemy near the player, or a dead player, means no help label at all.
		Play.Player.transform.position = new Vector3(300, 0, 300);
		Play.Do("click CallClicked");
		Assert.DoesNotContain("HelpLabel", Play.Screen);
		Play.Put(Play.Enemies[0], 6);
		Play.Player.Die();
		Play.Do("click CallClicked");
		Assert.DoesNotContain("HelpLabel", Play.Screen);
	}

	[Fact]
	public void UpgradePointsStopAtTen()
	{
		// Of 12 clicks only 9 are charged, raising points from 1 to 10. Prices double from 100:
		// 100+200+…+25600 = 100*511 = 51100.
		Controller.UpdateCurrency(1000000);
		Play.Do("click UpgradesClicked");
		for (int i = 0; i < 12; i++)
			Play.Do("click SpeedUpgradeClicked");
		Assert.Contains("label SpeedPoints: 10/10\n", Play.Screen);
		Assert.Equal(1000000 - 100 * 511, Controller.GetCurrency());
	}

	[Fact]
	public void MateIsKilledWhenTheSaveTimeRunsOut()
	{
		Play.StartWithMateUnderAttack();
		Play.Player.transform.position = new Vector3(0, 0, 40);
		// Reflection sets the private saveTime to 1, so the countdown runs out within the 1.1 s
		// wait.
		typeof(GameController).GetField("saveTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Play.Game, 1f);
		Play.Do("wait 1.1");
		Assert.False(Play.Game.saveTimeLabel.gameObject.activeSelf);
		Assert.Equal("Mate Killed", Play.Game.msgLabel.text);
		Assert.True(Controller.IsFamilyMemberKilled(1));
		Assert.Contains("family 1: death", Play.Screen);
	}
}
