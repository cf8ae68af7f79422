/*
 * Controls the player creature. Input from Move becomes walking, running or idle states, alongside
 * attack, damage and death; each state is tied to an animation by index into the model's clip
 * list. Update steers and clamps the body, provokes nearby enemies, faces a claimed enemy and
 * tilts to the slope, while FixedUpdate applies velocity or forces by state. Size and damage grow
 * with the level from Controller. Attack hits enemies within a fixed radius, and CallFamilyMembers
 * sends family members toward the nearest visible enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KTPlayer : MonoBehaviour
{
    #region Const
    #endregion

    #region Public Members
    /// <summary>
    /// World-space box that CheckLimits clamps the body to each frame.
    /// </summary>
    public float xUpLimit;
    public float xDownLimit;
    public float zUpLimit;
    public float zDownLimit;

    /// <summary>
    /// Radius for provoking enemies and for picking a family target; attacks use a fixed 4 instead.
    /// </summary>
    public float sphereRadius;

    /// <summary>
    /// Model height offset while running; walking and idle use groundedModelYPos, attacks use
    /// attackModelYPos.
    /// </summary>
    public float flyingModelYPos;

    public GameObject model;

    public LayerMask terrainLayer;
    public LayerMask enemyLayer;

    public AudioClip[] startingClip;
    public AudioClip[] attackingClip;
    public AudioClip runningClip;
    public AudioClip deathClip;
    public AudioClip flyingClip;

    [HideInInspector]
    public float runAnimSpeed = 1f;

    public float groundedModelYPos = 0.04f;
    public float attackModelYPos = 0.5f;

    public FamilyMember[] familyMembers;
    #endregion

    #region Private Members
    private Transform myTransform;
    private Rigidbody myRigidBody;

    /// <summary>
    /// Changed mainly through SetStateAndAnim, which blocks changes while jumping, attacking or
    /// dead; landing also writes it directly.
    /// </summary>
    private Constants.PlayerState state;

    /// <summary>
    /// Clip names in the order the Animation component enumerates them. Callers use 0 for idle, 1
    /// walk, 2 run, 3 and 4 attacks, 5 damage and 6 death.
    /// </summary>
    private List<string> animations;

    private Vector2 movingVec;
    private bool isGrounded;

    private bool isCameraRotationComplete;

    /// <summary>
    /// Seconds since leaving Terrain or Water; reset on landing.
    /// </summary>
    private float inAirTime;

    /// <summary>
    /// Local height the model eases toward in Update.
    /// </summary>
    private float targetModelYPos;

    private float myScale;

    /// <summary>
    /// Damage per hit, fixed at Start from the level.
    /// </summary>
    private int damageValue;

    /// <summary>
    /// Enemy the player turns toward while idle, hurt or attacking; only one enemy holds it at a
    /// time.
    /// </summary>
    private Enemy rotationTargetEnemy;

    private AudioSource attackSource;
    private AudioSource runningSource;
    #endregion

    void Start()
    {
        myTransform = transform;
        myRigidBody = GetComponent<Rigidbody>();
        state = Constants.PlayerState.kPlayerIdle;
        animations = new List<string>();

        GetAllAnimations();

        // The clip list must be filled first; index 2 is the run clip.
        model.GetComponent<Animation>()[animations[2]].speed = runAnimSpeed;

        movingVec = Vector2.zero;
        isGrounded = true;
        inAirTime = 0;
        isCameraRotationComplete = false;

        SetupAudioSources();

        rotationTargetEnemy = null;

        // High drag while idle stops leftover sliding. Walking and running set it to 0 because
        // they set velocity directly.
        IncreaseDrag();
        targetModelYPos = groundedModelYPos;

        int level = Controller.GetLevel();

        // Scale grows 0.05 per level from 0.5 at level 1, so level 9 gives 0.9; from level 17 on
        // it is capped at 1.3.
        myScale = 0.5f + ((level - 1) * 0.05f);

        if (myScale > 1.3f)
            myScale = 1.3f;

        myTransform.localScale = Vector3.one * myScale;

        // Example: starting strength 50 at level 3 gives 50 + (int)15 = 65. The result is capped
        // at 200.
        damageValue = Controller.strengthStartingValue + (int)(Controller.strengthStartingValue * 0.1f * level);

        if (damageValue > 200)
            damageValue = 200;
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        if (state == Constants.PlayerState.kPlayerRunning || state == Constants.PlayerState.kPlayerWalking)
        {
            // Yaw turn uses the joystick x already scaled in Move, and only while moving.
            myTransform.Rotate(0, movingVec.x * Time.deltaTime * 2, 0);
        }

        CheckLimits();
        UpdateAirTime();
        CheckForEnemies();
        Look();
        RotateOnSlope();

        // Rate 10 brings the model to its target height within a few frames.
        model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, new Vector3(model.transform.localPosition.x, targetModelYPos, model.transform.localPosition.z), Time.deltaTime * 10);
    }

    void FixedUpdate()
    {
        DoPhysics();
    }

    void OnCollisionEnter(Collision other)
    {
        // Landing ends a downward jump by writing idle directly, bypassing SetStateAndAnim, so no
        // idle clip is started here.
        if(other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water"))
        {
            isGrounded = true;
            inAirTime = 0;

            if (state == Constants.PlayerState.kPlayerJumpingDown)
                state = Constants.PlayerState.kPlayerIdle;
        }
    }

    void OnCollisionExit(Collision other)
    {
        if(other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water"))
        {
            isGrounded = false;
        }
    }

    void SetupAudioSources()
    {
        attackSource = GetAudioSource(attackingClip[0], 1);
        // One looping source is shared by running and flying; PlayRunningSound swaps its clip.
        runningSource = GetAudioSource(runningClip, .75f, true);
    }

    public IEnumerator PlayStartingSound()
    {
        yield return new WaitForSeconds(0.5f);

        AudioSource source = GetAudioSource(startingClip[Controller.GetStartClipIndex()], 0.5f);

        source.Play();
        // The component is removed after the clip length so repeated calls do not pile up sources.
        Destroy(source, source.clip.length);
    }

    AudioSource GetAudioSource(AudioClip clip, float volume, bool loop=false)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.loop = loop;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.volume = volume;

        return source;
    }

    void Walk()
    {
        PlayRunningSound(false);

        DecreaseDrag();

        // SetStateAndAnim may refuse, but the sound and drag changes above still happen.
        SetStateAndAnim(Constants.PlayerState.kPlayerWalking, 1);
        targetModelYPos = groundedModelYPos;
    }

    void Run()
    {
        PlayRunningSound(true);

        DecreaseDrag();

        SetStateAndAnim(Constants.PlayerState.kPlayerRunning, 2);

        // The raised model height applies only if the state change went through.
        if (state == Constants.PlayerState.kPlayerRunning)
            targetModelYPos = flyingModelYPos;
    }

    float SetStateAndAnim(Constants.PlayerState newState, int animNumber, bool isForcing=false)
    {
        // A change goes through when the new state differs and the current one is not jumping,
        // attacking or dead. A forced change goes through unless dead, so once dead nothing
        // changes. Returns the clip length, or -1 when refused.
        if ((state != newState && state != Constants.PlayerState.kPlayerJumpingUp && state != Constants.PlayerState.kPlayerJumpingDown 
            && state != Constants.PlayerState.kPlayerAttacking && state != Constants.PlayerState.kPlayerDead) 
            || (isForcing && state != Constants.PlayerState.kPlayerDead))
        {
            state = newState;

           return PlayAnimation(animNumber);
        }

        return -1;
    }

    void DoPhysics()
    {
        if (state == Constants.PlayerState.kPlayerWalking || state == Constants.PlayerState.kPlayerRunning)
        {
            Vector3 playerForward = transform.TransformDirection(Vector3.forward);

            Vector3 movement = playerForward * movingVec.y;

            // After half a second airborne, vertical speed is kept but made non-positive, so a
            // rising body starts falling: +3 becomes -3.
            if(inAirTime > 0.5f)
            {
                float yVelocity = myRigidBody.velocity.y * 1;

                if (yVelocity > 0)
                    yVelocity *= -1;

                movement = new Vector3(movement.x, yVelocity, movement.z);
            }

            // Velocity is replaced each physics step, not added to.
            myRigidBody.velocity = movement;
        }
        else if (state == Constants.PlayerState.kPlayerJumpingUp)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the force per step is
            // constant.
            myRigidBody.AddForce(Vector3.up * Time.deltaTime * 30000);
        }

        if(state == Constants.PlayerState.kPlayerJumpingDown)
        {
            myRigidBody.AddForce(Vector3.down * Time.deltaTime * 50000);
        }
    }

    void GetAllAnimations()
    {
        foreach(AnimationState state in model.GetComponent<Animation>())
        {
            animations.Add(state.name);
        }
    }

    IEnumerator GoToIdle(float delay, bool isForcing=false)
    {
        // isForcing lets the return to idle pass the attacking block in SetStateAndAnim.
        yield return new WaitForSeconds(delay);

        if(state != Constants.PlayerState.kPlayerDead)
            BecomeIdle(isForcing);
    }

    /// <summary>
    /// Started by name in TakeDamage so that call can stop it by name before restarting it.
    /// </summary>
    IEnumerator GoToIdleForced(float delay)
    {
        yield return new WaitForSeconds(delay);

        if(state != Constants.PlayerState.kPlayerDead)
            BecomeIdle(true);
    }

    float PlayAnimation(int index)
    {
        model.GetComponent<Animation>().CrossFade(animations[index]);
        // The clip length lets callers time the return to idle.
        return model.GetComponent<Animation>().GetClip(animations[index]).length;
    }

    void CheckLimits()
    {
        // x and z are clamped independently; y is untouched.
        if(myTransform.position.x > xUpLimit)
        {
            myTransform.position = new Vector3(xUpLimit, myTransform.position.y, myTransform.position.z);
        }
        else if(myTransform.position.x < xDownLimit)
        {
            myTransform.position = new Vector3(xDownLimit, myTransform.position.y, myTransform.position.z);
        }

        if(myTransform.position.z > zUpLimit)
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zUpLimit);
        }
        else if(myTransform.position.z < zDownLimit)
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zDownLimit);
        }
    }

    void UpdateAirTime()
    {
        if(!isGrounded)
            inAirTime += Time.deltaTime;
    }

    void CheckForEnemies()
    {
        if(state != Constants.PlayerState.kPlayerDead)
        {
            // Every frame, non-mate enemies in range are marked unsafe and provoked if they allow
            // it; mates are skipped.
            Collider[] enemies = Physics.OverlapSphere(this.GetComponent<Collider>().bounds.center, sphereRadius, enemyLayer.value);

        
            for(int i=0; i<enemies.Length; i++)
            {
                if (enemies[i].gameObject.GetComponent<Enemy>())
                {
                    Enemy enm = enemies[i].gameObject.GetComponent<Enemy>();

                    if (enm.extra != Constants.ExtraType.kExtraMate)
                    {
                        if (enm.CanProvoke())
                        {
                            enm.Provoked(false);
                        }

                        enm.IsSafe = false;
                    }
                }
            }
        }
    }

    void IncreaseDrag()
    {
        myRigidBody.drag = 10;
    }

    void DecreaseDrag()
    {
        myRigidBody.drag = 0;
    }

    void RotateOnSlope()
    {
        RaycastHit hit;
        Ray ray = new Ray(GetComponent<Collider>().bounds.center, Vector3.down);

        // The ray reaches from the collider centre down twice the half-height. If it hits nothing,
        // the rotation is left as is.
        if (Physics.Raycast(ray, out hit, GetComponent<Collider>().bounds.extents.y * 2))
        {
            if (hit.transform.tag.Equals("Terrain"))
            {
                // Turns up onto the surface normal while keeping the current z angle, easing at
                // rate 1.
                Quaternion targetRotation = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
                targetRotation.eulerAngles = new Vector3(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y, myTransform.eulerAngles.z);
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, Time.deltaTime * 1);
            }
            else
            {
                // On non-terrain ground, pitch and roll snap to zero and yaw is kept.
                myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);
            }
        }
    }

    void Look()
    {
        if(state == Constants.PlayerState.kPlayerIdle || state == Constants.PlayerState.kPlayerTakingDamage || state == Constants.PlayerState.kPlayerAttacking)
        {
            if(rotationTargetEnemy != null)
            {
                // Only yaw comes from the direction to the enemy; pitch and roll stay.
                Quaternion targetRotation = Quaternion.LookRotation(rotationTargetEnemy.transform.position - myTransform.position);
                targetRotation.eulerAngles = new Vector3(myTransform.eulerAngles.x, targetRotation.eulerAngles.y, myTransform.eulerAngles.z);

                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRotation, Time.deltaTime * 5);
            }
        }
    }

    void PlayRunningSound(bool isFlying)
    {
        // Swapping clips stops the source first; volume is 0.2 for flying and 0.75 for running.
        if (isFlying && runningSource.clip == runningClip)
        {
            runningSource.Stop();
            runningSource.volume = 0.2f;
            runningSource.clip = flyingClip;
        }
        else if (!isFlying && runningSource.clip == flyingClip)
        {
            runningSource.Stop();
            runningSource.volume = 0.75f;
            runningSource.clip = runningClip;
        }

        // Plays only when silent, so repeated calls do not restart the clip.
        if (!runningSource.isPlaying)
            runningSource.Play();
    }

    void StopRunningSound()
    {
        if (runningSource.isPlaying)
            runningSource.Stop();
    }

    void SendBackFamilyMembers()
    {
        for (int i = 0; i < familyMembers.Length; i++)
        {
            // Runs through Invoke one second after Die.
            familyMembers[i].BecomeIdle(true, false);
        }
    }

    #region Public Methods

    public bool MakeLookAt(Enemy enemy)
    {
        // The first caller claims the look target and gets true. Any later call gets false,
        // including one from the enemy that already holds it.
        if(rotationTargetEnemy == null)
        {
            rotationTargetEnemy = enemy;
            return true;
        }
        else if(rotationTargetEnemy != null)
        {
            if (rotationTargetEnemy != enemy)
                return false;
        }

        return false;
    }

    public void StopLookAt(Enemy enemy)
    {
        if(rotationTargetEnemy != null)
        {
            // Only the holder can release the claim.
            if (rotationTargetEnemy == enemy)
                rotationTargetEnemy = null;
        }
    }

    public Constants.PlayerState State
    {
        get
        {
            return state;
        }
    }

    public void Move(Vector2 movingVal, Constants.PlayerState currentState)
    {
        // Ignored until CameraRotationComplete, so earlier input is dropped.
        if (isCameraRotationComplete)
        {
            // Input is scaled by level speed and size, and forward gets twice the turn factor.
            // With speed 10 and scale 0.5, turn input 1 becomes 0.09 and forward input 1 becomes
            // 0.18.
            movingVec = movingVal;

            movingVec.x *= Controller.GetSpeed() * myScale * 0.018f;
            movingVec.y *= Controller.GetSpeed() * myScale * 0.036f;

            if (currentState == Constants.PlayerState.kPlayerWalking)
            {
                Walk();
            }
            else if (currentState == Constants.PlayerState.kPlayerRunning)
            {
                Run();
            }
            else if (currentState != Constants.PlayerState.kPlayerDead)
            {
                BecomeIdle();
            }
        }
    }

    public void BecomeIdle(bool isForcing=false)
    {

        // Sound, drag and model height reset even if the idle change is refused.
        SetStateAndAnim(Constants.PlayerState.kPlayerIdle, 0, isForcing);

        StopRunningSound();

        IncreaseDrag();
        targetModelYPos = groundedModelYPos;
    }

    public void Attack()
	{
        // The attack type is read first, then Controller advances it; type 1 plays clip 3, any
        // other type clip 4.
        int attackType = Controller.GetPlayerAttackType();

        Controller.SetPlayerAttackType();

        int anim = 4;

        if (attackType == 1)
            anim = 3;

        float animLength = SetStateAndAnim(Constants.PlayerState.kPlayerAttacking, anim);

        // -1 means the change was refused, for example mid-attack, so no damage is dealt.
        if(animLength >= 0)
        {
            StopRunningSound();

            IncreaseDrag();
            targetModelYPos = attackModelYPos;

            myRigidBody.velocity /= 2f;

            // Forced return to idle at 83% of the clip: a 1.2 s clip returns after about 1.0 s.
            StartCoroutine(GoToIdle(animLength * 0.83f, true));

            bool didCollide = false;

            // Every living enemy within 4 units takes full damage, not only the nearest.
            Collider[] enemies = Physics.OverlapSphere(this.GetComponent<Collider>().bounds.center, 4, enemyLayer.value);
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].gameObject.GetComponent<Enemy>())
                {
                    Enemy enm = enemies[i].gameObject.GetComponent<Enemy>();

                    if (enm.State != Constants.EnemyState.kEnemyDead)
                    {
                        enm.ApplyDamage(damageValue);

                        didCollide = true;
                    }
                }

            }

            // The hit sound plays only when at least one enemy was damaged.
            if (didCollide)
            {
                attackSource.clip = attackingClip[Controller.GetAttackClipIndex()];
                attackSource.Play();
            }
        }
	}

    public void Die()
    {
        // Forced, so death overrides any state; afterward SetStateAndAnim refuses every change.
        SetStateAndAnim(Constants.PlayerState.kPlayerDead, 6, true);

        GetComponent<Rigidbody>().velocity = Vector3.zero;

        StopRunningSound();

        IncreaseDrag();
        targetModelYPos = groundedModelYPos;

        AudioSource deathSource = GetAudioSource(deathClip, 1);
        deathSource.Play();
        Destroy(deathSource, deathSource.clip.length);

        // Cancelling first keeps a single pending call if Die runs again.
        CancelInvoke("SendBackFamilyMembers");
        Invoke("SendBackFamilyMembers", 1);

    }
	#endregion

    #region Getters

    public float Speed
    {
        // movingVec.y already includes GetSpeed from Move; this multiplies by it once more.
        get { return movingVec.y * Controller.GetSpeed(); }
    }

    public int DamageValue
    {
        get
        {
            return damageValue;
        }
    }
    #endregion

    public float GetXJoystickValue()
    {
        return movingVec.x;
    }

    public bool CanTakeDamage()
    {
        if (state == Constants.PlayerState.kPlayerDead)
            return false;

        return true;
    }

    public void TakeDamage()
    {
        // The damage reaction runs only from idle; other states ignore it.
        if (state == Constants.PlayerState.kPlayerIdle)
        {
            float animLength = SetStateAndAnim(Constants.PlayerState.kPlayerTakingDamage, 5, true);

            StopRunningSound();

            IncreaseDrag();
            targetModelYPos = groundedModelYPos;

            // Restarts the idle timer, so overlapping hits end at the latest clip's end plus 0.05
            // s.
            StopCoroutine("GoToIdleForced");
            StartCoroutine("GoToIdleForced", animLength + 0.05f);
        }
    }

    public void CameraRotationComplete()
    {
        isCameraRotationComplete = true;
        // Called by the camera when its intro ends; this enables Move and asks GameController to
        // start enemy generation.
        GameController.SharedController().CallEnemyGenerator();
    }

    public Constants.HelpState CallFamilyMembers()
    {
        if (state == Constants.PlayerState.kPlayerDead)
            return Constants.HelpState.kHelpNoEnemy;

        Constants.HelpState retVal = Constants.HelpState.kHelpNoEnemy;

        Enemy targetEnemy = null;

        // -1 marks that no candidate has been found yet.
        float nearestDistance = -1;
        Collider[] enemies = Physics.OverlapSphere(this.GetComponent<Collider>().bounds.center, sphereRadius, enemyLayer.value);
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].gameObject.GetComponent<Enemy>())
            {
                Enemy enm = enemies[i].gameObject.GetComponent<Enemy>();

                float distance = Vector3.Distance(myTransform.position, enm.transform.position);


                // Dead or invisible enemies are skipped; the closest by transform distance wins.
                if (enm.State != Constants.EnemyState.kEnemyDead && enm.IsVisible)
                {
                    if (nearestDistance == -1 || distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        targetEnemy = enm;
                    }
                }
            }
        }

        if (targetEnemy != null)
        {
            retVal = Constants.HelpState.kHelpOn;

            float[] angles = new float[familyMembers.Length];
            Vector3[] finalPos = new Vector3[familyMembers.Length];
            // Indexes 0 to 3 are written directly, so familyMembers needs at least four entries.
            finalPos[0] = Vector3.left;
            finalPos[1] = Vector3.forward;
            finalPos[2] = Vector3.right;
            finalPos[3] = Vector3.back;

            float startAngle = -3;
            for(int i=0; i<angles.Length; i++)
            {
                angles[i] = startAngle;
                startAngle += 1.5f;

                if(i == angles.Length/2 - 1)
                {
                    startAngle += 1.5f;
                }
            }

            int limitIndex = 0;

            bool isAnyFamilyHelping = false;

            for (int i = 0; i < familyMembers.Length; i++)
            {
                bool canHelp = familyMembers[i].Help(1, finalPos[i], targetEnemy.transform);

                if(!canHelp)
                {
                    limitIndex++;
                }

                // Helping is judged by each member's IsHelping flag after Help, not by Help's
                // return value.
                if(familyMembers[i].IsHelping)
                {
                    isAnyFamilyHelping = true;
                }
            }

            // kHelpNoFamily results only when no member is helping and exactly four refused; any
            // other outcome with a target reports kHelpOn.
            if(isAnyFamilyHelping)
            {
                retVal = Constants.HelpState.kHelpOn;
            }
            else if(limitIndex == 4)
            {

                retVal = Constants.HelpState.kHelpNoFamily;
            }
            else
            {

                retVal = Constants.HelpState.kHelpOn;
            }

        }

        return retVal;
    }
}
