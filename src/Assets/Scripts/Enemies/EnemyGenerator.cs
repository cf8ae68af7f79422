/*
 * Keeps a pool of pre-instantiated enemies and places them around the player. Init builds the pool
 * for the game type, then PlaceEnemies works out how many enemies to place and passes each
 * direction and offset to AddEnemy. AddEnemy takes a free pooled enemy from GetEnemyToAdd, picks a
 * spot relative to the player or to a family member, and activates it. In regular games placement
 * repeats every ten seconds until StopGeneration; in battles the generated enemies are placed
 * once, taken from enemyList in order. Placement and ReduceEnemies share totalEnemies and
 * enemyList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour {
	public Transform enemyPool;
	/// <summary>
	/// Prefab slots 0 to 10, in the order GenerateAllEnemies pairs them with the max counts below;
	/// a null slot yields no instances.
	/// </summary>
	public Enemy[] enemies;
	/// <summary>
	/// Base distance from the anchor before GetAddValue adds its random amount.
	/// </summary>
	public float placementDifference;
	public int maxPteranodon;
	public int maxParasaurolophus;
	public int maxTriceratops;
	public int maxSpinosarurus;
	public int maxTrex;
	public int maxRaptor;
	public int maxRabbit;
	public int maxPig;
	public int maxBirdDino;
	public int maxSmallPig;
	public int maxSmallRaptor;
	
	/// <summary>
	/// Recomputed from the current level by CalculateMaxEnemies before every placement.
	/// </summary>
	int maxEnemies;
	/// <summary>
	/// Number of placed enemies, minus the ones handed back through ReduceEnemies.
	/// </summary>
	int totalEnemies;
	
	/// <summary>
	/// Every instance this generator owns, pooled or special; created in Init, so Init must run
	/// before any placement.
	/// </summary>
	List<Enemy> enemyList;
	
	#region MonoBehaviour implementation
	
	void Start () {
	}
	
	void OnDestroy() {
		StopGeneration();
	}
	
	#endregion
	
	#region Logic methods
	
	void GenerateAllEnemies() {
		GenerateEnemies(0, maxPteranodon);
		GenerateEnemies(1, maxParasaurolophus);
		GenerateEnemies(2, maxTriceratops);
		GenerateEnemies(3, maxSpinosarurus);
		GenerateEnemies(4, maxTrex);
		GenerateEnemies(5, maxRaptor);
		GenerateEnemies(6, maxRabbit);
		GenerateEnemies(7, maxPig);
		GenerateEnemies(8, maxBirdDino);
		GenerateEnemies(9, maxSmallPig);
		GenerateEnemies(10, maxSmallRaptor);
	}
	
	/// <summary>
	/// Instances start reset and inactive, so GetEnemyToAdd can pick them up later.
	/// </summary>
	void GenerateEnemies(int index, int maxCount) {
		if (enemies[index] != null) {
			for (int i = 0; i < maxCount; i++) {
				Enemy newEnemy = Instantiate(enemies[index]);
				newEnemy.Reset();
				newEnemy.gameObject.SetActive(false);
				enemyList.Add(newEnemy);
				
				// OPTIMIZATION: Set it as a child of enemy pool
				newEnemy.transform.parent = enemyPool;
			}
		}
	}
	
	/// <summary>
	/// Picks a random type and returns the first free instance of it. If none is free, it asks for
	/// a different type and tries again. It returns null once GetEnemyTypeToAdd gives kEnemyNone or
	/// after enemyList.Count attempts.
	/// </summary>
	Enemy GetEnemyToAdd() {
		Enemy toReturn = null;
		Constants.EnemyType enemyType = GetEnemyTypeToAdd(Constants.EnemyType.kEnemyNone);
		int triesLeft = enemyList.Count;
		
		bool keepTrying = true;
		do {
			// First we get an enemy of that type that is free
			for (int i = 0; i < enemyList.Count; i++) {
				if (enemyList[i].IsFree() && enemyList[i].Type == enemyType) {
					toReturn = enemyList[i];
					break;
				}
			}
			
			if (toReturn != null) {
				keepTrying = false;
				break;
			} else {
				// If we can't get one free, then get another enemy type
				enemyType = GetEnemyTypeToAdd(enemyType);
				if (enemyType == Constants.EnemyType.kEnemyNone || --triesLeft <= 0) {
					toReturn = null;
					keepTrying = false;
				}
			}
		} while (keepTrying);
		
		return toReturn;
	}
	
	/// <summary>
	/// Random.Range with ints excludes its upper bound, so rndInt runs from 1 to maxEnemies. Each
	/// value is mapped through fixed bands, and values above 35 keep the Spinosarurus default. For
	/// example, 12 gives Rabbit. When maxEnemies is 23 or less, as it can be below level 5, every
	/// roll lands in the five small-type bands.
	/// </summary>
	Constants.EnemyType GetEnemyTypeToAdd(Constants.EnemyType oldType) {
		Constants.EnemyType enemyType = Constants.EnemyType.kEnemyNone;
		float currentSecondsPassed = 0.0f;
		
		do {
			int rndInt = UnityEngine.Random.Range(0, maxEnemies) + 1;
			enemyType = Constants.EnemyType.kEnemySpinosarurus;
			
			if (rndInt <= 4) {
				enemyType = Constants.EnemyType.kEnemySmallPig;
			} else if (rndInt <= 10 && rndInt >= 4) {
				enemyType = Constants.EnemyType.kEnemySmallRaptor;
			} else if (rndInt <= 14 && rndInt >= 10) {
				enemyType = Constants.EnemyType.kEnemyRabbit;
			} else if (rndInt <= 20 && rndInt >= 14) {
				enemyType = Constants.EnemyType.kEnemyBirdDino;
			} else if (rndInt <= 23 && rndInt >= 20) {
				enemyType = Constants.EnemyType.kEnemyPig;
			} else if (rndInt <= 25 && rndInt >= 23) {
				enemyType = Constants.EnemyType.kEnemyPteranodon;
			} else if (rndInt <= 27 && rndInt >= 25) {
				enemyType = Constants.EnemyType.kEnemyParasaurolophus;
			} else if (rndInt <= 29 && rndInt >= 27) {
				enemyType = Constants.EnemyType.kEnemyTriceratops;
			} else if (rndInt <= 31 && rndInt >= 29) {
				enemyType = Constants.EnemyType.kEnemySpinosarurus;
			} else if (rndInt <= 33 && rndInt >= 31) {
				enemyType = Constants.EnemyType.kEnemyTrex;
			} else if (rndInt <= 35 && rndInt >= 33) {
				enemyType = Constants.EnemyType.kEnemyRaptor;
			}
			
			// If we are not able to find a non-repeated enemy type
			// after a certain time, we need to break the while
			currentSecondsPassed += Time.deltaTime;
			float maxSeconds = 0.12f;
			
			maxSeconds *= 2.0f;
			
			// If we can't find any more enemies, then break of while and return none
			if (currentSecondsPassed > (maxSeconds)) {
				enemyType = Constants.EnemyType.kEnemyNone;
				break;
			}
			
			// If we found a different enemy than the previous one, then break the while
		} while (enemyType == oldType);
		
		return enemyType;
	}
	
	void PlaceRegularEnemies() {
		PlaceEnemies(false);
	}
	
	/// <summary>
	/// Placement count: with no explicit count and more than five slots left, it places 3 to 5
	/// (Range(2,5)+1). With five or fewer slots left it places one, and otherwise it places
	/// maxEnemiesToPlace. For example, maxEnemies 20 and totalEnemies 17 leave 3, so one enemy is
	/// placed.
	/// </summary>
	void PlaceEnemies(bool areInitialOnes, int maxEnemiesToPlace = -1) {
		// First calculate the maximum number of enemies for the game type
		CalculateMaxEnemies();
		
		if (totalEnemies < maxEnemies) {
			int totalToPlace = 0;
			int remainEnemies = (maxEnemies - totalEnemies);
			if (maxEnemiesToPlace == -1 && remainEnemies > 5) {
				totalToPlace = UnityEngine.Random.Range(2, 5) + 1;
			} else {
				if (remainEnemies <= 5) {
					totalToPlace = 1;
				} else {
					totalToPlace = maxEnemiesToPlace;
				}
			}
			
			// Directions go back, left and right. Slots 3 and 4 add random offsets with negative
			// z, and slot 4 also has negative x. From slot 5 on, the first five directions repeat
			// with positive offsets.
			Vector3[] dirs = new Vector3[totalToPlace];
			Vector2[] addedValues = new Vector2[totalToPlace];						
			
			int index = 0;
			dirs[0] = Vector3.back; addedValues[0] = Vector2.zero;
			if (totalToPlace > 1) {
				dirs[1] = Vector3.left; addedValues[1] = Vector2.zero;
			}
			if (totalToPlace > 2) {
				dirs[2] = Vector3.right; addedValues[2] = Vector2.zero;
			}
			if (totalToPlace > 3) {
				dirs[3] = Vector3.right;
				Vector2 addVector = GetXAndZRandomAddValues(areInitialOnes);
				addedValues[3] = new Vector2(addVector.x, -addVector.y);
			}
			if (totalToPlace > 4) {
				dirs[4] = Vector3.left;
				Vector2 addVector = GetXAndZRandomAddValues(areInitialOnes);
				addedValues[4] = new Vector2(-addVector.x, -addVector.y);
			}
			for (index = 5; index < totalToPlace; index++) {
				dirs[index] = dirs[index - 5];
				addedValues[index] = GetXAndZRandomAddValues(areInitialOnes);
			}
			
			for (index = 0; index < totalToPlace; index++) {
				if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
					// In battles, the enemies generated in Init are placed in list order instead
					// of being drawn from the pool.
					AddEnemy(dirs[index], areInitialOnes, addedValues[index], enemyList[index]);
				} else {
					AddEnemy(dirs[index], areInitialOnes, addedValues[index], null);
				}
			}
			
			// Counts every requested placement, whether or not AddEnemy found an enemy to
			// activate.
			totalEnemies += totalToPlace;
		}
	}
	
	/// <summary>
	/// Returns placementDifference plus 10 to 29. For initial enemies it subtracts another 10 to
	/// 29, so they can spawn closer.
	/// </summary>
	float GetAddValue(bool areInitialOnes) {
		float toReturn = placementDifference;
		toReturn += UnityEngine.Random.Range(10, 30);
		if (areInitialOnes) {
			toReturn -= UnityEngine.Random.Range(10, 30);
		}
		return toReturn;
	}
	
	/// <summary>
	/// Each axis gets 30 to 69. For initial enemies, 30 to 49 is subtracted, giving -19 to 39.
	/// </summary>
	Vector2 GetXAndZRandomAddValues(bool areInitialOnes) {
		int xValue = UnityEngine.Random.Range(30, 70);
		int zValue = UnityEngine.Random.Range(30, 70);
		if (areInitialOnes) {
			xValue -= UnityEngine.Random.Range(30, 50);
			zValue -= UnityEngine.Random.Range(30, 50);
		}
		
		return new Vector2(xValue, zValue);
	}
	
	void AddEnemy(Vector3 dir, bool areInitialOnes, Vector2 addVector, Enemy enemy) {
		if (enemy == null) {
			enemy = GetEnemyToAdd();
		}
		
		if (enemy != null) {
			FamilyMember mateToAttack = null;
			// A mate becomes the target only while the CanAttackMate flag is set and the enemy can
			// attack. The first attackable family member is used only if it is more than 75 units
			// from the player; otherwise it is dropped. Using a mate clears the flag.
			if (GameController.SharedController().CanAttackMate && enemy.canAttack) {
				mateToAttack = GetMateToAttack();
				if (mateToAttack != null) {
					// Distance
					float distance = Vector3.Distance(GameController.SharedController().player.transform.position,
						mateToAttack.transform.position);
					if (distance > 75.0f) {
						GameController.SharedController().CanAttackMate = false;
					} else {
						mateToAttack = null;
					}
				}
			}
			
			Vector3 newPos = Vector3.zero;
			if (mateToAttack == null) {
				// TransformPoint works in the anchor's local space, so Vector3.back means behind
				// the player's facing. The world x/z offset is added after that, and y is fixed at
				// 200.
				newPos = GameController.SharedController().player.transform.TransformPoint(dir * GetAddValue(areInitialOnes));
			} else {
				newPos = mateToAttack.transform.TransformPoint(dir * GetAddValue(areInitialOnes));
				GameController.SharedController().ShowMateAttackText();
			}
			newPos.x += addVector.x;
			newPos.z += addVector.y;
			newPos.y = 200.0f;
			
			enemy.transform.position = newPos;
			enemy.gameObject.SetActive(true);
			// Init receives the targeted mate, or null. A mate-attacking enemy is then provoked,
			// and the mate registers its delegate.
			enemy.Init(mateToAttack);
			
			if (mateToAttack != null) {
				enemy.Provoked(false);
				mateToAttack.RegisterDelegate();
			}
		}
	}
	
	FamilyMember GetMateToAttack() {
		FamilyMember mateToAttack = null;
		for (int i = 0; i < GameController.SharedController().player.familyMembers.Length; i++) {
			FamilyMember mate = GameController.SharedController().player.familyMembers[i];
			if (mate.CanBeAttacked()) {
				mateToAttack = mate;
				break;
			}
		}
		
		return mateToAttack;
	}
	
	/// <summary>
	/// Places the enemy at a fixed 30 units along dir from the player, with no random offset and no
	/// mate target.
	/// </summary>
	void AddColliderDefinedEnemy(Vector3 dir, Enemy enemy) {
		if (enemy == null) {
			enemy = GetEnemyToAdd();
		}
		
		if (enemy != null) {
			Vector3 newPos = GameController.SharedController().player.transform.TransformPoint(dir * 30.0f);
			newPos.y = 200.0f;
			
			enemy.transform.position = newPos;
			enemy.gameObject.SetActive(true);
			enemy.Init(null);
		}
	}
	
	void AddSpecialEnemy(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType) {
		int toDelete = 0;
		Enemy[] extraEnemies = null;
		Enemy parentEnemy = null;
		bool extraCorrect = false;
		
		// A roll of 0 to 14 splits into three equal bands: behind, left or right of the player.
		// Each band lays out a row across that direction, spaced by placeVar.
		int dir = UnityEngine.Random.Range(0, 15);
		Vector3 firstPos = Vector3.zero;
		Vector3 secondPos = Vector3.zero;
		Vector3 thirdPos = Vector3.zero;
		Vector3 fourthPos = Vector3.zero;
		float placeVar = 0.04f;
		if (dir < 5) {
			firstPos = new Vector3(-placeVar, 0, -1);
			secondPos = new Vector3(0.0f, 0.0f, -1);
			thirdPos = new Vector3(placeVar, 0.0f, -1);
			fourthPos = new Vector3(placeVar * 1.50f, 0.0f, -1);
		} else if (dir < 10) {
			firstPos = new Vector3(-1.0f, 0.0f, -placeVar);
			secondPos = new Vector3(-1.0f, 0.0f, 0.0f);
			thirdPos = new Vector3(-1.0f, 0.0f, placeVar);
			fourthPos = new Vector3(-1.0f, 0.0f, placeVar * 1.50f);
		} else if (dir < 15) {
			firstPos = new Vector3(1.0f, 0.0f, -placeVar);
			secondPos = new Vector3(1.0f, 0.0f, 0.0f);
			thirdPos = new Vector3(1.0f, 0.0f, placeVar);
			fourthPos = new Vector3(1.0f, 0.0f, placeVar * 1.50f);
		}
		
		// addTotal is placementDifference plus 40 to 59. For example, with 50 and a roll of 20 it
		// is 100, so firstPos becomes (-4, 0, -100) locally. That puts members 4 units apart and
		// the fourth 6 units from the middle.
		float addTotal = GetAddValue(false);
		addTotal += 30.0f;
		Vector2 addVector = GetXAndZRandomAddValues(false);
		Vector3 newPos = GameController.SharedController().player.transform.TransformPoint(firstPos * addTotal);
		Vector3 newPos2 = GameController.SharedController().player.transform.TransformPoint(secondPos * addTotal);
		Vector3 newPos3 = GameController.SharedController().player.transform.TransformPoint(thirdPos * addTotal);
		Vector3 newPos4 = GameController.SharedController().player.transform.TransformPoint(fourthPos * addTotal);
		
		// One shared random offset moves all four positions together, so the row keeps its shape.
		newPos.x += addVector.x;
		newPos.z += addVector.y;
		
		newPos2.x += addVector.x;
		newPos2.z += addVector.y;
		
		newPos3.x += addVector.x;
		newPos3.z += addVector.y;
		
		newPos4.x += addVector.x;
		newPos4.z += addVector.y;
		
		AddSpecialEnemy(enemies[toDelete], newPos);
		AddSpecialEnemy(parentEnemy, newPos2);
		AddSpecialEnemy(enemies[toDelete], newPos3);
		
		if (extraCorrect) {
			AddSpecialEnemy(enemies[toDelete], newPos4);
		}
	}
	
	/// <summary>
	/// Instantiated on demand rather than taken from the pool, and active at once. It is added to
	/// enemyList so ReduceEnemies can later find and destroy it.
	/// </summary>
	void AddSpecialEnemy(Enemy prefab, Vector3 pos) {
		Enemy addedEnemy = Instantiate(prefab);
		addedEnemy.Reset();
		
		addedEnemy.transform.position = pos;
		addedEnemy.gameObject.SetActive(true);
		
		enemyList.Add(addedEnemy);
		
		// OPTIMIZATION: Set it as a child of enemy pool
		addedEnemy.transform.parent = enemyPool;
		addedEnemy.Init(null);
	}
	
	/// <summary>
	/// From level 5 on, the caps of all eleven types count. Below level 5, only the five smaller
	/// types count.
	/// </summary>
	void CalculateMaxEnemies() {
		int currentLevel = Controller.GetLevel();
		if (currentLevel >= 5) {
			maxEnemies = maxPteranodon + maxParasaurolophus + maxTriceratops + maxSpinosarurus + 
				maxTrex + maxRaptor + maxSmallPig + maxSmallRaptor + maxRabbit + maxBirdDino + maxPig;
		} else {
			maxEnemies = maxSmallPig + maxSmallRaptor + maxRabbit + maxBirdDino + maxPig;
		}
	}
	
	#endregion
	
	#region Public methods
	
	public void Init(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType) {
		// OPTIMIZATION: Set it as a child of the controller
		enemyPool.transform.parent = transform.root.parent;
		
		CalculateMaxEnemies();
		totalEnemies = 0;
		
		enemyList = new List<Enemy>();
		// Regular games build every pool, place the first group, and repeat placement every ten
		// seconds. Battles build only the one type for the battle, whose prefab index is the
		// battle type minus one, and place that many.
		if (Controller.GetGameType() != Constants.GameType.kGameTypeBattles) {
			GenerateAllEnemies();
			PlaceEnemies(true);
			InvokeRepeating("PlaceRegularEnemies", 10.0f, 10.0f);
		} else {
			GenerateEnemies((int)Controller.GetBattleType() - 1, Controller.battleEnemyCount);
			PlaceEnemies(true, Controller.battleEnemyCount);
		}
	}
	
	/// <summary>
	/// Enemies without an extra are reset for reuse. Special enemies are removed and destroyed, and
	/// the Contains check keeps a repeated call from destroying one twice.
	/// </summary>
	public void ReduceEnemies(Enemy enemy) {
		totalEnemies--;
		
		if (enemy.extra == Constants.ExtraType.kExtraNone) {
			enemy.Reset();
		} else {
			if (enemyList.Contains(enemy)) {
				enemyList.Remove(enemy);
				Destroy(enemy.gameObject);
			}
		}
	}
	
	public void StopGeneration() {
		// Cancels every pending Invoke on this component, which includes the repeating
		// PlaceRegularEnemies.
		CancelInvoke();
	}
	
	#endregion
	
}
