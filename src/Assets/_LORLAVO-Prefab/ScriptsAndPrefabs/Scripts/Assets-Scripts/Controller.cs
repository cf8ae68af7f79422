/*
 * Persists player progress as integers through KTPlayerPrefs and keeps run-wide state in static
 * fields. Every stored number passes through SetValue and GetValue, and the code treats 0 as "not
 * set". Flags are written as any non-zero marker, and per-item keys are built by appending the
 * item number, and for some keys hash codes, to a fixed base key. Init must run first, since on a
 * first run it seeds the starting stats and upgrade prices. Unlocking a boss or family member runs
 * a check that, only once, asks GameController to announce that all six bosses are down.
 */
using UnityEngine;
using Mad.Inventory;
using System;

public static class Controller
{
		/// <summary>
		/// Init sets both flags to false on Android and iOS; elsewhere they keep the default false
		/// unless other code writes them.
		/// </summary>
		public static bool isProVersion;
		public static bool canPlayStartingAd;
		/// <summary>
		/// A 1-based index into adventuresData, read by GetAdventuresData; it must lie between 1
		/// and 12.
		/// </summary>
		public static int adventureNumber;
		public static bool shouldSwitchToUpgrades;
	
		/// <summary>
		/// Guards Init so that its body, including AdManager.Init and the first-run seeding, runs
		/// once per process.
		/// </summary>
		private static bool isInitialized;

		/// <summary>
		/// Fixed persistence keys. Changing any one of them makes the value already saved under the
		/// old key read as 0.
		/// </summary>
		private static string strengthKey = "Sqwedas";
		private static string speedKey = "Spdddasdsadas";
		private static string staminaKey = "St;sadlwpadoasp";

		private static string firstRunKey = "Frjasdksajdaskjkj";

		private static string killsKey = "Kkalsdklasdkasl";
		private static string currencyKey = "Mlksdlasksalklk";
		private static string totalCurrencyKey = "Tkasldasjdasj";

		private static string strengthUpgradePrice = "Spdasl;dsalksadkl";
		private static string speedUpgradePrice = "St;dsalksadkl";
		private static string staminaUpgradePrice = "Sm;dsalksadkl";
		private static string rainKey = "Rkawldsak";
		private static string playerAttackKey = "PAalsdkasldjsa";
		private static string dayTimeKey = "dKTlwadjkasjaskjd";

		private static string levelKey = "Llaskdladaslj";
		private static string combinationKey = "CKsakdlaslx;;;;";
		private static string gamePlayCountKey = "GPKaldlwl;llk";
		private static string restartCountKey = "RSdkasldlPKaldlwl;llk";

		private static string rewardVideoKey = "RVKlasdpqwell;;l;l";
		
		private static string familyKey = "FLKasdpwpwoeop";
		private static string familyDeathKey = "fDDLKSalsdalsk";
		
		private static string spinoBossKey = "CBSKLaskdlaskdk";
		private static string parasaurolophusBossKey = "BBlksldkasldksaldkaslk";
		private static string trexBossKey = "BBKLwadk2lqekwqleqleqweqwe223";
		private static string raptorBossKey = "HBKLSDapwodqpweopqwowqpeo";
		private static string triceratopsBossKey = "BKLSDlsdlaksdask";
		private static string pteranodonBossKey = "PKLdkaslewopwqo";

		private static string gameWonKey = "GEWLEKW";

		private static string startClipKey = "SCKLskdalsk";
		private static string attackClipKey = "ACLKasldkldksl";
		private static string taskKey = "TKldkaskdlskeowqpop-0-";
		private static string miniTaskKey = "MTKldkaskdlskeowqpop-0-";

		private static string eggTimeKey = "E!3pdf4oplekr";
		private static string eggHatchKey = "EHLSKdas;ld;l";
		private static string eggHatchTimeKey = "k2EHLSKdas;ld;l";

