/*
 * Holds the button handlers for the main menu, each handing off to an assigned Menu component.
 * They open and close submenus, buy upgrades, and start wild play, adventures or boss battles.
 * Only LevelButtonClicked has logic of its own: it reads the adventure number from the pressed
 * button's name.
 */
using UnityEngine;

public class MenuClickHandler : MonoBehaviour
{
		/// <summary>
		/// Must be set in the Inspector, because every handler except MoreGamesClocked and
		/// ShowRewardedVideo's target calls through it.
		/// </summary>
		public Menu menu;

		void Start ()
		{
	
		}
	
		public void WildPlayClicked ()
		{
				menu.StartWildPlay ();
		}

		public void FamilyClicked ()
		{
				menu.ShowFamilyMenu ();
		}

		public void MoreGamesClocked ()
		{
			AdManager.ShowInterstial ();
		}
	
		public void KillsClicked ()
		{
				menu.ShowKillsMenu ();
		}

		public void UpgradesClicked ()
		{
				menu.ShowUpgradesMenu (false);
		}

		public void BattlesBackClicked ()
		{
				menu.HideBattlesMenu ();
		}
	
		public void FamilyBackClicked ()
		{
				menu.HideFamilyMenu ();
		}
	
		public void KillsBackClicked ()
		{
				menu.HideKillsMenu ();
		}
	
		public void AdventuresBackClicked ()
		{
				menu.HideAdventuresMenu ();
		}
	
		public void UpgradesBackClicked ()
		{
				menu.HideUpgradesMenu ();
		}
	
		public void StrengthUpgradeClicked ()
		{
				menu.UpgradeStength ();
		}
	
		public void SpeedUpgradeClicked ()
		{
				menu.UpgradeSpeed ();
		}
	
		public void StaminaUpgradeClicked ()
		{
				menu.UpgradeStamina ();
		}
	
		public void LevelButtonClicked ()
		{
				// UIButton.current is the button whose click is being handled, so this only works
				// when it is called from a button's click event.
				string name = UIButton.current.name;
				int num = 0;
				string digit = string.Empty;
				// A 14-character name carries a two-digit number at its end; a name of any other
				// length carries one digit. For example, a 14-character name ending in "12" yields
				// 12, and a name ending in "7" yields 7. If parsing fails, TryParse leaves num at
				// 0.
				if (name.Length == 14) {
						digit = name.Substring (name.Length - 2, 2);
				} else {
						digit = name.Substring (name.Length - 1, 1);
				}
				int.TryParse (digit, out num);
						
				menu.LoadAdventure (num);

		}
	
		public void Battle1Clicked ()
		{
				// Battle buttons 1 to 6 map to the first six enemy types after kEnemyNone, in enum
				// order.
				menu.LoadBattle (Constants.EnemyType.kEnemyPteranodon);
		}
	
		public void Battle2Clicked ()
		{
				menu.LoadBattle (Constants.EnemyType.kEnemyParasaurolophus);
		}
	
		public void Battle3Clicked ()
		{
				menu.LoadBattle (Constants.EnemyType.kEnemyTriceratops);
		}
	
		public void Battle4Clicked ()
		{
				menu.LoadBattle (Constants.EnemyType.kEnemySpinosarurus);
		}
	
		public void Battle5Clicked ()
		{
				menu.LoadBattle (Constants.EnemyType.kEnemyTrex);
		}
	
		public void Battle6Clicked ()
		{
				menu.LoadBattle (Constants.EnemyType.kEnemyRaptor);
		}

		public void UpgradesPopupClicked ()
		{
				menu.HideUpgradesPopup ();
		}

		public void ShowRewardedVideo ()
		{
				menu.ShowRewardedVideo ();
		}
	
		public void HowToPlayClicked ()
		{
				menu.ShowHowToPlayMenu ();
		}
	
		public void HowToPlayBackClicked ()
		{
				menu.HideHowToPlayMenu ();
		}


		public void BossPressed ()
		{
				menu.ShowBossMenu ();
		}
	
		public void BossBackPressed ()
		{
				menu.HideBossMenu ();
		}
	
}
