using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Performs all the supporting functions for <c>Enemy</c> behaviour in the game.
/// </summary>
public class Enemy : MonoBehaviour {

	/// <summary>
	/// Stores the enemy model. This is required for the critters to specify propeller objects separately.
	/// </summary>
	public GameObject model;

	/// <summary>
	/// Stores if enemy can attack.
	/// </summary>
	public bool canAttack;

	/// <summary>
	/// Stores if enemy is small enough that the negative collider buffer should be used to determine the collider region.
	/// </summary>
	public bool isSmall;

	/// <summary>
	/// Stores if enemy is a collider trigger based <c>Enemy</c>.
	/// </summary>
	public bool isColliderTriggerEnemy;

	/// <summary>
	/// Stores if enemy can fly.
	/// </summary>
	public bool canFly;

	/// <summary>
	/// Stores the transform representing the linecast end position.
	/// </summary>
	public Transform lineCastEnd;

	/// <summary>
	/// Stores the type.
	/// </summary>
	public Constants.EnemyType type;

	/// <summary>
	/// Stores the extra.
	/// </summary>
	public Constants.ExtraType extra;

	/// <summary>
	/// Stores the energy bar object.
	/// </summary>
	public EnergyBar energyBar;

	/// <summary>
	/// Stores the layers.
	/// </summary>
	public LayerMask linecastTargetLayer;

	/// <summary>
	/// The particle system prefab effect played when an attack hit occurs.
	/// </summary>
	public GameObject bloodEffect;

	/// <summary>
	/// The effect played when the enemy dies.
	/// </summary>
	public GameObject dieEffect;

	/// <summary>
	/// Stores the maximum health.
	/// </summary>
	public int maxHealth = 80;

	/// <summary>
	/// Stores the reward value.
	/// </summary>
	public int rewardValue = 60;

	/// <summary>
	/// Stores the damage value.
	/// </summary>
	public int damageValue;

	/// <summary>
	/// Stores the speed.
	/// </summary>
	public int speed;

	/// <summary>
	/// Stores the multiplier for collider region determination.
	/// </summary>
	public int smallColliderMultiplier = 1;

	/// <summary>
	/// Stores the animation speed for the attack.
	/// </summary>
	public float attackAnimSpeed = 1f;

	/// <summary>
	/// Stores the animation speed for the running.
	/// </summary>
	public float runAnimSpeed = 1f;

	/// <summary>
	/// Enable to detect attack on the player.
	/// </summary>
	public float distanceCheckValue = 10f;

	/// <summary>
	/// Stores the normal collider height.
	/// </summary>
	public float normalColliderHeight;

	/// <summary>
	/// Stores the flying collider height.
	/// </summary>
	public float flyingColliderHeight;

	/// <summary>
	/// List of idle animations.
	/// </summary>
	public string[] idleAnimName;

	/// <summary>
	/// Name of the death animation.
	/// </summary>
	public string deathAnimName;

	/// <summary>
	/// Name of the running animation.
	/// </summary>
	public string runningAnimName;

	/// <summary>
	/// Name of the attack animation.
	/// </summary>
	public string attackAnimName;

	/// <summary>
	/// Stores the audio source to be played on enemy death.
	/// </summary>
	public AudioSource deathSource;

	/// <summary>
	/// Stores the audio source to be played on attack.
	/// </summary>
	public AudioSource attackSource;

	/// <summary>
	/// Stores the task object associated with this <c>Enemy</c>.
	/// </summary>
	public Task task;

	/// <summary>
	/// Stores the state.
	/// </summary>
	private Constants.EnemyState state;

	/// <summary>
	/// Stores the type number.
	/// </summary>
	private int typeNumber;

	/// <summary>
	/// Stores the health.
	/// </summary>
	private int health;

	/// <summary>
	/// Stores the rigidbody.
	/// </summary>
	private Rigidbody myRigidbody;

	/// <summary>
	/// Stores the transform.
	/// </summary>
	private Transform myTransform;

	/// <summary>
	/// Stores the player position.
	/// </summary>
	private Transform playerTransform;

	/// <summary>
	/// Stores the target direction.
	/// </summary>
	private Vector3 targetDir;

	/// <summary>
	/// Stores the time spent in air.
	/// </summary>
	private float inAirTime;

