/*
 * Checks the values Controller keeps: starting values, upgrade prices and points, level against
 * coins, kill counts, adventure unlocks and stars, boss unlocks, egg times and the reward video
 * value. xUnit creates a new instance for each test, so the constructor's Play.Fresh runs before
 * every one. Only the first test also calls Play.NewProcess and Controller.Init, to check what
 * carries over.
 */
using Xunit;

public class ControllerTests
{
	public ControllerTests() { Play.Fresh(); }

	[Fact]
	public void FirstRunSetsStartingValuesOnce()
	{
		// The expected starting values are strength 1, speed 15, speed upgrade price 100 and
		// reward video value 100.
		Assert.Equal(1, Controller.GetStrengthPoints());
		Assert.Equal(15, Controller.GetSpeed());
		Assert.Equal(100, Controller.GetSpeedUpgradePrice());
		Assert.Equal(100, Controller.GetRewardVideoValue());
		Controller.UpdateSpeed();
		// After one speed upgrade, a new process followed by Init must keep speed 17 and price 200
		// rather than restoring 15 and 100, so the starting values are set only once.
		Play.NewProcess();
		Controller.Init();
		Assert.Equal(17, Controller.GetSpeed());
		Assert.Equal(200, Controller.GetSpeedUpgradePrice());
	}

	[Fact]
	public void UpgradePricesDoubleAndPointsStopAtTen()
	{
		for (int i = 0; i < 12; i++)
			Controller.UpdateStamina();
		// Twelve upgrades double the price twelve times, to 100 << 12 = 409600, while the points
		// stop at 10.
		Assert.Equal(100 << 12, Controller.GetStaminaUpgradePrice());
		Assert.Equal(10, Controller.GetStaminaPoints());
	}

	[Fact]
	public void LevelFollowsTotalCoinsAndSpendingDoesNotLowerIt()
	{
		Assert.Equal(1, Controller.GetLevel());
		// Level is expected to follow the 2500 coins earned, giving 3, not the 500 left after 2000
		// is spent.
		Controller.UpdateCurrency(2500);
		Controller.UpdateCurrency(-2000);
		Assert.Equal(500, Controller.GetCurrency());
		Assert.Equal(3, Controller.GetLevel());
	}

	[Fact]
	public void KillsCountPerTypeAndTotalCountsTypesOneToNine()
	{
		Controller.UpdateKills(1, 2);
		Controller.UpdateKills(9, 1);
		Controller.UpdateKills(10, 5);
		Assert.Equal(2, Controller.GetKills(1));
		Assert.Equal(5, Controller.GetKills(10));
		// The total is 2 + 1 from types 1 and 9. The 5 kills of type 10 are kept, but they are not
		// counted in it.
		Assert.Equal(3, Controller.GetTotalKills());
	}

	[Fact]
	public void AdventuresUnlockInTurnAndKeepTheirStars()
	{
		Assert.True(Controller.IsAdventureUnlocked(1));
		Assert.False(Controller.IsAdventureUnlocked(2));
		// Unlocking adventure 2 again after giving it 3 stars must not reset the stars.
		Controller.UnlockAdventure(2);
		Controller.SetAventureStars(2, 3);
		Controller.UnlockAdventure(2);
		Assert.True(Controller.IsAdventureUnlocked(2));
		Assert.Equal(3, Controller.GetLevelStars(2));
	}

	[Fact]
	public void GameWonIsTakenOnceBySixthBossUnlock()
	{
		Controller.UnlockSpinoBoss();
		Controller.UnlockParasaurolophusBoss();
		Controller.UnlockTrexBoss();
		Controller.UnlockRaptorBoss();
		Controller.UnlockTriceratopsBoss();
		Assert.False(Controller.IsGameWon());
		Controller.UnlockPteranodonBoss();
		// The test expects IsGameWon to be false both after five boss unlocks and after the sixth.
		Assert.False(Controller.IsGameWon());
	}

	[Fact]
	public void EggsHatchAfterTheirOwnTimes()
	{
		Controller.SetEggLayTime(1);
		Controller.SetEggLayTime(3, -100);
		// Egg 1 should hatch 6 * 60 after its lay time. Egg 3, laid with -100, should hatch 30 *
		// 60 - 100 from now, with two units of slack for the clock moving between the calls.
		Assert.Equal(Controller.GetEggLayTime(1) + 6 * 60, Controller.GetEggHatchTime(1));
		Assert.InRange(Controller.GetEggHatchTime(3) - Controller.GetCurrentTime(), 30 * 60 - 102, 30 * 60 - 100);
		Assert.False(Controller.GetEggHatched(1));
		Controller.SetEggHatched(1);
		Assert.True(Controller.GetEggHatched(1));
	}

	[Fact]
	public void RewardVideoValueStepsUpToOneThousand()
	{
		// Each call adds 200 until the value reaches 1000, and further calls leave it at 1000.
		int[] steps = { 200, 400, 600, 800, 1000, 1000 };
		foreach (int step in steps)
		{
			Controller.UpdateRewardVideoValue();
			Assert.Equal(step, Controller.GetRewardVideoValue());
		}
	}
}
