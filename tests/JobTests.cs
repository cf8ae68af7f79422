using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md, played through host/'s scenes.
public class JobTests
{
	public JobTests() { Play.Fresh(); }

	[Fact]
	public void Job29_AdventureInGame()
	{
		Play.Start("LevelButtonClicked", "LevelButton_1");
		Assert.Contains("label AdventureTitle: Adventure 1", Play.Screen);
		Assert.Contains("label AdventureHeading: Piglet Hunt", Play.Screen);
		Assert.False(Play.Game.CanInteract);
		Play.Do("click AdventuresPlayClicked");
		Assert.True(Play.Game.CanInteract);
		Play.Hunt(Constants.EnemyType.kEnemySmallPig, () => Play.Screen.Contains("Adventure Complete"));
		Assert.Equal(3, Controller.GetLevelStars(1));
		Assert.True(Controller.IsAdventureUnlocked(2));
		Assert.Contains("sprite Star3: Star\n", Play.Screen);
		Assert.Equal(1000 + 40 * (Controller.GetKills(10) - 1) + 300, Controller.GetCurrency());
		Play.Do("click AdventuresPlayClicked", "wait 0.1");
		Assert.Contains("label AdventureHeading: Raptor Pups", Play.Screen);
	}

	[Fact]
	public void Job30_BattleInGame()
	{
		Play.Start("Battle3Clicked");
		Enemy[] enemies = Play.Enemies;
		Assert.Equal(3, enemies.Length);
		Assert.All(enemies, e => Assert.Equal(Constants.EnemyType.kEnemyTriceratops, e.Type));
		Play.Hunt(Constants.EnemyType.kEnemyTriceratops, () => Play.Enemies.Length == 0);
		Assert.Contains("label GameOverLabel: You Won!", Play.Screen);
	}
}