	/// <summary>
	/// Indicates whether the enemy is grounded or not.
	/// </summary>
	private bool isGrounded;

	/// <summary>
	/// Indicates whether the enemy is safe or not.
	/// </summary>
	private bool isSafe;

	/// <summary>
	/// Indicates whether the enemy should stop or not.
	/// </summary>
	private bool shouldStopLooking;

	/// <summary>
	/// Indicates whether the enemy should stop or not.
	/// </summary>
	private bool shouldStop;

	/// <summary>
	/// Stores the enemy renderer.
	/// </summary>
	private Renderer enemyRenderer;

	/// <summary>
	/// Stores the player mate.
	/// </summary>
	private FamilyMember playerMate;

	/// <summary>
	/// This method is called before the first frame update.
	/// </summary>
	void Start() {
		// Only collider-trigger enemies set themselves up here. Reset must run before Init because
		// Init uses the myTransform cached by Reset.
		if (isColliderTriggerEnemy) {
			this.Reset();
			this.Init();
		}
	}

	/// <summary>
	/// This method is called when the object is destroyed.
	/// </summary>
	void OnDestroy() {
		CancelInvoke();
	}

	/// <summary>
	/// This method is called on collision.
	/// </summary>
	private void OnCollisionEnter(Collision other) {
		// Touching terrain clears the air timer that DoPhysics uses to pull the enemy down after
		// 0.5 s airborne.
		if (other.gameObject.CompareTag("Terrain")) {
			isGrounded = true;
			inAirTime = 0;
		}
	}

	private void OnCollisionExit(Collision other) {
		if (other.gameObject.CompareTag("Terrain")) {
			isGrounded = false;
		}
	}

