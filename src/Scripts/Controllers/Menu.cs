/*
 * Drives the main menu screen: each public method is a button handler that shows or hides one
 * panel by toggling its GameObject and then refreshes that panel's labels from the static
 * Controller. Start initialises Controller before any value is read, and opens the upgrades panel
 * when Controller.shouldSwitchToUpgrades is set. The play handlers write the game type, plus the
 * adventure number or battle type, to Controller before loading GameScene. Upgrades and rewarded
 * videos change the currency through Controller and then refresh the currency and level labels.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	public GameObject familyMenu;
	public GameObject killsMenu;
	public GameObject upgradesMenu;
	public GameObject upgradesPopup;
	public GameObject adventuresMenu;
	public GameObject battlesMenu;
	public GameObject howToPlayMenu;
	public GameObject bossMenu;
	
	public FamilyPanel familyPanel;
	public BossScript bossScript;
	
	public UILabel currencyLabel;
	public UILabel levelLabel;
	public UILabel totalKillsLabel;
	public UILabel[] killsLabels;
	
	public UILabel strengthPriceLabel;
	public UILabel speedPriceLabel;
	public UILabel staminaPriceLabel;
	public UILabel strengthPointsLabel;
	public UILabel speedPointsLabel;
	public UILabel staminaPointsLabel;
	
	#region Unity Core
	//
	// Use this for initialization
	//
	void Start ()
	{
		// Called first so that Controller is set up before UpdateCurrencyLabels reads the currency
		// and level from it.
		Controller.Init();
		
		UpdateCurrencyLabels();
		
		// Passing true makes ShowUpgradesMenu clear this flag, so the upgrades panel opens on this
		// one visit to the menu and not on later ones.
		if(Controller.shouldSwitchToUpgrades)
		{
			ShowUpgradesMenu(true);
		}
	}
	#endregion
	
	#region Play
	public void StartWildPlay()
	{
		LoadGame(Constants.GameType.kGameTypeNormal);
	}
	
	//
	// Only an unlocked adventure starts
	//
	public void LoadAdventure(int num)
	{
		// Because of &&, the unlock check runs only for numbers up to maxAdventures; for example,
		// maxAdventures + 1 returns at once without calling IsAdventureUnlocked, and no scene
		// loads.
		if(num <= Controller.maxAdventures && Controller.IsAdventureUnlocked(num))
		{
			Controller.adventureNumber	= num;
			
			LoadGame(Constants.GameType.kGameTypeAdventures);
		}
	}
	
	//
	// A battle against the given enemy type
	//
	public void LoadBattle(Constants.EnemyType type)
	{
		Controller.SetBattleType(type);
		
		LoadGame(Constants.GameType.kGameTypeBattles);
	}
	
	void LoadGame(Constants.GameType type)
	{
		// The type is stored in the static Controller, which outlives the scene change, before
		// GameScene is requested.
		Controller.SetGameType(type);
		
		Application.LoadLevel("GameScene");
	}
	
	public void HideAdventuresMenu()
	{
		adventuresMenu.SetActive(false);
	}
	
	public void HideBattlesMenu()
	{
		battlesMenu.SetActive(false);
	}
	#endregion
	
	#region Family
	public void ShowFamilyMenu()
	{
		familyMenu.SetActive(true);
		
		// The panel's work is paired: it starts here once the menu is active, and CancelUpdate in
		// HideFamilyMenu stops it before the menu is hidden.
		familyPanel.CheckForVisibleMembers();
	}
	
	public void HideFamilyMenu()
	{
		familyPanel.CancelUpdate();
		
		familyMenu.SetActive(false);
	}
	#endregion
	
	#region Kills
	public void ShowKillsMenu()
	{
		killsMenu.SetActive(true);
		
		// Label i shows the kills for number i+1, so the array order must match those numbers;
		// with three labels, GetKills(1), GetKills(2) and GetKills(3) fill killsLabels[0..2].
		for(int i=0; i < killsLabels.Length; i++)
		{
			killsLabels[i].text		= Controller.GetKills(i+1).ToString();
		}
		
		totalKillsLabel.text		= Controller.GetTotalKills().ToString();
	}
	
	public void HideKillsMenu()
	{
		killsMenu.SetActive(false);
	}
	#endregion
	
	#region Upgrades
	//
	// Opens the upgrades, from the game when it asked for them
	//
	public void ShowUpgradesMenu(bool fromGame)
	{
		if(fromGame)
			Controller.shouldSwitchToUpgrades	= false;
		
		upgradesMenu.SetActive(true);
		
		UpdateUpgrades();
	}
	
	public void HideUpgradesMenu()
	{
		upgradesMenu.SetActive(false);
	}
	
	public void HideUpgradesPopup()
	{
		upgradesPopup.SetActive(false);
	}
	
	public void UpgradeStength()
	{
		// The points and price are read before paying; the stat rises only after PayForUpgrade has
		// taken the coins, and UpdateUpgrades then shows the new price and points.
		if(PayForUpgrade(Controller.GetStrengthPoints(), Controller.GetStrengthUpgradePrice()))
		{
			Controller.UpdateStrength();
			
			UpdateUpgrades();
		}
	}
	
	public void UpgradeSpeed()
	{
		if(PayForUpgrade(Controller.GetSpeedPoints(), Controller.GetSpeedUpgradePrice()))
		{
			Controller.UpdateSpeed();
			
			UpdateUpgrades();
		}
	}
	
	public void UpgradeStamina()
	{
		if(PayForUpgrade(Controller.GetStaminaPoints(), Controller.GetStaminaUpgradePrice()))
		{
			Controller.UpdateStamina();
			
			UpdateUpgrades();
		}
	}
	
	//
	// Pays the price when the points are below 10, else shows the upgrades popup when the coins are too few
	//
	bool PayForUpgrade(int points, int price)
	{
		// 10 is the same cap shown as "/10" in UpdateUpgrades; at the cap nothing is charged and
		// no popup opens.
		if(points >= 10)
			return false;
		
		// For example, with 40 coins and a price of 50 the popup opens and nothing is paid; with
		// exactly 50 coins the purchase goes through and leaves 0.
		if(Controller.GetCurrency() < price)
		{
			upgradesPopup.SetActive(true);
			
			return false;
		}
		
		// The price is passed as a negative amount to subtract it; the currency labels are
		// refreshed here because the upgrade methods refresh only the upgrade labels.
		Controller.UpdateCurrency(-price);
		
		UpdateCurrencyLabels();
		
		return true;
	}
	
	void UpdateUpgrades()
	{
		strengthPriceLabel.text		= Controller.GetStrengthUpgradePrice().ToString();
		speedPriceLabel.text		= Controller.GetSpeedUpgradePrice().ToString();
		staminaPriceLabel.text		= Controller.GetStaminaUpgradePrice().ToString();
		
		strengthPointsLabel.text	= Controller.GetStrengthPoints()+"/10";
		speedPointsLabel.text		= Controller.GetSpeedPoints()+"/10";
		staminaPointsLabel.text		= Controller.GetStaminaPoints()+"/10";
	}
	#endregion
	
	#region Ads
	//
	// A watched video pays the reward, and the next one is larger
	//
	public void ShowRewardedVideo()
	{
		if(AdManager.ShowRewardedVideo())
		{
			// The reward is paid at its current value before UpdateRewardVideoValue changes it, so
			// these two calls must stay in this order; when the video call returns false, nothing
			// is paid.
			Controller.UpdateCurrency(Controller.GetRewardVideoValue());
			
			Controller.UpdateRewardVideoValue();
			
			UpdateCurrencyLabels();
		}
	}
	#endregion
	
	#region HowToPlay
	public void ShowHowToPlayMenu()
	{
		howToPlayMenu.SetActive(true);
	}
	
	public void HideHowToPlayMenu()
	{
		howToPlayMenu.SetActive(false);
	}
	#endregion
	
	#region Boss
	public void ShowBossMenu()
	{
		bossMenu.SetActive(true);
		
		bossScript.UpdateAnimations();
	}
	
	public void HideBossMenu()
	{
		bossMenu.SetActive(false);
	}
	#endregion
	
	/// <summary>
	/// Shared by Start, PayForUpgrade and ShowRewardedVideo, the places in this class where the
	/// currency can change.
	/// </summary>
	void UpdateCurrencyLabels()
	{
		currencyLabel.text		= Controller.GetCurrency().ToString();
		levelLabel.text			= Controller.GetLevel().ToString();
	}
}
