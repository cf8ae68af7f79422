/*
 * A companion creature that waits at its home spot, unlocks when the player touches it, and can
 * then be sent by Help to run at an enemy, attack it and return home. Its behaviour is a state
 * machine in `state`. Start sets up the energy bar and the first idle pose. Update tilts the body
 * to the ground, counts air time, sidesteps obstacles ahead and eases the model's height.
 * FixedUpdate sets the rigidbody velocity for the current state. Every state change goes through
 * SetStateAndAnim, which refuses to leave Attacking unless forced and never leaves Dead.
 */
using UnityEngine;
using System.Collections.Generic;


public class FamilyMember : MonoBehaviour {

	public GameObject model;
	public Transform homeTransform;
	public AudioSource speakSource;
	public EnergyBar energyBar;
	public int familyNumber;
	public float speed;
	public float normalModelYPos;
	public bool isHelpful;
	/// <summary>
	/// Used only when canFly is true; the model's local y eases toward either this value or
	/// normalModelYPos.
	/// </summary>
	public float flyingModelYPos = 1.5f;
	public bool canFly = true;

	private Transform myTransform;
	private Transform targetTransform;
	private Rigidbody myRigidBody;
	private Constants.FamilyMemberState state;
	/// <summary>
	/// Saved by ChangeDirection so the state before a sidestep can be restored once the path ahead
	/// is clear.
	/// </summary>
	private Constants.FamilyMemberState prevState;

	/// <summary>
	/// Clip names in the order the Animation component lists them; the code plays index 0 for idle,
	/// 1 for running, 2 for attacking and 6 for death.
	/// </summary>
	private List<string> animations;
	
	private bool canHelp;
	private bool isStart = true;
	
	private bool isGrounded;
	private bool isHelping;
	private bool isWaitingForAttack;
	private bool isDead;

	private float inAirTime;
	private float posChangeVal;
	private float targetModelYPos;

	private Vector3 targetDirection;
	private Vector3 myLastPos;
	
	private Renderer childRenderer;
	
	
	void Start () {
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody>();
		
		animations = new List<string>();
		// Must run before any PlayAnimation call, including the ones made from BecomeIdle below.
		GetAllAnimations();
		
		EnergyBarToolkit.FilledRendererUGUI fill = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
		if (fill.spriteBarColor != Color.green) {
			fill.spriteBarColor = Color.green;
		}
		
		energyBar.SetValueMax(100);
		energyBar.SetValueMin(0);
		energyBar.SetValueCurrent(100);
		
		energyBar.gameObject.SetActive(false);
		
		// Starting from a state other than Idle lets the BecomeIdle calls below pass their guard
		// and actually switch to Idle.
		state = Constants.FamilyMemberState.kFamilyMemberFree;
		SetGroundedPos();
		
		
		if (Controller.IsFamilyMemberUnlocked(familyNumber)) {
			myTransform.position = homeTransform.position;
			// Only the yaw is copied, so the member faces the same way as the player.
			myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, GameController.SharedController().player.transform.localEulerAngles.y, myTransform.eulerAngles.z);
			
			canHelp = true;
			BecomeIdle(false, true);
			isStart = true;
			// A killed member keeps the Idle state, but isDead makes FixedUpdate return early, and
			// the death clip (index 6) is shown.
			isDead = Controller.IsFamilyMemberKilled(familyNumber);
			if (isDead) {
				energyBar.gameObject.SetActive(false);
				PlayAnimation(6);
			}
		} else {
			canHelp = false;
			BecomeIdle();
			isStart = false;
			energyBar.gameObject.SetActive(false);
		}
		
		isGrounded = true;
		isHelping = false;
		isWaitingForAttack = false;
		