		/// <summary>
		/// Kept in memory only; on each launch they start as kGameTypeNormal and kEnemyNone, the
		/// zero members.
		/// </summary>
		private static Constants.GameType gameType;
		private static Constants.EnemyType battleType;
		/// <summary>
		/// Returns the stored index and saves the next one, wrapping after 2, so on a fresh install
		/// successive calls yield 0, 1, 2, 0. A stored value above 2 is returned once and then
		/// wraps to 0.
		/// </summary>
		public static int GetStartClipIndex ()
		{
				int index = GetValue (startClipKey);
				int next = index;
				next++;
				if (next > 2) {
						next = 0;
				}
				SetValue (startClipKey, next);
		
				return index;
		}
		
		/// <summary>
		/// Works the same rotation as GetStartClipIndex, under its own key.
		/// </summary>
		public static int GetAttackClipIndex ()
		{
				int index = GetValue (attackClipKey);
				int next = index;
				next++;
				if (next > 2) {
						next = 0;
				}
				SetValue (attackClipKey, next);
		
				return index;
		}
		
		/// <summary>
		/// Stamps the lay time as the current Unix seconds plus the given offset, then derives the
		/// hatch time from it, so calling this also rewrites the hatch time.
		/// </summary>
		public static void SetEggLayTime (int eggNumber, int timeToDeduct=0)
		{
				string key = eggTimeKey + eggNumber;
				int currentTime = GetCurrentTime () + timeToDeduct;
				SetValue (key, currentTime);
				SetEggHatchTime (eggNumber, currentTime);
		}
		
		public static int GetEggLayTime (int eggNumber)
		{
				string key = eggTimeKey + eggNumber;
				return GetValue (key);
		}
		
		/// <summary>
		/// The hatch time is the lay time plus the egg's wait converted to seconds: egg 2 laid at
		/// 1000 hatches at 1000 + 45 * 60 = 3700. An egg number outside 1 to 4 leaves the wait at
		/// 0, so that egg hatches at its lay time.
		/// </summary>
		public static void SetEggHatchTime (int eggNumber, int layTime)
		{
				string key = eggHatchTimeKey + eggNumber;
				int time = 0;
				switch (eggNumber) {
				case 1:
						time = egg1HatchTimeInMinutes;
						break;
				case 2:
						time = egg2HatchTimeInMinutes;
						break;
				case 3:
						time = egg3HatchTimeInMinutes;
						break;
				case 4:
						time = egg4HatchTimeInMinutes;
						break;
				}
				time *= 60;
				time += layTime;
				SetValue (key, time);
		}
		
		public static int GetEggHatchTime (int eggNumber)
		{
				string key = eggHatchTimeKey + eggNumber;
				return GetValue (key);
		}
		
		public static void SetEggHatched (int eggNumber)
		{
				string key = eggHatchKey + eggNumber;
				// Any non-zero marker reads as hatched, because GetEggHatched only compares the
				// value against 0.
				SetValue (key, 1345);
		}
		
		public static bool GetEggHatched (int eggNumber)
		{
				string key = eggHatchKey + eggNumber;
				int value = GetValue (key);
				if (value == 0) {
						return false;
				}
				return true;
		}
		
		public static int GetGamePlayCount ()
		{
				return GetValue (gamePlayCountKey);
		}
		
		public static void UpdateGamePlayCount ()
		{
				SetValue (gamePlayCountKey, GetGamePlayCount () + 1);
		}
		
		public static int GetRestartCount ()
		{
				return GetValue (restartCountKey);
		}
		
		public static void UpdateRestartCount ()
		{
				SetValue (restartCountKey, GetRestartCount () + 1);
		}
		
		/// <summary>
		/// Toggles the stored value between 0 and 1.
		/// </summary>
		public static void UpdateCombinationValue ()
		{
				int combValue = GetCombinationValue ();
				combValue++;
				if (combValue > 1) {
						combValue = 0;
				}
				SetValue (combinationKey, combValue);
		}
		
		public static int GetCombinationValue ()
		{
				return GetValue (combinationKey);
		}
		
		public static void SetGameType (Constants.GameType type)
		{
				gameType = type;
		}
		
