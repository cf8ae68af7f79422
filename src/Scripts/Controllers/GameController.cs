/*
 * Runs one game scene and ties the player, the enemy generator, the sound manager and the HUD
 * together. Start sizes stamina from the level, turns on objects by level, reads adventure
 * targets, and begins a loading sequence that moves the state field from not started to started,
 * either through timed coroutines or through AdventuresPlayClicked. UpdateData is the main entry
 * for currency gains: it refreshes labels, unlocks level features, and sends positive gains to
 * battle or adventure progress, which can end the game through ShowGameOverItems. Timed HUD
 * effects such as blinking notices, the low-energy warning, the ad countdown and the mate save
 * timer run on Invoke or coroutines, and ending the game cancels some of them. Other scripts reach
 * this object through the static SharedController accessor.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{
	public KTPlayer player;
	public EnemyGenerator enemyGenerator;
	public SoundManager soundManager;
	
	public KTSlider staminaSlider;
	public AdventuresPanel adventuresPanel;
	
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public GameObject messagePanel;
	public GameObject gameOverExtraItems;
	public GameObject loadingPanel;
	public GameObject joystick;
	public GameObject pauseMoreGamesButton;
	/// <summary>
	/// Hidden in Start below level 5; UpdateData never shows them again.
	/// </summary>
	public GameObject[] bosses;
	public GameObject fireObjects;
	public GameObject secondMate;
	public GameObject firstMate;
	public GameObject[] eggs;
	
	public UILabel currencyLabel;
	public UILabel gameOverLabel;
	public UILabel helpLabel;
	public UILabel msgLabel;
	public UILabel adShowLabel;
	public UILabel levelLabel;
	public UILabel saveTimeLabel;
	public UILabel saveTimeTitle;
	
	public Transform gameOverSpriteTransform;
	public float maxTerrainXPos;
	public float maxTerrainZPos;
	public float adShowTimeInSeconds;
	/// <summary>
	/// Interval in seconds for the repeating CheckForMateAttack call, which starts at level 10.
	/// </summary>
	public float mateAttackTimeInSeconds;
	/// <summary>
	/// Local Y that UpdateGameOverUI gives the game-over sprite.
	/// </summary>
	public float gameOverNormalYPos = 60.0f;
	public float gameOverSpecialYPos = 140.0f;
	
	public GameObject terrain;
	
	/// <summary>
	/// Holds the first instance that ran Awake; later instances leave it unchanged.
	/// </summary>
	static GameController	sharedInstance;
	
	public delegate void MateDelegate();
	/// <summary>
	/// Raised from Update when the mate save countdown reaches zero.
	/// </summary>
	public event MateDelegate MateKilled;
	
	bool 	isUsingControls;
	bool	hasTouchCancelled;
	bool	mateAttackEnabled;
	bool	canAttackMate;
	
	int		collectedCurrency;
	int		battleWonCount;
	int		adventuresCompleteBonus;
	/// <summary>
	/// Counters for the blinking label coroutines: each step lowers the count by one and the
	/// blinking stops at zero.
	/// </summary>
	int		achLabelShowCount;
	int		helpLabelShowCount;
	int		lowEnergyShowCount;
	/// <summary>
	/// Seconds left on the ad countdown label, set to 5 by CheckForAds.
	/// </summary>
	int		adShowCounter;
	/// <summary>
	/// Last level shown, so UpdateData can detect a level rise and announce it once.
	/// </summary>
	int		prevLevel;
	
	/// <summary>
	/// Seconds left on the mate save countdown; Update lowers it only while saveTimeLabel is
	/// active.
	/// </summary>
	float	saveTime;
	
	/// <summary>
	/// Drives input gating: CanInteract is true only when started, and HasGameStarted is true for
	/// every state except not started.
	/// </summary>
	Constants.GameState	state;
	
	Constants.ExtraType adventuresExtra;
	Constants.EnemyType[] adventuresEnemyTypes;
	Constants.EnemyType adventuresEnemyParent;
	/// <summary>
	/// Kills still needed for each adventure target, at the same index as adventuresEnemyTypes.
	/// </summary>
	int[] adventuresCompleteValues;
	int extraCount;
	
	
	#region Unity Core

	//
	// Awake
	// 
	void Awake()
	{
		// The first controller to wake keeps the shared slot, so SharedController returns that
		// one.
		if(sharedInstance == null)
			sharedInstance	= this;
	}
	
	void OnEnable()
	{
		// The handlers are subscribed while the object is enabled and removed in OnDisable, so a
		// disabled controller does not react to the stamina events.
		staminaSlider.SliderEmpty 		+= SliderEmpty;
		staminaSlider.SliderLessThan20	+= SliderLessThan20;
	}
	
	void OnDisable()
	{
		staminaSlider.SliderEmpty 		-= SliderEmpty;
		staminaSlider.SliderLessThan20	-= SliderLessThan20;
	}

	//
	// Use this for initialization
	//
	void Start ()
	{
		Resources.UnloadUnusedAssets();
		Controller.Init();
		
		isUsingControls			= false;
	
		// Each level adds ten percent of the starting value, and the cast truncates. For example,
		// a start of 400 at level 5 gives 400 + 200 = 600; the cap below stops growth at 800.
		int maxStaminaVal		= Controller.staminaStartingValue + (int)(Controller.staminaStartingValue * 0.1f * Controller.GetLevel());
		
		if(maxStaminaVal > 800)
			maxStaminaVal		= 800;
		
		staminaSlider.Init(maxStaminaVal);
		
		collectedCurrency		= 0;
		battleWonCount			= 0;
		adventuresCompleteBonus = 0;
		achLabelShowCount		= 0;
		helpLabelShowCount		= 0;
		extraCount				= 0;
		
		int level				= Controller.GetLevel();
		levelLabel.text			= level.ToString();
		// prevLevel is set before UpdateData(0), so the first refresh does not count as a level
		// up.
		prevLevel				= level;
		
		// A zero gain only refreshes labels and level objects; it does not advance battle or
		// adventure progress.
		UpdateData(0);
		
		if(level < 5)
		{
			ShowBosses(false);
			secondMate.SetActive(false);
		}
		
		if(level < 10)
		{
			fireObjects.SetActive(false);
		}
		else
		{
			// From level 10 the mate-attack flag is raised on a repeating timer; mateAttackEnabled
			// stops UpdateData from starting a second timer.
			InvokeRepeating("CheckForMateAttack",mateAttackTimeInSeconds,mateAttackTimeInSeconds);
			mateAttackEnabled		= true;
		}
		
		saveTimeLabel.gameObject.SetActive(false);
		saveTimeTitle.gameObject.SetActive(false);
		
		// Input stays blocked until one of the start paths changes this state: HideMessagePanel,
		// the desktop branch of HideLoadingPanel, or AdventuresPlayClicked.
		state					= Constants.GameState.kGameStateNotStarted;
		
		adventuresExtra					= Constants.ExtraType.kExtraNone;
		adventuresEnemyParent			= Constants.EnemyType.kEnemyNone;
		
		if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
		{
			Constants.AdventuresData advData  		= Controller.GetAdventuresData();
			
			string heading					= advData.Heading();
			string description				= advData.Description();
			adventuresCompleteBonus			= advData.BonusValue();
			extraCount						= advData.ExtraCount();
			
			adventuresExtra					= advData.Extra();
			
			adventuresCompleteValues		= new int[advData.KillCount().Length];
			
			adventuresEnemyTypes 			= new Constants.EnemyType[advData.TargetType().Length];
			
			// The first target type is also passed to the enemy generator as the parent type in
			// CallEnemyGenerator.
			adventuresEnemyParent			= advData.TargetType()[0];
			
			// Kill counts and target types are copied by index, so this loop uses the length of
			// the kill-count array to index the target types too.
			for(int i=0; i < adventuresCompleteValues.Length; i++)
			{
				adventuresCompleteValues[i] = advData.KillCount()[i];
				
				adventuresEnemyTypes[i]		= advData.TargetType()[i];
			}
			
			adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelStart,"Adventure "+Controller.adventureNumber,heading,description,-1);
		}
		else
		{
			Controller.UpdateGamePlayCount();
			
			if(Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android)
			{
				loadingPanel.SetActive(true);
			}
			else
				loadingPanel.SetActive(true);
		}
		
		// Egg ids are 1-based: element i shows egg i+1 when it was laid, meaning its lay time is
		// nonzero, and it has not hatched.
		for(int i=0; i < eggs.Length; i++)
		{
			bool hatched			= Controller.GetEggHatched(i+1);
			int layTime				= Controller.GetEggLayTime(i+1);
			
			if(!hatched && layTime != 0)
			{
				eggs[i].SetActive(true);
			}
			
		}
		
		terrain.SetActive(true);
		
		StartCoroutine(HideLoadingPanel());
		
		// Every adShowTimeInSeconds the game checks whether an interstitial is ready and, if so,
		// starts the visible countdown.
		InvokeRepeating("CheckForAds",adShowTimeInSeconds,adShowTimeInSeconds);
	}
	
	//
	// Update is called once per frame
	//
	void Update ()
	{
		// Stamina drains and keys are read only in the started state, so pausing or ending the
		// game freezes the slider.
		if(CanInteract && HasGameStarted)
		{
			staminaSlider.UpdateSlider();
		
			CheckKeyboardControls();
		}
		
		// Escape, which is the Android back button, leaves for the menu in any state.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			HomePressed();
		}
		
		if(Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Only the first touch is checked, and only while a touch exists; otherwise the flag
			// keeps its last value.
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					hasTouchCancelled	= true;
				}
				else
					hasTouchCancelled	= false;
			}
		}
		
		if(saveTimeLabel.gameObject.activeSelf)
		{
			saveTime		-= Time.deltaTime;
			
			// Splits the remaining seconds into minutes and seconds, so 125.7 becomes "02:05".
			int m 		= (int)(saveTime / 60);
			int s 		= (int)(saveTime % 60);
			
			saveTimeLabel.text	= m.ToString("D2")+":"+s.ToString("D2");

			if(saveTime <= 0.0f)
			{
				// Hiding the labels stops this countdown, because the block runs only while the
				// label is active.
				StopSaveTimer();
				
				ShowMessage("Mate Killed");
				
				if(MateKilled != null)
				{
					MateKilled();
				}
			}
		}
	}
	
	//
	// OnDestroy
	//
	void OnDestroy()
	{
		if(sharedInstance !=  null)
		{
			Destroy(sharedInstance);
		}
	}

	#endregion
	
	#region Interactions
	//
	// Player Slider Empty
	//
	void SliderEmpty()
	{
		// In adventures, this path calls ShowGameOverItems without a star count, so the failed
		// panel is shown.
		player.Die();
		
		if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
		{
			gameOverLabel.text		="You Lost, Try Again";
		}
		
		ShowGameOverItems();
	}
	
	//
	// Player Slider has less than 20% Energy
	//
	void SliderLessThan20()
	{
		soundManager.PlayLowEnergySound();
		
		// Six show and hide cycles of half a second each make the warning blink for about six
		// seconds.
		lowEnergyShowCount			= 6;
		
		msgLabel.text				= "Energy Low,\nHunt Now!";
		
		ShowLowEnergyLabel();
	}
	
	//
	// ShowLow Energy Label
	//
	void ShowLowEnergyLabel()
	{
		msgLabel.gameObject.SetActive(true);
		
		Invoke("HideLowEnergyLabel",0.5f);
	}
	
	//
	// Hide Low Energy Label
	//
	void HideLowEnergyLabel()
	{
		lowEnergyShowCount--;
		
		msgLabel.gameObject.SetActive(false);
		
		// The show and hide pair keep scheduling each other until the counter reaches zero.
		if(lowEnergyShowCount > 0)
			Invoke("ShowLowEnergyLabel",0.5f);
		
	}
	
	//
	// Show/Hide Bosses
	//
	void ShowBosses(bool show)
	{
		for(int i=0; i < bosses.Length; i++)
		{
			bosses[i].SetActive(show);
		}
	}
	
	//
	// Battle Won
	//
	void BattleWon()
	{
		// The panel is shown first; the label text is written afterwards.
		ShowGameOverItems();
		
		gameOverLabel.text		="You Won!";
	}
	
	/// <summary>
	/// Only an adventure win passes 3 stars. Any other value, including the default -1, shows the
	/// adventure failed panel, and non-adventure modes ignore the value. The state check makes
	/// later calls do nothing once the game has ended.
	/// </summary>
	void ShowGameOverItems(int stars = -1)
	{
		if(state != Constants.GameState.kGameStateEnded)
		{
			state		= Constants.GameState.kGameStateEnded;
			
			enemyGenerator.StopGeneration();
			
			if(Controller.GetGameType() != Constants.GameType.kGameTypeAdventures)
			{
				gameOverPanel.SetActive(true);
				
				UpdateGameOverUI();
			}
			else
			{
				if(stars == 3)
				{
					UpdateData(adventuresCompleteBonus);
					
					// The bonus is added both to the on-screen total and to the stored currency.
					Controller.UpdateCurrency(adventuresCompleteBonus);
					
					adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted,"Adventure Complete","","Go Dog",3);
					
					Controller.UnlockAdventure(Controller.adventureNumber+1);
					
					Controller.SetAventureStars(Controller.adventureNumber,3);
					
					player.BecomeIdle(true);
				}
				else
					adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelFailed,"Adventure Failed","","Try Again Dog",0);
			}
			
			int playCount		= Controller.GetGamePlayCount();
			
			// An interstitial follows every second game, counted by the stored play count: at 2,
			// 4, 6 and so on.
			if(playCount%2 == 0 && playCount > 1)
				AdManager.ShowInterstial();

			// Stops the low-energy blink and the ad-check timer so they do not run over the end
			// screens.
			CancelInvoke("ShowLowEnergyLabel");
			CancelInvoke("HideLowEnergyLabel");
			CancelInvoke("CheckForAds");
			
			msgLabel.gameObject.SetActive(false);
			
			soundManager.PlayGameOverSound();
		}
	}
	
	//
	// UpdateGameOverUI
	//
	void UpdateGameOverUI()
	{
		gameOverSpriteTransform.localPosition	= new Vector3(gameOverSpriteTransform.localPosition.x,
		                                                                       gameOverNormalYPos,gameOverSpriteTransform.localPosition.z);
	}
	
	void LoadLevel(string levelName)
	{
		if(pausePanel.activeSelf)
		{
			// Unpausing first restores Time.timeScale to 1, since the time scale is global and
			// would otherwise carry a freeze into the next scene.
			PauseGame(false);
		}
		
		if(gameOverPanel.activeSelf)
		{
			gameOverPanel.SetActive(false);
		}
		
		if(adventuresPanel.gameObject.activeSelf)
		{
			adventuresPanel.gameObject.SetActive(false);
		}
		
		messagePanel.SetActive(true);
		
		Resources.UnloadUnusedAssets();
			
		Application.LoadLevel(levelName);
	}

	IEnumerator HideLoadingPanel()
	{
		// On mobile, the message panel stays up for another 4.5 seconds before play starts;
		// desktop starts at once; adventures wait for the play button.
		yield return new WaitForSeconds(1.0f);;
		loadingPanel.SetActive(false);
		
		joystick.SetActive(true);
		if(Controller.GetGameType() != Constants.GameType.kGameTypeAdventures)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android)
			{
				messagePanel.SetActive(true);
				
				StartCoroutine(HideMessagePanel());
			}
			else
			{
				state				= Constants.GameState.kGameStateStarted;
				messagePanel.SetActive(false);
			}
			
			if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
			{
				soundManager.PlayBattleStartSound();
			}
		}
		
		// Rotation is frozen once loading is done, so physics cannot tip the player over.
		player.GetComponent<Rigidbody>().constraints 	= RigidbodyConstraints.FreezeRotation;
		StartCoroutine(EnableComps());
		StartCoroutine(player.PlayStartingSound());
	}
	
	IEnumerator EnableComps()
	{
		// The camera and radar components are switched on half a second after loading ends.
		yield return new WaitForSeconds(0.5f);
		
		Camera.main.GetComponent<KTCamera>().enabled		= true;
		
		player.GetComponent<RadarSystem>().enabled			= true;
	}
	
	IEnumerator HideMessagePanel()
	{
		yield return new WaitForSeconds(4.5f);
		
		messagePanel.SetActive(false);
		
		state					= Constants.GameState.kGameStateStarted;
	}
	
	//
	// Called when the Joystick is Touched
	//
	void On_JoystickMoveStart(MovingJoystick move)
	{
		if(CanInteract && HasGameStarted)
		{
			// The joystick Y axis picks the gait: 0.5 or more runs, anything lower walks.
			Move(new Vector2(move.joystickValue.x,move.joystickValue.y),move.joystickAxis.y);
			
			// Read through UsingControls while a joystick drag is active.
			isUsingControls						= true;
		}
	}
	
	//
	// Called when the Joystick is moving
	//
	void On_JoystickMove(MovingJoystick move)
	{
		if(CanInteract && HasGameStarted)
		{
			Move(new Vector2(move.joystickValue.x,move.joystickValue.y),move.joystickAxis.y);
		}
	}
	
	//
	// Called when the Joystick is released
	//
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		if(CanInteract && HasGameStarted)
		{
			// Releasing the joystick always sends a zero move with the idle state.
			player.Move(Vector2.zero,Constants.PlayerState.kPlayerIdle);
			
			isUsingControls						= false;
		}
	}
	
	//
	// Move
	//
	void Move(Vector2 movingVal,float yAxis)
	{
		Constants.PlayerState playerState		= Constants.PlayerState.kPlayerWalking;
		
		if(yAxis >= 0.5f)
		{
			playerState							= Constants.PlayerState.kPlayerRunning;
		}
		
		player.Move(movingVal,playerState);
	}
	
	void CheckKeyboardControls()
	{
	}
	#endregion
	
	#region PublicMethods
	//
	// Return GameController
	//
	public static GameController SharedController()
	{
		return sharedInstance;
	}
	
	//
	// Public method to check if the cam should be moved away
	//
	public bool UsingControls
	{
		get {return isUsingControls;}
	}
	
	//
	// Get the Enemy type number
	//
	public int GetEnemyTypeNumber(Constants.EnemyType type)
	{
		// Maps each enemy type to a number from 1 to 11; any unlisted type, such as kEnemyNone,
		// returns 0.
		int returnType	= 0;
		
		switch(type)
		{
			case Constants.EnemyType.kEnemyPteranodon:
				
				returnType	= 9;
				
				break;
			case Constants.EnemyType.kEnemyParasaurolophus:
				
				returnType	= 4;
				
				break;
			case Constants.EnemyType.kEnemyTriceratops:
				
				returnType	= 7;
				
				break;
			case Constants.EnemyType.kEnemySpinosarurus:
				
				returnType	= 3;
				
				break;
			case Constants.EnemyType.kEnemyTrex:
				
				returnType	= 1;
				
				break;
			case Constants.EnemyType.kEnemyRaptor:
				
				returnType	= 6;
				
				break;
			case Constants.EnemyType.kEnemyRabbit:
				
				returnType	= 5;
				
				break;
			case Constants.EnemyType.kEnemyBirdDino:
				
				returnType	= 8;
				
				break;
			case Constants.EnemyType.kEnemyPig:
				
				returnType	= 2;
				
				break;
			case Constants.EnemyType.kEnemySmallPig:
				
				returnType	= 10;
				
				break;
			case Constants.EnemyType.kEnemySmallRaptor:
				
				returnType	= 11;
				
				break;
		}
		
		return returnType;
	}
	
	//
	// Get the Enemy Tag
	//
	public string GetEnemyTag(Constants.EnemyType type)
	{
		string returnTag	= string.Empty;
		
		switch(type)
		{
		case Constants.EnemyType.kEnemyPteranodon:
			
			returnTag	= "Pteranodon";
			
			break;
		case Constants.EnemyType.kEnemyParasaurolophus:
			
			returnTag	= "Parasaurolophus";
			
			break;
		case Constants.EnemyType.kEnemyTriceratops:
			
			returnTag	= "Triceratops";
			
			break;
		case Constants.EnemyType.kEnemySpinosarurus:
			
			returnTag	= "Spinosarurus";
			
			break;
		case Constants.EnemyType.kEnemyTrex:
			
			returnTag	= "Trex";
			
			break;
		case Constants.EnemyType.kEnemyRaptor:
			
			returnTag	= "Raptor";
			
			break;
		case Constants.EnemyType.kEnemyRabbit:
			
			returnTag	= "Rabbit";
			
			break;
		case Constants.EnemyType.kEnemyBirdDino:
			
			returnTag	= "BirdDino";
			
			break;
		case Constants.EnemyType.kEnemyPig:
			
			returnTag	= "Pig";
			
			break;
		// The small variants share their tags with the full-size pig and raptor, so tag checks
		// cannot tell them apart.
		case Constants.EnemyType.kEnemySmallPig:
			
			returnTag	= "Pig";
			
			break;
		case Constants.EnemyType.kEnemySmallRaptor:
			
			returnTag	= "Raptor";
			
			break;
		}
		
		return returnTag;
	}
	
	//
	// Update Values
	//
	public void UpdateData(int val,Constants.EnemyType type = Constants.EnemyType.kEnemyNone,Constants.ExtraType extra = Constants.ExtraType.kExtraNone)
	{
		// The gain adds to this session's collected total; the level comes from Controller, so
		// level changes caused elsewhere show up on the next call.
		collectedCurrency	+= val;
		
		currencyLabel.text	= collectedCurrency.ToString();
		
		int level 			= Controller.GetLevel();
		
		levelLabel.text		= level.ToString();
		
		if(level >= 10 && !fireObjects.activeSelf)
		{
			fireObjects.SetActive(true);
		}
		
		if(level >= 10 && !mateAttackEnabled)
		{
			mateAttackEnabled		= true;
			InvokeRepeating("CheckForMateAttack",mateAttackTimeInSeconds,mateAttackTimeInSeconds);
		}
		
		// Unlike the bosses, the second mate appears again here once level 5 is reached.
		if(level >= 5 && !secondMate.activeSelf)
		{
			secondMate.SetActive(true);
		}
		
		if(level > prevLevel)
		{
			prevLevel		= level;
			
			soundManager.PlayLevelUpSound();
			
			ShowAchNotification("Level Up");
		}
		
		// Only positive gains count as kills toward battle or adventure goals.
		if(val > 0)
		{
			if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
			{
				UpdateBattleWonCount();
			}
			else if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
			{
				UpdateAdventuresCount(type,extra);
			}
		}
	}
	
	public void ReduceEnemies(Enemy enemy)
	{
		enemyGenerator.ReduceEnemies(enemy);
	}
	
	//
	// Pause Game
	//
	public void PauseGame(bool isPaused)
	{
		if(isPaused)
		{
			state				= Constants.GameState.kGameStatePaused;
			
			// A time scale of zero also holds scaled-time Invoke calls and WaitForSeconds
			// coroutines until the game is unpaused.
			Time.timeScale		= 0.0f;
		}
		else
		{
			// Unpausing always sets the started state, whatever the state was before the pause.
			state				= Constants.GameState.kGameStateStarted;
			
			Time.timeScale		= 1.0f;
		}
		
		pausePanel.SetActive(isPaused);
	}
	
	#region button events
	//
	// HomePressed
	//
	public void HomePressed()
	{
		LoadLevel("MenuScene");
	}
	
	//
	// RestartPressed
	//
	public void RestartPressed()
	{
		LoadLevel(Application.loadedLevelName);
	}
	#endregion
	#endregion
	
	#region Battles
	//
	// Applies Damage
	//
	public void ApplyPlayerDamage(int damageValue)
	{
		staminaSlider.UpdateSliderValue(damageValue);
	}
	
	//
	// Update Battle Won Count
	//
	void UpdateBattleWonCount()
	{
		battleWonCount++;
		
		// The battle ends on the exact kill that equals Controller.battleEnemyCount.
		if(battleWonCount == Controller.battleEnemyCount)
		{
			BattleWon();
		}
	}
	#endregion
	
	#region Adventures
	//
	// UpdateAdventuresCount
	//
	void UpdateAdventuresCount(Constants.EnemyType type,Constants.ExtraType extra)
	{
		// Only the first target that matches the type and the extra condition is counted. An
		// adventure whose extra is kExtraCount accepts any extra.
		for(int i=0; i < adventuresEnemyTypes.Length; i++)
		{
			if(adventuresEnemyTypes[i] == type)
			{
				if(extra == adventuresExtra || adventuresExtra == Constants.ExtraType.kExtraCount)
				{
					RegisterAdventure(type,i);
					
					break;
				}
			}
		}
	}
	
	void RegisterAdventure(Constants.EnemyType type, int index)
	{
		// Each count stops at zero, so extra kills of a finished target do not offset other
		// targets.
		if(adventuresCompleteValues[index] > 0)
			adventuresCompleteValues[index]--;
		
		if(ShouldEndAdventure())
			ShowGameOverItems(3);
	}
		
	bool ShouldEndAdventure()
	{
		// Ends when every remaining count is zero. For example, kill counts {3,2} finish after
		// five counted kills.
		int sum		= 0;
		
		for(int i=0; i < adventuresCompleteValues.Length; i++)
		{
			sum		+= adventuresCompleteValues[i];
		}
		
		if(sum == 0)
			return true;
				
		return false;
	}
	
	public void AdventuresPlayClicked()
	{
		// Before play, this button starts the adventure; afterwards it moves to the next adventure
		// number, capped at maxAdventures, and reloads the scene.
		if(!HasGameStarted)
		{
			messagePanel.SetActive(false);
			
			adventuresPanel.gameObject.SetActive(false);
			
			state				= Constants.GameState.kGameStateStarted;
		}
		else
		{
			if(Controller.adventureNumber < Controller.maxAdventures)
				Controller.adventureNumber++;
			
			RestartPressed();
		}
	}
	#endregion
	
	#region BG Sound
	/// <summary>
	/// Plays the background sound.
	/// </summary>
	public void PlayBackgroundSound(bool isDay)
	{
		soundManager.PlayBackgroundSound(isDay);
	}
	#endregion
	
	#region CallEnmGen
	public void CallEnemyGenerator()
	{
		enemyGenerator.Init(adventuresExtra,extraCount,adventuresEnemyParent);
	}
	#endregion
	
	#region Upgrades
	public void UpgradesPressed()
	{
		Controller.shouldSwitchToUpgrades	= true;
			
		HomePressed();
		
	}
	#endregion
	
	#region AskForHelp
	public void AskForHelp()
	{
		// Family members are called before the checks, so the call happens even when no label is
		// shown.
		Constants.HelpState helpState	= player.CallFamilyMembers();
		
		if(player.State != Constants.PlayerState.kPlayerDead && helpState != Constants.HelpState.kHelpNoEnemy)
		{
			string helpText = "You don't have any Family yet";
			
			if(helpState == Constants.HelpState.kHelpOn)
				helpText 	= "Help is on the Way";
			
			helpLabel.text	= helpText;
			
			helpLabel.gameObject.SetActive(true);
			
			// Clears any pending hide so the label always stays up for a full two seconds after
			// the latest request.
			CancelInvoke("RemoveHelpLabel");
			
			Invoke("RemoveHelpLabel",2.0f);
		}
	}
	
	void RemoveHelpLabel()
	{
		CancelInvoke("RemoveHelpLabel");
		
		helpLabel.gameObject.SetActive(false);
	}
	#endregion
	
	#region Family
	//
	// Show Family Alert
	//
	public void ShowFamilyAlert()
	{
		soundManager.PlayFamilySound();
		
		ShowAchNotification("You found a\nfamily member!!");
	}
	#endregion
	
	#region Boss
	//
	// Show Boss Alert
	//
	public void ShowBossAlert()
	{
		soundManager.PlayBossSound();
		
		ShowAchNotification("Boss Defeated");
	}
	#endregion
	
	#region GameWon
	//
	// Show Game Won Alert
	//
	public void ShowGameWonAlert()
	{
		// The win notice appears one second after the request.
		Invoke("ShowGameWon",1.0f);
	}
	
	void ShowGameWon()
	{
		soundManager.PlayYouWonSound();
		// A count of 30 makes the notice blink for about 7.5 seconds at 0.25 seconds per step,
		// instead of the default 1.25 seconds.
		ShowAchNotification("You Won the Game",30);
	}
	
	#region Notification
	/// <summary>
	/// Each step waits 0.25 seconds, sets the visibility, lowers the counter, and restarts itself
	/// with the opposite visibility until the counter reaches zero, when the label is forced
	/// hidden.
	/// </summary>
	IEnumerator ShowLabel(bool show)
	{
		yield return new WaitForSeconds(0.25f);
		
		msgLabel.gameObject.SetActive(show);
		
		achLabelShowCount--;
		
		if(achLabelShowCount <= 0)
		{
			achLabelShowCount	= 0;
			
			msgLabel.gameObject.SetActive(false);
		}
		else
			CallLabelAgain(!show);
	}
	
	void CallLabelAgain(bool val)
	{
		// Started by method name so StopCoroutine("ShowLabel") in ShowAchNotification can stop a
		// blink that is already running.
		StartCoroutine("ShowLabel", val);
	}
	
	IEnumerator ShowHelpLabel(bool show)
	{
		yield return new WaitForSeconds(0.25f);
		
		helpLabel.gameObject.SetActive(show);
		
		helpLabelShowCount--;
		
		if(helpLabelShowCount <= 0)
		{
			helpLabelShowCount	= 0;
			
			helpLabel.gameObject.SetActive(false);
		}
		else
			CallHelpLabelAgain(!show);
	}
	
	void CallHelpLabelAgain(bool val)
	{
		StartCoroutine("ShowHelpLabel", val);
	}
	
	/// <summary>
	/// A new notice replaces the running one: the text and counter are reset and the old blink
	/// coroutine is stopped before a new one starts.
	/// </summary>
	void ShowAchNotification(string text, int val = 5)
	{
		achLabelShowCount		= val;
		msgLabel.text			= text;
		
		msgLabel.gameObject.SetActive(true);
		
		StopCoroutine("ShowLabel");
		StartCoroutine("ShowLabel", false);
	}
	
	void ShowTaskNotification(string text, int val = 5)
	{
		helpLabelShowCount		= val;
		helpLabel.text			= text;
		
		helpLabel.gameObject.SetActive(true);
		
		StopCoroutine("ShowHelpLabel");
		StartCoroutine("ShowHelpLabel", false);
	}
	#endregion
	#endregion
	
	#region Ads
	void CheckForAds()
	{
		if(AdManager.IsInterstitialAvailable())
		{
			// The label counts 5, 4, 3, 2, 1 at one-second steps through DecreaseCounter before
			// the interstitial is shown.
			adShowCounter				= 5;
			
			ShowAdLabel();
		}
	}
	
	void CheckForMateAttack()
	{
		// The flag is raised on each timer tick and stays true until it is set false through
		// CanAttackMate.
		canAttackMate		= true;
	}
	
	void ShowAdLabel()
	{
		adShowLabel.text			= "Ad will be shown in\n"+adShowCounter+" seconds";
		
		if(!adShowLabel.gameObject.activeSelf)
			adShowLabel.gameObject.SetActive(true);
		
		Invoke("DecreaseCounter",1.0f);
	}
	
	void DecreaseCounter()
	{
		adShowCounter--;
		
		if(adShowCounter > 0)
		{
			ShowAdLabel();
		}
		else
		{
			// Marks this interstitial as shown during play, unlike the one at game end.
			AdManager.duringGamePlay	= true;
			AdManager.ShowInterstial();
			
			adShowLabel.gameObject.SetActive(false);
		}
	}
	#endregion
	
	#region RefillStamina
	public void RefillEnergy()
	{
		staminaSlider.Refill();
		
		soundManager.PlayEatSound();
	}
	#endregion
	
	#region ResetJoystick
	public void ResetJoystick()
	{
		EasyJoystick joy = joystick.GetComponent<EasyJoystick>();
		
		joy.ResetTouchIndex();
	}
	#endregion
	
	
	#region Tasks
	public void ShowTaskText(string text)
	{
		ShowTaskNotification(text,5);
	}
	#endregion
	
	#region Mate
	public void ShowMateAttackText()
	{
		ShowAchNotification("Your Mate Is Under Attack\nreturn home");
		
		// Gives 180 seconds, shown as 03:00, before Update raises MateKilled.
		saveTime			= 180.0f;
		
		saveTimeLabel.gameObject.SetActive(true);
		saveTimeTitle.gameObject.SetActive(true);
	}
	#endregion
	
	#region Messages
	public void ShowMessage(string text)
	{
		ShowAchNotification(text);
	}
	
	public void StopSaveTimer()
	{
		saveTimeLabel.gameObject.SetActive(false);
		saveTimeTitle.gameObject.SetActive(false);
	}
	#endregion
	
	#region Checks
	public bool CanInteract
	{
		get
		{
			// True only while started; paused, ended and not started all block input.
			if(state == Constants.GameState.kGameStateStarted)
				return true;
			
			return false;
		}
	}
	
	public bool CanAttackMate
	{
		get
		{
			return canAttackMate;
		}
		
		set
		{
			canAttackMate = value;
		}
	}
	
	public bool HasGameStarted
	{
		get
		{
			if(state == Constants.GameState.kGameStateNotStarted)
				return false;
			
			return true;
		}
	}
	#endregion
}