		childRenderer = GetComponentInChildren<Renderer>();
	}
	
	void Update () {
		RotateOnSlope();
		
		UpdateAirTime();
		
		// Only moving or attacking members look ahead for obstacles.
		if (state == Constants.FamilyMemberState.kFamilyMemberRunning || state == Constants.FamilyMemberState.kFamilyMemberRunningBack || state == Constants.FamilyMemberState.kFamilyMemberChangingDirection || state == Constants.FamilyMemberState.kFamilyMemberAttacking) {
			CheckInFront();
		}

		// Moves a share of the remaining gap each frame; at 60 fps deltaTime × 10 is about 0.17,
		// so each frame closes roughly a sixth of the distance.
		model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, new Vector3(model.transform.localPosition.x, targetModelYPos, model.transform.localPosition.z), Time.deltaTime * 10f);
	}
	
	void FixedUpdate () {
		if (isDead) {
			return;
		}
		
		if (state == Constants.FamilyMemberState.kFamilyMemberRunning) {
			Vector3 moveForce = Vector3.zero;
			// The goal sits near the target, offset along the target's own axes: x and y come from
			// targetDirection, z is always 1, and the whole offset is scaled by posChangeVal. For
			// example, direction (0,0,0) and posChangeVal 3 give a point 3 units in front of the
			// target.
			Vector3 targetPos = targetTransform.position + targetTransform.TransformDirection(new Vector3(targetDirection.x, targetDirection.y, 1f)) * posChangeVal;
			float minDis = 1.5f;
			float dis = Vector3.Distance(targetPos, myTransform.position);

			// Within 1.5 units the member halts, faces the target, stops the enemy and switches to
			// attacking.
			if (dis < minDis) {	
				myRigidBody.velocity = Vector3.zero;
				myTransform.LookAt(targetTransform);
				targetTransform.GetComponent<Enemy>().Stop();
				
				SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberAttacking, 2);
				SetGroundedPos();
			} 
			else {
				Vector3 relativePos = Vector3.Normalize(targetPos - myTransform.position);
				relativePos.y = 0;
				// Turns gradually instead of snapping, and keeps the heading level because
				// relativePos.y was zeroed.
				myTransform.forward = Vector3.Slerp(myTransform.forward, relativePos, Time.fixedDeltaTime * 5);
				
				if (dis < 10f) {
					// Velocity is assigned directly and scaled by fixedDeltaTime. With speed 500
					// and a 0.02 s step this gives 10 units/s, or 7.5 units/s once within 10 units
					// of the goal.
					moveForce = myTransform.forward * speed * .75f * Time.fixedDeltaTime;
				} 
				else {
					moveForce = myTransform.forward * speed * Time.fixedDeltaTime;
				}
				
				float moveDownVal = GetMoveDownValue();
				// GetMoveDownValue returns -1 until the member has been airborne for more than
				// 0.25 s; only then is the vertical speed replaced with -5.
				if (moveDownVal != -1) {
					moveForce.y = moveDownVal;
				}
				
				myRigidBody.velocity = moveForce;
			}
			
			myLastPos = myTransform.position;
		} 
		else if (state == Constants.FamilyMemberState.kFamilyMemberAttacking) {
			myRigidBody.velocity = Vector3.zero;
			if (targetTransform.gameObject.activeSelf && targetTransform.GetComponent<Enemy>().State != Constants.EnemyState.kEnemyDead) {
				// Deals 5% of the player's damage value each physics step, truncated to an int: 30
				// gives 1, and anything below 20 gives 0. A true result ends the attack.
				bool isTargetZero = targetTransform.GetComponent<Enemy>().ApplyDamage((int)(GameController.SharedController().player.DamageValue * .05f));
				if (isTargetZero) {
					// Forced, because SetStateAndAnim otherwise refuses to leave Attacking.
					BecomeIdle(true);
				}
			} 
			else {
				BecomeIdle(true);
			}
			
		} 
		else if (state == Constants.FamilyMemberState.kFamilyMemberRunningBack) {
			Vector3 moveForce = Vector3.zero;
			Vector3 targetPos = homeTransform.position;
			float minDis = 2f;
			float dis = Vector3.Distance(targetPos, myTransform.position);
			
			// Arriving within 2 units of home turns the member idle, which freezes the rigidbody
			// completely.
			if (dis < minDis) {
				BecomeIdle();
			} 
			else {
				Vector3 relativePos = Vector3.Normalize(targetPos - myTransform.position);
				relativePos.y = 0;
				myTransform.forward = Vector3.Slerp(myTransform.forward, relativePos, Time.fixedDeltaTime * 5);
				
				moveForce = myTransform.forward * speed * Time.fixedDeltaTime;
				
				float moveDownVal = GetMoveDownValue();
				if (moveDownVal != -1) {
					moveForce.y = moveDownVal;
				}
				myRigidBody.velocity = moveForce;
			}
			
		} 
		else if (state == Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
			// No velocity is set while changing direction; the sideways step itself happens in
			// ChangeDirection, called from Update.
			if (targetTransform) {
				if (targetTransform.gameObject.activeSelf) {
					bool isTargetZero = targetTransform.GetComponent<Enemy>().IsHealthZero;
					if (isTargetZero) {
						BecomeIdle(true);
					}
				} 
				else {
					BecomeIdle(true);
				}
			}
			
			myLastPos = myTransform.position;
		}  
		else if (state == Constants.FamilyMemberState.kFamilyMemberIdle) {
			// Called every step, but PlayAnimation only cross-fades when the clip is not already
			// playing.
			PlayAnimation(0);
		}
	}
	

	void OnCollisionEnter(Collision other) {		
		if (other.transform.CompareTag("Player")) {
			// Any touch from the player attempts an unlock; Unlock itself decides whether anything
			// happens.
			Unlock();
		}
		
		else if (other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water")) {
			// Touching the ground resets the air timer that GetMoveDownValue reads.
			isGrounded = true;
			inAirTime = 0f;
		}
	}
	
	void OnCollisionExit(Collision other) {
		if (other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water")) {
			isGrounded = false;
		}
	}


	void SetFlyingPos() {
		if (canFly) {
			targetModelYPos = flyingModelYPos;
		}
	}

	void SetGroundedPos() {
		if (canFly) {
			targetModelYPos = normalModelYPos;
		}
	}
	
	void CheckInFront() {		
		RaycastHit hit;
		// The ray starts a quarter of the collider's height below its centre and checks 2 units
		// straight ahead.
		float colWithBoundsY = -(GetComponent<Collider>().bounds.extents.y / 2);
		bool isHit = Physics.Raycast(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y + colWithBoundsY, GetComponent<Collider>().bounds.center.z), transform.forward, out hit, 2.0f);

		if (isHit) {
			if (hit.transform.GetComponent<Enemy>() || hit.transform.CompareTag("Tree")) {
				// Ignores hits on this member's own object.
				if (hit.transform.gameObject != gameObject) {
					if (hit.transform.GetComponent<Enemy>()) {
						if (hit.transform.GetComponent<Enemy>().State != Constants.EnemyState.kEnemyDead) {
							ChangeDirection(hit);
						} 
						else {
							// A dead enemy ahead is not an obstacle, so a sidestep in progress
							// ends and the previous state is restored.
							if (state == Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
								state = prevState;
							}
							
							if (state == Constants.FamilyMemberState.kFamilyMemberIdle) {
								SetStateAndAnim(state, 0);
								SetGroundedPos();
							} 
							else if (state == Constants.FamilyMemberState.kFamilyMemberAttacking) {
								SetStateAndAnim(state, 2);
								SetGroundedPos();
							}
							
							// An active target with zero health, or a target that has been
							// deactivated, sends the member idle.
							if (targetTransform && targetTransform.gameObject.activeSelf) {
								bool targetIsZero = targetTransform.GetComponent<Enemy>().IsHealthZero;
								if (targetIsZero) {
									BecomeIdle(true);
								}
							} 
							else if (targetTransform) {
								BecomeIdle(true);
							}
						}
					} 
					else {
						ChangeDirection(hit);
					}
				}
			}
			
		} 
		else { // no hit
			// With nothing ahead, a sidestep ends by restoring the state saved before it began.
			if (state == Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
				state = prevState;
			}
			else if (targetTransform) {
				if (targetTransform.gameObject.activeSelf) {
					bool targetIsZero = targetTransform.GetComponent<Enemy>().IsHealthZero;
					if (targetIsZero) {
						BecomeIdle(true);
					}
				} 
				else {
					BecomeIdle(true);
				}
			} 
			
		}
	}
	
	void ChangeDirection(RaycastHit hit) {
		// prevState is saved only on the first call, so repeated calls during one sidestep don't
		// overwrite it with ChangingDirection.
		if (state != Constants.FamilyMemberState.kFamilyMemberChangingDirection) {
			prevState = state;
			state = Constants.FamilyMemberState.kFamilyMemberChangingDirection;
		}

		Vector3 localEnemyPosition = myTransform.InverseTransformPoint(hit.transform.position);
		Vector3 moveDirection = Vector3.zero;

		// Steps away from the obstacle: if it lies to the right (local x > 0), the member moves
		// left.
		if (localEnemyPosition.x > 0) {
			moveDirection = -myTransform.right;
		} 
		else {
			moveDirection = myTransform.right;
		}
		
		// Covers only a share of 1 unit per frame; at 60 fps this is about 0.08 units.
		myTransform.position = Vector3.Lerp(myTransform.position, myTransform.position + moveDirection, Time.deltaTime * 5);
	}
	
	void GoBackHome() {
		// Replaces FreezeAll from BecomeIdle so the body can move again while rotation stays
		// locked.
		myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
		myRigidBody.velocity = Vector3.zero;
		// With no target, RunningBack steers toward homeTransform only.
		targetTransform = null;
		
		// The change is not forced, so SetStateAndAnim ignores it while the member is Attacking or
		// Dead.
		SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberRunningBack, 1);
		SetFlyingPos();
	}
	
	float GetMoveDownValue() {
		float downForce = -1f;
		
		if (inAirTime > .25f) {
			downForce = -5f;
		}
		
		return downForce;
	}
	
	void UpdateAirTime() {
		if (!isGrounded) {
			inAirTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Does nothing if the member is already Idle or Dead. isForced lets it leave Attacking.
	/// </summary>
	public void BecomeIdle(bool isForced = false, bool isStart = false)
	{
		if (state != Constants.FamilyMemberState.kFamilyMemberIdle && state != Constants.FamilyMemberState.kFamilyMemberDead)
		{
			SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberIdle, 0, isForced);
			SetGroundedPos();
			myRigidBody.constraints = RigidbodyConstraints.FreezeAll;
		}
		
	}

	void Unlock() {
		// Runs once per member: it must be idle, not yet able to help, and not already recorded as
		// unlocked.
		if (state == Constants.FamilyMemberState.kFamilyMemberIdle && !canHelp && !Controller.IsFamilyMemberUnlocked(familyNumber)) {
			canHelp = true;

			Controller.UnlockFamilyMember(familyNumber);
			GameController.SharedController().ShowFamilyAlert();
			// Family 1 sets egg lay time slot 1 to 0 and shows eggs[0]; family 2 sets slot 3 to 0
			// and shows eggs[2].
			if (familyNumber == 1) {
				Controller.SetEggLayTime(1, 0);
				GameController.SharedController().eggs[0].SetActive(true);
			} 
			else if (familyNumber == 2) {
				Controller.SetEggLayTime(3, 0);
				GameController.SharedController().eggs[2].SetActive(true);
			}

			GoBackHome();
		}
	}
	
	void RotateOnSlope() {
		RaycastHit hit;
		Ray ray = new Ray(GetComponent<Collider>().bounds.center, Vector3.down);
		// Casts down from the collider centre over its full height. On Terrain or Water the up
		// axis eases toward the ground normal while the z angle is kept. On any other surface
		// pitch and roll are reset to 0.
		if (Physics.Raycast(ray, out hit, GetComponent<Collider>().bounds.extents.y * 2)) {
			if (hit.transform.tag.Equals("Terrain") || hit.transform.tag.Equals("Water")) {
				Quaternion newRot = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
				newRot.eulerAngles = new Vector3(newRot.eulerAngles.x, newRot.eulerAngles.y, myTransform.eulerAngles.z); // protect rotation in z-axis.
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, newRot, Time.deltaTime * 2);
			} 
			else {
				myTransform.localEulerAngles = new Vector3(0f, myTransform.localEulerAngles.y, 0f);
			}
		}
	}
	
	void GetAllAnimations() {
		foreach (AnimationState state in model.GetComponent<Animation>()) {
			animations.Add(state.name);
		}
	}
	
	/// <summary>
	/// Returns the clip length, or -1 if the change was refused. A change is allowed when the new
	/// state differs and the current state is neither Dead nor Attacking. Forcing allows any change
	/// except out of Dead.
	/// </summary>
	float SetStateAndAnim(Constants.FamilyMemberState newState, int animNumber, bool isForcing = false) {
		if ((state != newState && state != Constants.FamilyMemberState.kFamilyMemberDead && state != Constants.FamilyMemberState.kFamilyMemberAttacking) || (isForcing && state != Constants.FamilyMemberState.kFamilyMemberDead)) {
			state = newState;
			
			return PlayAnimation(animNumber);
		}
		else {
			return -1;
		}
	}
	
	float PlayAnimation(int index) {
		if (!model.GetComponent<Animation>().IsPlaying(animations[index])) {
			model.GetComponent<Animation>().CrossFade(animations[index]);
		}
		
		// The return value is the clip's length in seconds, even when the clip was already
		// playing.
		return model.GetComponent<Animation>().GetClip(animations[index]).length;
	}
		
	void KillMate() {
		UnRegisterDelegate();
		// Setting isDead stops all FixedUpdate movement from the next physics step.
		isDead = true;
		PlayAnimation(6);

		Controller.KillFamilyMember(familyNumber);
	}
	
	void UnRegisterDelegate() {
		// Removing a handler that is not subscribed does nothing, so RegisterDelegate can safely
		// remove before adding and avoid a double subscription.
		GameController.SharedController().MateKilled -= KillMate;
	}
	
	void SetHelpingPosition() {
		float x = 0f;
		switch (familyNumber) {
			case 1:
			x = -.1f;
				break;
			case 2:
				x = 0f;
				break;
			case 3:
				x = .1f;
				break;
			case 4:
				x = .2f;
				break;
		}
		
		// Places the member 40 units behind the player, with a sideways offset of x × 40: family 1
		// gets -4, family 3 gets +4, family 4 gets +8, and any other number gets 0.
		Vector3 playerPoint = GameController.SharedController().player.transform.TransformPoint(new Vector3(x, 0f, -1f) * 40);
		playerPoint.y = 200f;
		RaycastHit hit;
		// Casts down from y = 200 and moves the member only if the ray lands on Terrain; otherwise
		// it stays where it is.
		if (Physics.Raycast(playerPoint, Vector3.down, out hit)) {
			if (hit.transform.tag.Equals("Terrain")) {
				myTransform.position = hit.point;
			}
		}
	}
	
	// PUBLIC
	public bool CanHelp {
		get {
			return canHelp;
		}
	}

	public void ReturnBack() {
		if (isHelping) {
			isHelping = false;
			GoBackHome();
		}
	}

	/// <summary>
	/// Returns true only when the member was far (more than 20 units) and off-screen, and so was
	/// teleported behind the player. Any request is accepted only from Idle or RunningBack.
	/// </summary>
	public bool Help(float pChangeVal, Vector3 direction, Transform myTarget) {
		if (!isHelpful) {
			return false;
		}
		
		bool isFollow = false;
		if (canHelp) {
			if (state == Constants.FamilyMemberState.kFamilyMemberIdle || state == Constants.FamilyMemberState.kFamilyMemberRunningBack) {
				myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
								
				// Negative values are mirrored, so the distance to the offset point is always
				// positive.
				posChangeVal = Mathf.Abs(pChangeVal);
				
				float dis = Vector3.Distance(myTransform.position, GameController.SharedController().player.transform.position);
				if (dis > 20f) { // 20: onscreen player
					if (childRenderer && !childRenderer.isVisible) {
						isFollow = true;
						SetHelpingPosition();
					}
				}
				
				isStart = false;
				targetDirection = direction;
				targetTransform = myTarget;
				
				myLastPos = Vector3.zero;
				
				SetStateAndAnim(Constants.FamilyMemberState.kFamilyMemberRunning, 1);
				SetFlyingPos();
				
				isHelping = true;
			}
		}
		return isFollow;
	}
	
	public void ApplyDamage() {
		
	}
	
	public void RegisterDelegate() {
		UnRegisterDelegate();
		GameController.SharedController().MateKilled += KillMate;
	}
	
	public bool IsHelping { get { return isHelping; } }
	
	public bool CanBeAttacked() {
		// Killed or still-locked members cannot be targeted.
		return (Controller.IsFamilyMemberUnlocked(familyNumber) && !isDead);
	}
}