		public static Constants.GameType GetGameType ()
		{
				return gameType;
		}
		
		public static void SetBattleType (Constants.EnemyType type)
		{
				battleType = type;
		}
		
		public static Constants.EnemyType GetBattleType ()
		{
				return battleType;
		}
		
		public static int GetDayTimeValue ()
		{
				return GetValue (dayTimeKey);
		}
		
		/// <summary>
		/// Advances the stored value through 0, 1, 2, 3 and then back to 0.
		/// </summary>
		public static void SetDayTimeValue ()
		{
				int currentVal = GetDayTimeValue ();
				currentVal++;
				if (currentVal > 3) {
						currentVal = 0;
				}
				SetValue (dayTimeKey, currentVal);
		}
	
		public static int GetPlayerAttackType ()
		{
				return GetValue (playerAttackKey);
		}

		/// <summary>
		/// Toggles between 0 and 1: a stored 0 becomes 1, and any other value becomes 0.
		/// </summary>
		public static void SetPlayerAttackType ()
		{
				int val = 0;
				if (GetValue (playerAttackKey) == 0) {
						val = 1;
				} else {
						val = 0;
				}
				SetValue (playerAttackKey, val);
		}
		
		public static int GetRainCount ()
		{
				return GetValue (rainKey);
		}
		
		public static void SetRainCount ()
		{
				SetValue (rainKey, GetValue (rainKey) + 1);
		}
		

		public static int GetRewardVideoValue ()
		{
				return GetValue (rewardVideoKey);
		}
		
		/// <summary>
		/// Steps the amount through 0, 100, 200, 400, 600, 800 and 1000, then holds at 1000,
		/// because the last branch only adds while the value is below 1000. Init calls this on a
		/// first run, so the first stored amount is 100.
		/// </summary>
		public static void UpdateRewardVideoValue ()
		{
				int currentCount = GetRewardVideoValue ();
				if (currentCount == 0) {
						currentCount = 100;
				} else if (currentCount == 100) {
						currentCount = 200;
				} else if (currentCount < 1000) {
						currentCount += 200;
				} 
		
				SetValue (rewardVideoKey, currentCount);
		}

		public static int GetStrengthUpgradePrice ()
		{
				return GetValue (strengthUpgradePrice);
		}
	
		public static int GetSpeedUpgradePrice ()
		{
				return GetValue (speedUpgradePrice);
		}
	
		public static int GetStaminaUpgradePrice ()
		{
				return GetValue (staminaUpgradePrice);
		}

		/// <summary>
		/// Converts the raw stored stat into a rating capped at 10; see GetPoints.
		/// </summary>
		public static int GetStrengthPoints ()
		{
				return GetPoints (GetStrength (), strengthIncreaseValue, strengthStartingValue);
				
		}
	
		public static int GetSpeedPoints ()
		{
				return GetPoints (GetSpeed (), speedIncreaseValue, speedStartingValue);
		}
	
		public static int GetStaminaPoints ()
		{
				return GetPoints (GetStamina (), staminaIncreaseValue, staminaStartingValue);
		}
	
		/// <summary>
		/// Raises the stored stat by one step and then doubles the stored price, so after this call
		/// the price getter returns the price of the next upgrade.
		/// </summary>
		public static void UpdateStrength ()
		{
				SetStrength (strengthIncreaseValue + GetStrength ());
				UpdateStrengthUpgradePrice ();
		}
	
		public static void UpdateSpeed ()
		{
				SetSpeed (speedIncreaseValue + GetSpeed ());
				UpdateSpeedUpgradePrice ();
		}
	
		public static void UpdateStamina ()
		{
				SetStamina (staminaIncreaseValue + GetStamina ());
				UpdateStaminaUpgradePrice ();
		}
	
		/// <summary>
		/// Keeps kill counts per type, under a key built from the base key, its hash code, the type
		/// and the type's hash code. Units are added, so a negative value lowers the count.
		/// </summary>
		public static void UpdateKills (int type, int units)
		{
				string key = killsKey + killsKey.GetHashCode () + type + type.GetHashCode ();
				SetValue (key, units + GetValue (key));
		}
		
