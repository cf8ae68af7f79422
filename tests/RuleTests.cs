using UnityEngine;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests
{
	public RuleTests() { Play.Fresh(); }

	[Fact]
	public void StaminaOutFailsTheAdventureAndLosesTheBattle()
	{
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
}
