/*
 * Checks engine behaviour the game scripts depend on: spawned enemies keep their child parts and
 * stand on the ground, the attack reaches only nearby enemies, and a restart replaces the shared
 * GameController.
 */
using UnityEngine;
using Xunit;

// The engine stand-in as the first commit's scripts rest on it.
public class RuntimeTests
{
	public RuntimeTests() { Play.Fresh(); }

	[Fact]
	public void GeneratedEnemiesKeepTheirOwnPartsAndLandOnTheTerrain()
	{
		Play.Start();
		Enemy[] placed = Play.Enemies;
		Assert.NotEmpty(placed);
		foreach (Enemy enemy in placed)
		{
			Assert.Equal(enemy.transform, enemy.model.transform.parent);
			Assert.Equal(enemy.transform, enemy.lineCastEnd.parent);
			Assert.Equal(enemy, enemy.model.GetComponent<EnemyRenderer>().parent);
			Assert.Equal(0, enemy.transform.position.y, 3);
		}
	}

	[Fact]
	public void AttackHitsEnemiesWithinFourUnitsOnly()
	{
		Play.Start();
		Enemy near = Play.Enemies[0], far = Play.Enemies[1];
		// The near enemy is placed 4 units straight ahead and takes damage; the one at 14 stays at
		// full health.
		near.transform.position = Play.Player.transform.TransformPoint(new Vector3(0, 0, 4));
		far.transform.position = Play.Player.transform.TransformPoint(new Vector3(0, 0, 14));
		Play.Do("click AttackClicked");
		Assert.True(near.energyBar.valueCurrent < near.maxHealth);
		Assert.Equal(far.maxHealth, far.energyBar.valueCurrent);
	}

	[Fact]
	public void ReloadHandsTheNewGameController()
	{
		Play.Start();
		GameController old = Play.Game;
		Play.Do("click RestartClicked", "wait 0.1");
		// Unity's overloaded == makes a destroyed object equal null, and its bool conversion is
		// true only for a live one.
		Assert.True(old == null);
		Assert.True(Play.Game);
		Assert.Equal("GameScene", Application.loadedLevelName);
	}
}