		/// <summary>
		/// Shares its key with UnlockAdventure and IsAdventureUnlocked. A level reads 0 while
		/// locked, -1 once unlocked with no stars, and the star count once set. Writing 0 stars
		/// makes any level other than 1 read as locked.
		/// </summary>
		public static void SetAventureStars (int level, int stars)
		{ 
				string key = levelKey + levelKey.GetHashCode () + level + level.GetHashCode ();
				SetValue (key, stars);
		}
		
		/// <summary>
		/// Writes -1 only for a locked level, so stars already saved survive a repeat unlock.
		/// </summary>
		public static void UnlockAdventure (int level)
		{
				if (!IsAdventureUnlocked (level)) {
						string key = levelKey + levelKey.GetHashCode () + level + level.GetHashCode ();
						SetValue (key, -1);
				}
		}
		
		/// <summary>
		/// Level 1 counts as unlocked whatever its stored value is.
		/// </summary>
		public static bool IsAdventureUnlocked (int level)
		{
				string key = levelKey + levelKey.GetHashCode () + level + level.GetHashCode ();
				int val = GetValue (key);
				if (val != 0 || level == 1) {
						return true;
				}
				return false;
		}
		
		/// <summary>
		/// Unlocking runs the win check, but the win depends only on the six bosses, so a family
		/// member alone never completes it.
		/// </summary>
		public static void UnlockFamilyMember (int num)
		{
				if (!IsFamilyMemberUnlocked (num)) {
						string key = familyKey + familyKey.GetHashCode () + num + num.GetHashCode();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}

		public static bool IsFamilyMemberUnlocked (int num)
		{
				string key = familyKey + familyKey.GetHashCode () + num + num.GetHashCode();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}
	
		/// <summary>
		/// Death is stored under a key separate from the unlock, so a member can read as both
		/// unlocked and killed.
		/// </summary>
		public static void KillFamilyMember (int num)
		{
				if (!IsFamilyMemberKilled (num)) {
						string key = familyDeathKey + familyDeathKey.GetHashCode () + num + num.GetHashCode();
						SetValue (key, -1);
				}
		}

		public static bool IsFamilyMemberKilled (int num)
		{
				string key = familyDeathKey + familyDeathKey.GetHashCode () + num + num.GetHashCode();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}
		 
		/// <summary>
		/// Each boss unlock writes -1 the first time and runs the win check; a repeat call does
		/// nothing.
		/// </summary>
		public static void UnlockSpinoBoss ()
		{
				if (!IsSpinoBossUnlocked ()) {
						string key = spinoBossKey + spinoBossKey.GetHashCode ();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}

		public static bool IsSpinoBossUnlocked ()
		{
				string key = spinoBossKey + spinoBossKey.GetHashCode ();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}

		public static void UnlockParasaurolophusBoss ()
		{
				if (!IsParasaurolophusBossUnlocked ()) {
						string key = parasaurolophusBossKey + parasaurolophusBossKey.GetHashCode ();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}
		
		public static bool IsParasaurolophusBossUnlocked ()
		{
				string key = parasaurolophusBossKey + parasaurolophusBossKey.GetHashCode ();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}
		
		public static void UnlockTrexBoss ()
		{
				if (!IsTrexBossUnlocked ()) {
						string key = trexBossKey + trexBossKey.GetHashCode ();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}

		public static bool IsTrexBossUnlocked ()
		{
				string key = trexBossKey + trexBossKey.GetHashCode ();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}

		public static void UnlockRaptorBoss ()
		{
				if (!IsRaptorBossUnlocked ()) {
						string key = raptorBossKey + raptorBossKey.GetHashCode ();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}

		public static bool IsRaptorBossUnlocked ()
		{
				string key = raptorBossKey + raptorBossKey.GetHashCode ();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
				
		}
		
		public static void UnlockTriceratopsBoss ()
		{
				if (!IsTriceratopsBossUnlocked ()) {
						string key = triceratopsBossKey + triceratopsBossKey.GetHashCode ();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}
  
		public static bool IsTriceratopsBossUnlocked ()
		{
				string key = triceratopsBossKey + triceratopsBossKey.GetHashCode ();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}

		public static void UnlockPteranodonBoss ()
		{
				if (!IsPteranodonBossUnlocked ()) {
						string key = pteranodonBossKey + pteranodonBossKey.GetHashCode ();
						SetValue (key, -1);
						CheckForWonGame ();
				}
		}

		public static bool IsPteranodonBossUnlocked ()
		{
				string key = pteranodonBossKey + pteranodonBossKey.GetHashCode ();
				int val = GetValue (key);
				if (val != 0) {
						return true;
				}
				return false;
		}

		/// <summary>
		/// The controller reference is tested before use, so when none is present the alert is
		/// skipped.
		/// </summary>
		static void CheckForWonGame ()
		{
				if (IsGameWon ()) {
						if (GameController.SharedController ()) {
								GameController.SharedController ().ShowGameWonAlert ();
						}
				}				
		}
		
		/// <summary>
		/// Returns true only on the first call made after all six bosses are unlocked. That call
		/// writes the won marker, and every later call sees it and returns false. Any other caller
		/// of this method therefore uses up the single true result.
		/// </summary>
		public static bool IsGameWon ()
		{
				bool didWin = IsTriceratopsBossUnlocked () && IsRaptorBossUnlocked () && IsTrexBossUnlocked () && IsParasaurolophusBossUnlocked () && IsSpinoBossUnlocked () && IsPteranodonBossUnlocked ();

				if (didWin) {
						if (GetValue (gameWonKey) == 0) {
								SetValue (gameWonKey, 123);
						} else {
								didWin = false;
						}
				}
				return didWin;
		}
		
		/// <summary>
		/// Returns -1 for an unlocked level with no stars yet and 0 for a locked one; see
		/// SetAventureStars.
		/// </summary>
		public static int GetLevelStars (int level)
		{
				string key = levelKey + levelKey.GetHashCode () + level + level.GetHashCode ();
				return GetValue (key);
		}
	
		/// <summary>
		/// Negative units spend from the balance. Only positive units add to the lifetime total
		/// that GetLevel reads.
		/// </summary>
		public static void UpdateCurrency (int units)
		{
				SetValue (currencyKey, units + GetCurrency ());
				if (units > 0) {
						SetValue (totalCurrencyKey, units + GetTotalCurrency ());
				}
		}
	
		public static int GetTotalKills ()
		{
				int kills = 0;
				// Sums the kill counts for types 1 through 9; counts stored under any other type
				// are left out.
				for (int i=1; i<=9; i++) {
						kills += GetKills (i);
				}
				return kills;
		}
	
		public static int GetCurrency ()
		{
				return GetValue (currencyKey);
		}
	
		public static int GetTotalCurrency ()
		{
				return GetValue (totalCurrencyKey);
		}
	
		public static int GetKills (int type)
		{
				string key = killsKey + killsKey.GetHashCode () + type + type.GetHashCode ();
				return GetValue (key);
		}
	
		/// <summary>
		/// The level rises by one per 1000 of lifetime currency: 0 gives 1, 999 gives 1, and 2500
		/// gives 3.
		/// </summary>
		public static int GetLevel ()
		{
				int level = 0;
		 
				int currency = GetTotalCurrency ();
				if (currency == 0) {
						return 1;
				}
		
				level = (currency / 1000) + 1;
		
				if (level <= 1) {
						level = 1;
				}
		
				return level;
		}
	
		public static bool IsTaskCompleted (int taskNumber)
		{
				int val = GetValue (taskKey + taskNumber);
				if (val == 0) {
						return false;
				}
				return true;
		}
	
		/// <summary>
		/// Stores a non-zero marker, which IsTaskCompleted tests against 0.
		/// </summary>
		public static void CompleteTask (int taskNumber)
		{
				SetValue (taskKey + taskNumber, 1234);
		}
	
		public static bool IsMiniTaskCompleted (int taskNumber, int miniTaskNumber)
		{
				int val = GetValue (miniTaskKey + taskNumber + miniTaskNumber);
				if (val == 0) {
						return false;
				}
				return true;
		}
	
		public static void CompleteMiniTask (int taskNumber, int miniTaskNumber)
		{
				SetValue (miniTaskKey + taskNumber + miniTaskNumber, 1234);
		}
	
		/// <summary>
		/// Returns true only the first time. It writes a non-empty marker when the stored string is
		/// null or empty, and that marker makes every later call return false.
		/// </summary>
		static bool IsFirstRun ()
		{
				string str = KTPlayerPrefs.GetString (firstRunKey);
				if (str == null || str.Equals (string.Empty)) {
						KTPlayerPrefs.SetString (firstRunKey, "asdlsdkasdsa");
						return true;
				}
				return false;
		}
	
		static void UpdateStrengthUpgradePrice ()
		{
				DoubleAmount (strengthUpgradePrice, GetStrengthUpgradePrice ());
		}
	
		static void UpdateSpeedUpgradePrice ()
		{
				DoubleAmount (speedUpgradePrice, GetSpeedUpgradePrice ());
		}
	
		static void UpdateStaminaUpgradePrice ()
		{		
				DoubleAmount (staminaUpgradePrice, GetStaminaUpgradePrice ());
		}
	
		/// <summary>
		/// Counts whole steps above the starting value, plus one, and caps the result at 10. For
		/// example, strength 32 gives (32 - 20) / 6 + 1 = 3, since integer division drops partial
		/// steps.
		/// </summary>
		static int GetPoints (int currentValue, int increaseValue, int startingValue)
		{
				int points = ((currentValue - startingValue) / increaseValue) + 1;
				if (points > 10) {
						points = 10;
				}
				return points;
		}
	
		/// <summary>
		/// An unset price of 0 becomes upgradesStartingPrice, which is 100; any other price
		/// doubles, giving 100, 200, 400 and so on.
		/// </summary>
		static void DoubleAmount (string key, int val)
		{
				if (val == 0) {
						SetValue (key, upgradesStartingPrice);
				} else {
						SetValue (key, (val * 2));
				}  
		}
	
		static void SetStrength (int units)
		{
				SetValue (strengthKey, units);
		}
	
		static void SetSpeed (int units)
		{
				SetValue (speedKey, units);
		}
	
		static void SetStamina (int units)
		{
				SetValue (staminaKey, units);
		}
	
		static void SetValue (string key, int val)
		{
				KTPlayerPrefs.SetInt (key, val);
		}
	
		static int GetValue (string key)
		{	
				return KTPlayerPrefs.GetInt (key);
		}
	 
		/// <summary>
		/// On a first run this seeds the reward amount, the three stats at their starting values,
		/// and the three prices. The prices read 0 at that point, so DoubleAmount sets each one to
		/// 100.
		/// </summary>
		public static void Init ()
		{
				if (!isInitialized) {
						isInitialized = true;

						if (Application.platform == RuntimePlatform.Android) {
								isProVersion = false;
								canPlayStartingAd = false;
						} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
								isProVersion = false;
								canPlayStartingAd = false;
						}

						AdManager.Init ();

 
						if (IsFirstRun ()) {  
								UpdateRewardVideoValue(); 
								SetStrength (strengthStartingValue);
								SetSpeed (speedStartingValue);
								SetStamina (staminaStartingValue);

								UpdateSpeedUpgradePrice ();
								UpdateStrengthUpgradePrice ();
								UpdateStaminaUpgradePrice ();
						}
				}   
		}
		 
		/*Variables start*/
	
		public static int battleEnemyCount = 3;
		/// <summary>
		/// Matches the 12 entries in adventuresData.
		/// </summary>
		public static int maxAdventures = 12;
	
		public static int egg1HatchTimeInMinutes = 6;
		public static int egg2HatchTimeInMinutes = 45;
		public static int egg3HatchTimeInMinutes = 30;
		public static int egg4HatchTimeInMinutes = 90;
		
		/// <summary>
		/// These step sizes and starting values feed both the upgrade increments and GetPoints, so
		/// changing them alters the rating computed from stats already saved.
		/// </summary>
		private static int strengthIncreaseValue = 6;
		private static int speedIncreaseValue = 2;
		private static int staminaIncreaseValue = 120;
	
		public static int strengthStartingValue = 20;
		private static int speedStartingValue = 15;
		public static int staminaStartingValue = 160;
		private static int upgradesStartingPrice = 100;
	
		/*Variables end*/
	
	
		static int GetGameTime ()
		{
				// Game time is the raw stamina value, which starts at 160 and grows by 120 with
				// each upgrade.
				return GetStamina ();
		}
	
		static int GetStrength ()
		{
				return GetValue (strengthKey);
		}
	
		public static int GetSpeed ()
		{
				return GetValue (speedKey);
		}
	
		static int GetStamina ()
		{
				return GetValue (staminaKey);
		}
	
		/// <summary>
		/// Whole seconds since the Unix epoch in UTC, cast to int; this is the clock used for egg
		/// lay and hatch times.
		/// </summary>
		public static int GetCurrentTime ()
		{
				System.DateTime epochStart = new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
				return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		}
	
		/// <summary>
		/// Entry i describes adventure i + 1, since GetAdventuresData subtracts one from
		/// adventureNumber.
		/// </summary>
		private static Constants.AdventuresData[] adventuresData = {
				Adventure ("Piglet Hunt", "Hunt 3 small pigs", Constants.EnemyType.kEnemySmallPig, 3, 300),
				Adventure ("Raptor Pups", "Hunt 3 small raptors", Constants.EnemyType.kEnemySmallRaptor, 3, 400),
				Adventure ("Rabbit Run", "Catch 3 rabbits", Constants.EnemyType.kEnemyRabbit, 3, 400),
				Adventure ("Bird Catcher", "Catch 3 bird dinos", Constants.EnemyType.kEnemyBirdDino, 3, 500),
				Adventure ("Big Pigs", "Hunt 2 pigs", Constants.EnemyType.kEnemyPig, 2, 500),
				Adventure ("Piglet Feast", "Hunt 6 small pigs", Constants.EnemyType.kEnemySmallPig, 6, 600),
				Adventure ("Raptor Pack", "Hunt 6 small raptors", Constants.EnemyType.kEnemySmallRaptor, 6, 700),
				Adventure ("Rabbit Season", "Catch 5 rabbits", Constants.EnemyType.kEnemyRabbit, 5, 700),
				Adventure ("Flock Hunt", "Catch 6 bird dinos", Constants.EnemyType.kEnemyBirdDino, 6, 800),
				Adventure ("Pig Pen", "Hunt 3 pigs", Constants.EnemyType.kEnemyPig, 3, 900),
				Adventure ("Raptor Clan", "Hunt 10 small raptors", Constants.EnemyType.kEnemySmallRaptor, 10, 1000),
				Adventure ("Sky Hunter", "Catch 10 bird dinos", Constants.EnemyType.kEnemyBirdDino, 10, 1200)
		};

		/// <summary>
		/// Wraps the single target type and kill count into one-element arrays and sets no extra
		/// reward.
		/// </summary>
		static Constants.AdventuresData Adventure (string heading, string description, Constants.EnemyType type, int kills, int bonusValue)
		{
				return new Constants.AdventuresData (heading, description, new int[] {kills}, bonusValue, new Constants.EnemyType[] {type}, Constants.ExtraType.kExtraNone, 0);
		}

		public static Constants.AdventuresData GetAdventuresData ()
		{
				// adventureNumber is 1-based; a value of 0 or above 12 throws
				// IndexOutOfRangeException.
				return adventuresData [adventureNumber - 1];
		}
}