	/// <summary>
	/// This method is called once per frame.
	/// </summary>
	void Update() {
		// Attack checks run only while running or attacking. Obstacle turning and slope tilting
		// pause during an attack and whenever the GameController disallows interaction.
		if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyChangingDirection || state == Constants.EnemyState.kEnemyAttacking) {
			if (state == Constants.EnemyState.kEnemyAttacking || state == Constants.EnemyState.kEnemyRunning) {
				if (canAttack) {
					CheckForAttack();
				}
			}
			if (state != Constants.EnemyState.kEnemyAttacking && GameController.SharedController().CanInteract) {
				CheckInFront();
				RotateOnSlope();
			}
		}
		// Air time accumulates in every state, including idle and dead.
		UpdateAirTime();
	}

	/// <summary>
	/// This method is called at a fixed interval for physics based calculation.
	/// </summary>
	private void FixedUpdate() {
		DoPhysics();
	}

	/// <summary>
	/// Increases the height of the collider region.
	/// </summary>
	private void IncreaseColliderHeight() {
		// Only flyers resize, and this needs a BoxCollider. Only the height changes, between the
		// two inspector values.
		if (canFly) {
			BoxCollider myCollider = GetComponent<BoxCollider>();
			myCollider.size = new Vector3(myCollider.size.x, flyingColliderHeight, myCollider.size.z);
		}
	}

	/// <summary>
	/// Decreases the height of the collider region.
	/// </summary>
	private void DecreaseColliderHeight() {
		if (canFly) {
			BoxCollider myCollider = GetComponent<BoxCollider>();
			myCollider.size = new Vector3(myCollider.size.x, normalColliderHeight, myCollider.size.z);
		}
	}

	/// <summary>
	/// Checks if the player or a mate is in attack range.
	/// </summary>
	private void CheckForAttack() {
		float distance = 0;
		// The target is the mate when one was given to Init, otherwise the player. The same choice
		// repeats throughout this class.
		if (playerMate == null) {
			distance = Vector3.Distance(myTransform.position, playerTransform.position);
		} else {
			distance = Vector3.Distance(myTransform.position, playerMate.transform.position);
		}

		// An attack starts within distanceCheckValue and is dropped here only at twice that
		// distance. For example, with 10 it starts at 10 or less and ends here at 20 or more.
		if (distance <= distanceCheckValue) {
			// Entering the attack happens once. Later frames only turn the enemy toward its
			// target.
			if (state != Constants.EnemyState.kEnemyAttacking) {
				state = Constants.EnemyState.kEnemyAttacking;
				model.GetComponent<Animation>()[attackAnimName].speed = attackAnimSpeed;
				CancelInvoke("ContinueIdleAnimation");
				model.GetComponent<Animation>().CrossFade(attackAnimName);
				DecreaseColliderHeight();
				// Any earlier damage loop is cancelled so only one repeats.
				CancelInvoke("DecreasePlayerHealth");
				CheckForPlayerRotation();
				// Damage ticks every half clip length. For example, a 1.2 s attack clip hits every
				// 0.6 s, with the first hit at 0.6 s.
				float time = model.GetComponent<Animation>().GetClip(attackAnimName).length;
				InvokeRepeating("DecreasePlayerHealth", time / 2, time / 2);
				if (attackSource) {
					attackSource.Play();
				}
			}
			if (playerMate == null) {
				targetDir = Vector3.Normalize(playerTransform.position - myTransform.position);
			} else {
				targetDir = Vector3.Normalize(playerMate.transform.position - myTransform.position);
			}
			myTransform.forward = Vector3.Slerp(myTransform.forward, targetDir, Time.deltaTime * 2f);
		} else if (state == Constants.EnemyState.kEnemyAttacking && distance >= (distanceCheckValue * 2f)) {
			CancelInvoke("DecreasePlayerHealth");
			if (!isColliderTriggerEnemy) {
				BecomeSafe();
			} else {
				Provoked(true);
			}
		}
	}

	/// <summary>
	/// Stops looking at the player's eyes.
	/// </summary>
	private void StopLooking() { 
		// The player's look-at is used only when no mate is the target.
		if (playerMate == null) {
			playerTransform.GetComponent<KTPlayer>().StopLookAt(this);
		}
	}

	/// <summary>
	/// Checks if the player should look towards the <c>Enemy</c> or a mate.
	/// </summary>
	private void CheckForPlayerRotation() {
		if (playerMate == null) {
			KTPlayer player = playerTransform.GetComponent<KTPlayer>();
			shouldStopLooking = player.MakeLookAt(this);
		}
	}

	/// <summary>
	/// Decreases a player or mate's health.
	/// </summary>
	private void DecreasePlayerHealth() {
		float distance = 0;
		if (playerMate == null) {
			distance = Vector3.Distance(myTransform.position, playerTransform.position);
			KTPlayer player = playerTransform.GetComponent<KTPlayer>();
			// A hit lands only while attacking, in range, and while the player can take damage.
			// damageValue / 2 is integer division, so 15 gives 7.
			if (state == Constants.EnemyState.kEnemyAttacking && player.CanTakeDamage() && distance <= distanceCheckValue) {
				GameController.SharedController().ApplyPlayerDamage(damageValue / 2);
				player.TakeDamage();
				CheckForPlayerRotation();
			} else if (!player.CanTakeDamage()) {
				BecomeSafe();
			} else if (!shouldStop) {
				BecomeSafe();
				if (isColliderTriggerEnemy) {
					Provoked(true);
				}
			}
		} else {
			distance = Vector3.Distance(myTransform.position, playerMate.transform.position);
			if (state == Constants.EnemyState.kEnemyAttacking && playerMate.CanBeAttacked() && distance <= distanceCheckValue) {
				playerMate.ApplyDamage();
				CheckForPlayerRotation();
			} else if (!playerMate.CanBeAttacked()) {
				BecomeSafe();
			} else if (!shouldStop) {
				BecomeSafe();
				if (isColliderTriggerEnemy) {
					Provoked(true);
				}
			}
		}
	}

	/// <summary>
	/// Checks to see if there is something in front of <c>Enemy</c> and turns around on detection of obstacle.
	/// </summary>
	private void CheckInFront() {
		RaycastHit hit;

		// extents.y is half the collider height, so the offset is a quarter of the height. For
		// example, with height 4 and multiplier 1, small enemies start 1 above the centre and
		// others 1 below.
		float yPos = 0f;
		if (isSmall) {
			yPos = GetComponent<Collider>().bounds.extents.y / 2 * smallColliderMultiplier;
		} else {
			yPos = -(GetComponent<Collider>().bounds.extents.y / 2);
		}

		bool isHit = Physics.Linecast(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y + yPos, GetComponent<Collider>().bounds.center.z), lineCastEnd.position, out hit);
		if (isHit) {
			// Only the player, other enemies and terrain count as obstacles, and the enemy's own
			// collider is ignored. It yaws at 1000 degrees per second while blocked, about 16.7
			// degrees per frame at 60 fps.
			if (hit.transform.CompareTag("Player") || hit.transform.GetComponent<Enemy>() || hit.transform.CompareTag("Terrain")) {
				if (hit.transform.gameObject != this.gameObject) {
					if (state != Constants.EnemyState.kEnemyChangingDirection) {
						state = Constants.EnemyState.kEnemyChangingDirection;
					}
					myTransform.Rotate(Vector3.up * Time.deltaTime * 1000f);
				}
			}
		} else if (state == Constants.EnemyState.kEnemyChangingDirection) {
			state = Constants.EnemyState.kEnemyRunning;
		}
	}

	/// <summary>
	/// Checks if <c>Enemy</c> should be removed due to being too far away from the player.
	/// </summary>
	private void CheckForRemoval() {
		// Removal applies only to unsafe, non-trigger enemies. Attackers give up beyond 30 units,
		// others beyond 100.
		if (!isSafe) {
			float distance = 0;
			if (playerMate == null) {
				distance = Vector3.Distance(myTransform.position, playerTransform.position);
			} else {
				distance = Vector3.Distance(myTransform.position, playerMate.transform.position);
			}
			float offset = 100f;
			if (canAttack) {
				offset = 30f;
			}
			if (distance > offset && !isColliderTriggerEnemy) {
				BecomeSafe();
			}
		}
	}

	/// <summary>
	/// Updates the amount spent in air.
	/// </summary>
	private void UpdateAirTime() {
		if (!isGrounded) {
			inAirTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Tells whether the player is to the left of the enemy.
	/// </summary>
	/// <returns><c>true</c>, if player is on left, <c>false</c> otherwise.</returns>
	private bool isPlayerOnLeft() {
		Vector3 localPlayerPos = Vector3.zero;
		if (playerMate == null) {
			localPlayerPos = myTransform.InverseTransformPoint(playerTransform.position);
		} else {
			localPlayerPos = myTransform.InverseTransformPoint(playerMate.transform.position);
		}

		// Negative local x means the target lies to the enemy's own left.
		if (localPlayerPos.x < 0f) {
			return true;
		} 

		return false;
	}

	/// <summary>
	/// Calculates the initial direction to get <c>Enemy</c> going towards the player.
	/// </summary>
	private void CalculateInitialDirection() {
		// Attackers keep their current facing. Others take the target's facing and so run the same
		// way.
		if (canAttack) {
			targetDir = myTransform.forward;
		} else if (playerMate == null) {
			targetDir = playerTransform.forward;
		} else {
			targetDir = playerMate.transform.forward;
		}
	}

	/// <summary>
	/// Calculates the direction in which the enemy should move.
	/// </summary>
	private void CalculateMoveDirection() {
		Vector3 direction = Vector3.zero;
		if (playerMate == null) {
			direction = (myTransform.position - playerTransform.position);
		} else {
			direction = (myTransform.position - playerMate.transform.position);
		}
		direction.Normalize();

		Vector3 localDir = myTransform.InverseTransformDirection(myTransform.forward);

		// Outside a ±0.02 vertical band, the target direction is the local forward plus a 0.4
		// sideways part away from the target's side. Inside the band, targetDir is left unchanged.
		if (direction.y > 0.02f || direction.y < -0.02f) {
			if (isPlayerOnLeft()) {
				targetDir = myTransform.TransformDirection(new Vector3(0.4f, localDir.y, localDir.z));
			} else {
				targetDir = myTransform.TransformDirection(new Vector3(-0.4f, localDir.y, localDir.z));
			}
		}
	}

	/// <summary>
	/// Performs the enemy movement calcluation.
	/// </summary>
	private void DoPhysics() {
		// Movement is computed only while running, idle or dead.
		if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyIdle || state == Constants.EnemyState.kEnemyDead) {
			if (state == Constants.EnemyState.kEnemyRunning) {
				if (canAttack) {
					if (playerMate == null) {
						targetDir = Vector3.Normalize(playerTransform.position - myTransform.position);
					} else {
						targetDir = Vector3.Normalize(playerMate.transform.position - myTransform.position);
					}
					// The vertical part is zeroed so attackers chase along the ground plane.
					targetDir.y = 0f;
				} else {
					CalculateMoveDirection();
				}
				if (!shouldStop) {
					myTransform.forward = Vector3.Slerp(myTransform.forward, targetDir, Time.deltaTime * 2f);
					// In FixedUpdate, Time.deltaTime equals the fixed step. For example, speed 300
					// at 0.02 s gives 6 units per second.
					myRigidbody.velocity = myTransform.forward * speed * Time.deltaTime;
				} else {
					// A stopped enemy eases to rest. Clips are crossfaded only when not already
					// playing, so they are not restarted every step.
					myRigidbody.velocity = Vector3.Lerp(myRigidbody.velocity, Vector3.zero, Time.fixedDeltaTime * 10f);
					if (canAttack) {
						if (!model.GetComponent<Animation>().IsPlaying(attackAnimName)) {
							model.GetComponent<Animation>().CrossFade(attackAnimName);
						}
					} else {
						if (!model.GetComponent<Animation>().IsPlaying(idleAnimName[0])) {
							model.GetComponent<Animation>().CrossFade(idleAnimName[0]);
						}
					}
				}
			} else if (canFly && state == Constants.EnemyState.kEnemyDead && !isGrounded) {
				// Dead flyers fall at a constant 10 units per second until they touch terrain.
				myRigidbody.velocity = new Vector3(0f, -10f, 0f);
			}

			// After more than 0.5 s airborne, upward velocity is turned downward. Enemies that are
			// not running drop straight down at 50.
			if (inAirTime > 0.5f) {
				float y = myRigidbody.velocity.y * 1f;
				if (y > 0) {
					y *= -1;
				}
				Vector3 yVelocity = new Vector3(myRigidbody.velocity.x, y, myRigidbody.velocity.z);
				if (state != Constants.EnemyState.kEnemyRunning) {
					yVelocity = new Vector3(0f, -50f, 0f);
				}
				myRigidbody.velocity = yVelocity;
			}
		}
	}

	/// <summary>
	/// Turns the enemy model on the plane of the terrain it is walking on.
	/// </summary>
	private void RotateOnSlope() {
		RaycastHit hit;
		Ray ray = new Ray(GetComponent<Collider>().bounds.center, Vector3.down);
		// The ray reaches the full collider height below its centre.
		if (Physics.Raycast(ray, out hit, GetComponent<Collider>().bounds.extents.y * 2)) {
			if (hit.transform.tag.Equals("Terrain")) {
				// Aligns the enemy's up axis with the terrain normal but keeps the current z roll,
				// blending at deltaTime × 4 each frame.
				Quaternion q = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
				q.eulerAngles = new Vector3(q.eulerAngles.x, q.eulerAngles.y, myTransform.eulerAngles.z);
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, q, Time.deltaTime * 4f);
			} else {
				// Over anything other than terrain, only yaw is kept.
				myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0f);
			}
		}
	}

	/// <summary>
	/// Checks to see if a task should be performed or not.
	/// </summary>
	private void CheckForTask() {
		if (task) {
			task.Activate();
		}
	}

	/// <summary>
	/// Kills the <c>Enemy</c>.
	/// </summary>
	/// <param name="shouldPlaySound">Indicates if death sound sohuld be played or not.</param>
	private void Die(bool shouldPlaySound) {
		energyBar.gameObject.SetActive(false);
		state = Constants.EnemyState.kEnemyDead;
		myRigidbody.velocity = Vector3.zero;
		// Dead flyers may still fall vertically. All other enemies are frozen in place.
		if (canFly) {
			myRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		} else {
			myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
		// A false argument skips sound, boss unlocks, energy refill and mate rescue. Init uses
		// that to discard a bad spawn.
		if (shouldPlaySound) {
			if (deathSource) {
				deathSource.Play();
			}
			// Bosses are recognised by their GameObject name.
			if (myTransform.name.Equals("SpinoBoss")) {
				GameController.SharedController().ShowBossAlert();
				CheckForTask();
				Controller.UnlockSpinoBoss();
			} else if (myTransform.name.Equals("parasaurolophusBoss")) {
				GameController.SharedController().ShowBossAlert();
				CheckForTask();
				Controller.UnlockParasaurolophusBoss();
			} else if (myTransform.name.Equals("TrexBoss")) {
				GameController.SharedController().ShowBossAlert();
				CheckForTask();
				Controller.UnlockTrexBoss();
			} else if (myTransform.name.Equals("RaptorBoss")) {
				GameController.SharedController().ShowBossAlert();
				CheckForTask();
				Controller.UnlockRaptorBoss();
			} else if (myTransform.name.Equals("TriceratopsBoss")) {
				GameController.SharedController().ShowBossAlert();
				CheckForTask();
				Controller.UnlockTriceratopsBoss();
			} else if (myTransform.name.Equals("PteranodonBoss")) {
				GameController.SharedController().ShowBossAlert();
				CheckForTask();
				Controller.UnlockPteranodonBoss();
			}
			GameController.SharedController().RefillEnergy();
			if (playerMate != null) {
				GameController.SharedController().StopSaveTimer();
				GameController.SharedController().ShowMessage("Mate Saved!");
			}
		}
		// Without a death clip, the die effect is used instead. The collider becomes a trigger and
		// the renderer is hidden after 0.25 s. Switching the effect off first restarts it if it is
		// still active.
		if (model.GetComponent<Animation>()[deathAnimName] != null) {
			CancelInvoke("ContinueIdleAnimation");
			model.GetComponent<Animation>().CrossFade(deathAnimName);
			DecreaseColliderHeight();
		} else if (dieEffect != null) {
			GetComponent<Collider>().isTrigger = true;
			if (dieEffect.activeSelf) {
				dieEffect.SetActive(false);
			}
			dieEffect.SetActive(true);
			StartCoroutine(TurnOffRenderer());
		}
		// Drops the tag assigned in Init.
		gameObject.tag = "Untagged";
		StopLooking();
	}

	/// <summary>
	/// Turns off the renderer after the given duration.
	/// </summary>
	/// <returns>The coroutine enumerator.</returns>
	private IEnumerator TurnOffRenderer() {
		yield return new WaitForSeconds(0.25f);
		if (gameObject.GetComponentInChildren<Renderer>()) {
			gameObject.GetComponentInChildren<Renderer>().enabled = false;
		}
	}

	/// <summary>
	/// Updates the stats for the victory <c>Enemy</c>.
	/// </summary>
	private void UpdateStats() {
		Controller.UpdateKills(typeNumber, 1);
		// The first ever kill completes task 1 and raises this instance's rewardValue to 1000 for
		// good, before the currency is updated.
		if (!Controller.IsTaskCompleted(1)) {
			rewardValue = 1000;
			GameController.SharedController().ShowTaskText("First Hunt");
			Controller.CompleteTask(1);
			GameController.SharedController().soundManager.PlayTaskSound(null);
		}
		Controller.UpdateCurrency(rewardValue);
		GameController.SharedController().UpdateData(rewardValue, type, extra);
	}

	/// <summary>
	/// Plays the idle animation.
	/// </summary>
	private void PlayIdleAnimation() {
		// With two idle clips, this alternates clip 0, clip 1, clip 0 and so on, each waiting its
		// clip length. It stops as soon as the state leaves free or idle.
		if (state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
			model.GetComponent<Animation>().CrossFade(idleAnimName[0]);
			DecreaseColliderHeight();
			if (idleAnimName.Length > 1) {
				CancelInvoke("ContinueIdleAnimation");
				float time = model.GetComponent<Animation>()[idleAnimName[0]].length;
				Invoke("ContinueIdleAnimation", time);
			}
		}
	}

	/// <summary>
	/// Animates the second phase of the idle animation.
	/// </summary>
	private void ContinueIdleAnimation() {
		if (state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
			model.GetComponent<Animation>().CrossFade(idleAnimName[1]);
			DecreaseColliderHeight();
			float time = model.GetComponent<Animation>()[idleAnimName[1]].length;
			Invoke("RepeatIdleAnimation", time);
		}
	}

	/// <summary>
	/// Repeats the idle animation.
	/// </summary>
	private void RepeatIdleAnimation() {
		PlayIdleAnimation();
	}

	private IEnumerator StopBlood() {
		yield return new WaitForSeconds(1f);
		bloodEffect.SetActive(false);
	}

	/// <summary>
	/// Draws helper to show the line cast.
	/// </summary>
	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y - GetComponent<Collider>().bounds.extents.y / 2, GetComponent<Collider>().bounds.center.z), lineCastEnd.position);
	}

	/// <summary>
	/// Chase after the player.
	/// </summary>
	public void Provoked(bool isForced = false) {
		// Provokes only from idle, or with force from any state but dead. A free enemy, after
		// Reset and before Init, needs force.
		if (state == Constants.EnemyState.kEnemyIdle || (isForced && state != Constants.EnemyState.kEnemyDead)) {
			CalculateInitialDirection();
			state = Constants.EnemyState.kEnemyRunning;
			CancelInvoke("ContinueIdleAnimation");
			model.GetComponent<Animation>().CrossFade(runningAnimName);
			IncreaseColliderHeight();
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset() {
		// Unity also calls a method named Reset when the component is reset in the editor.
		if (model == null) {
			model = this.gameObject;
		}
		shouldStopLooking = false;
		// Clears pending removal checks, damage loops and idle loops from the previous life.
		CancelInvoke();
		if (GameController.SharedController().player != null && playerTransform == null) {
			playerTransform = GameController.SharedController().player.transform;
		}
		playerMate = null;
		// Must be free before PlayIdleAnimation, which only animates free or idle enemies.
		state = Constants.EnemyState.kEnemyFree;
		PlayIdleAnimation();
		health = maxHealth;
		inAirTime = 0f;
		shouldStop = false;
		isGrounded = true;
		GetComponent<Collider>().isTrigger = false;
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		if (enemyRenderer == null) {
			enemyRenderer = GetComponentInChildren<Renderer>();
		}
		typeNumber = GameController.SharedController().GetEnemyTypeNumber(type);
		model.GetComponent<Animation>()[runningAnimName].speed = runAnimSpeed;
		myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		float yPos = 0f;
		if (isSmall) {
			yPos = GetComponent<Collider>().bounds.extents.y / 2 * smallColliderMultiplier;
		} else {
			yPos = -(GetComponent<Collider>().bounds.extents.y / 2);
		}
		// Re-shows a renderer hidden by TurnOffRenderer.
		if (gameObject.GetComponentInChildren<Renderer>() && !gameObject.GetComponentInChildren<Renderer>().enabled) {
			gameObject.GetComponentInChildren<Renderer>().enabled = true;
		}
		// Puts the linecast end at the same height as the CheckInFront start point.
		lineCastEnd.position = new Vector3(lineCastEnd.position.x, GetComponent<Collider>().bounds.center.y + yPos, lineCastEnd.position.z);
		// Ordinary enemies are left inactive after a reset.
		if (!isColliderTriggerEnemy) {
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(FamilyMember mate = null) {
		if (model == null) {
			model = this.gameObject;
		}
		playerMate = mate;
		shouldStopLooking = false;
		// CheckForRemoval does nothing while this is true. In this class, only the IsSafe setter
		// clears it.
		isSafe = true;
		myTransform.eulerAngles = Vector3.zero;
		gameObject.tag = GameController.SharedController().GetEnemyTag(type);
		state = Constants.EnemyState.kEnemyIdle;
		energyBar.gameObject.SetActive(true);
		energyBar.SetValueMax(maxHealth);
		// The bar shows the health restored by Reset.
		energyBar.SetValueCurrent(health);
		EnergyBarToolkit.FilledRendererUGUI ETK = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
		ETK.spriteBarColor = Color.green;
		// Ordinary enemies snap to the ground below them. If nothing is hit, or the hit is neither
		// terrain nor water, the spawn dies silently and is removed.
		if (!isColliderTriggerEnemy) {
			RaycastHit hit;
			if (Physics.Raycast(myTransform.position, Vector3.down, out hit, Mathf.Infinity)) {
				if (hit.transform.tag.Equals("Terrain") || hit.transform.tag.Equals("Water")) {
					myTransform.position = hit.point;
				} else {
					Die(false);
					Remove();
				}
			} else {
				Die(false);
				Remove();
			}
		}
		DecreaseColliderHeight();
		isGrounded = true;
		// Removal checks run every 2 s for attackers and every 5 s otherwise, with the first check
		// after the same delay.
		int checkInterval = 5;
		if (canAttack) {
			checkInterval = 2;
		}
		InvokeRepeating("CheckForRemoval", checkInterval, checkInterval);
	}

	/// <summary>
	/// Becomes safe and removed from active list after the given duration.
	/// </summary>
	public void BecomeSafe() {
		// Only running or attacking enemies go idle. Other states are left unchanged.
		if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyAttacking) {
			isSafe = true;
			state = Constants.EnemyState.kEnemyIdle;
			PlayIdleAnimation();
			StopLooking();
		}
	}

	/// <summary>
	/// Applies the player damage.
	/// </summary>
	/// <returns>Bool indicating if <c>Enemy</c> should be removed or not.</returns>
	/// <param name="playerDamage">Player damage.</param>
	public bool ApplyDamage(int playerDamage) {
		bool shouldRemove = false;
		if (state != Constants.EnemyState.kEnemyDead) {
			health -= playerDamage;
			energyBar.SetValueCurrent(health);
			// The percentage is truncated. For example, 7/80 gives 8.75, then 8, which is red.
			// 24/80 gives 30, which is yellow. Above 30 the colour is left as set.
			float healthPercentage = ((float)health / maxHealth) * 100;
			int healthInt = (int)healthPercentage;
			// Stats come before Die. Once the state is dead, later hits are ignored. Health may go
			// below zero.
			if (health <= 0) {
				UpdateStats();
				Die(true);
				shouldRemove = true;
			} 
			if (healthInt <= 10) {
				EnergyBarToolkit.FilledRendererUGUI ETK = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
				if (ETK.spriteBarColor != Color.red) {
					ETK.spriteBarColor = Color.red;
				}
			} else if (healthInt <= 30) {
				EnergyBarToolkit.FilledRendererUGUI ETK = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
				if (ETK.spriteBarColor != Color.yellow) {
					ETK.spriteBarColor = Color.yellow;
				}
			}
		}
		return shouldRemove;
	}

	/// <summary>
	/// Remove this instance from this list and decrease the enemies count.
	/// </summary>
	public void Remove() {
		// Only dead enemies are removed. Trigger enemies are not counted against the enemy total.
		if (state == Constants.EnemyState.kEnemyDead) {
			if (!isColliderTriggerEnemy) {
				GameController.SharedController().ReduceEnemies(this);
			}
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Checks if it can be provoked.
	/// </summary>
	/// <returns><c>true</c>, if provoke is possible, <c>false</c> otherwise.</returns>
	public bool CanProvoke() {
		// Collider-trigger enemies are never offered for provocation here.
		if (state == Constants.EnemyState.kEnemyIdle && !isColliderTriggerEnemy) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks if it is free for provocation.
	/// </summary>
	/// <returns><c>true</c>, if is free, <c>false</c> otherwise.</returns>
	public bool IsFree() {
		if (state == Constants.EnemyState.kEnemyFree) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops the critter from roaming.
	/// </summary>
	public void Stop() {
		// Freezes all rigidbody motion once. Reset clears the flag and restores FreezeRotation.
		if (!shouldStop) {
			shouldStop = true;
			myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
	}
			
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Enemy"/> is safe.
	/// </summary>
	/// <value><c>true</c> if is safe; otherwise, <c>false</c>.</value>
	public bool IsSafe {
		get { 
			return isSafe;
		}
		set { 
			isSafe = value;
		}
	}

	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <value>The type.</value>
	public Constants.EnemyType Type {
		get { 
			return type;
		}
	}

	/// <summary>
	/// Gets the state.
	/// </summary>
	/// <value>The state.</value>
	public Constants.EnemyState State {
		get { 
			return state;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="Enemy"/> is visible.
	/// </summary>
	/// <value><c>true</c> if is visible; otherwise, <c>false</c>.</value>
	public bool IsVisible {
		get { 
			// Uses the renderer cached in Reset, so Reset must have run first.
			return enemyRenderer.isVisible;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="Enemy"/> is health zero.
	/// </summary>
	/// <value><c>true</c> if is health zero; otherwise, <c>false</c>.</value>
	public bool IsHealthZero {
		get { 
			if (health <= 0) {
				return true;
			}
			return false;
		}
	}

}
