/*
 * Drives a follow camera through an intro flight, two preset views and player-controlled orbiting.
 * Start records the camera's offset from its target. While the intro runs, each LateUpdate glides
 * toward targetPos; on arrival it tells the player that movement may start and enters the back
 * view. In the back or top view, a mouse drag or single-finger swipe orbits the camera, and once
 * input stops it eases back to the recorded offset. SwitchCamera blends between the back and top
 * presets, and SetupForRagdoll switches to tracking a ragdoll in world space.
 */
using UnityEngine;

public class KTCamera : MonoBehaviour
{
    #region Const
    #endregion

    #region Public Members
    public Transform target;

    public float speed;

    public bool changeZPos;

    public Vector3 targetPos;
    public Vector3 targetRotation;
    public Vector3 topTargetPos;
    public Vector3 topTargetRotation;

    public Transform targetTransform;
    #endregion

    #region Private Members
    /// <summary>
    /// Local position of the camera minus the target. RevertCamera steers back to target plus this
    /// offset, and it is re-recorded whenever the camera settles.
    /// </summary>
    private Vector3 posDiff = Vector3.zero;

    private Vector3 angleDiff = Vector3.zero;

    /// <summary>
    /// Set by any orbit input; RevertCamera clears it once the camera is back within 0.05 units.
    /// </summary>
    private bool shouldRevert;

    [HideInInspector]
    public bool startingRotation;

    private float minYPos;

    private float maxYPos;

    private bool isIndependent;

    private bool shouldChangeZPos;

    private bool rotateEndCamera;

    /// <summary>
    /// World-space offset from the ragdoll, set by SetupForRagdoll.
    /// </summary>
    private Vector3 rPosDiff = Vector3.zero;
    private Vector3 rAngleDiff = Vector3.zero;

    private Transform ragdoll;

    private Constants.CameraState state;

    private Constants.CameraState targetState;

    private Transform myTransform;
    #endregion

    void Start()
    {
        state = Constants.CameraState.kCameraStarting;
        startingRotation = true;
        myTransform = this.transform;
        // Offsets and the height band are taken from the starting pose here, and taken again when
        // the intro ends.
        SetUpDiffs();
        SetMinMaxPositions();
    }

    void SetUpDiffs()
    {
        // Component-wise differences. Angles are subtracted as raw Euler values without wrapping,
        // so 350 and 10 give 340.
        posDiff = new Vector3(myTransform.localPosition.x - target.localPosition.x, myTransform.localPosition.y - target.localPosition.y, myTransform.localPosition.z - target.localPosition.z);
        angleDiff = new Vector3(myTransform.localEulerAngles.x - target.localEulerAngles.x, myTransform.localEulerAngles.y - target.localEulerAngles.y, myTransform.localEulerAngles.z - target.localEulerAngles.z);
    }

    /// <summary>
    /// Runs after every Update, so the camera reacts to where the player moved this frame.
    /// </summary>
    void LateUpdate()
    {
        if (target == null)
            return;

        bool toRotate = GetToRotate();

        if(!toRotate)
        {
            if (state == Constants.CameraState.kCameraBack || state == Constants.CameraState.kCameraTop)
            {
                CheckForLiveRotation();
            }
        }

        // During a preset switch only the blend runs; input orbiting is handled only in the Back
        // or Top state.
        if(state == Constants.CameraState.kCameraRotating)
            ChangeCameraAngles();

        CheckForRagdollMovement();
    }

    bool GetToRotate()
    {
        bool toRotate = false;

        // The intro glide closes a fraction deltaTime of the remaining gap each frame.
        if(startingRotation)
        {
            myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime * 1);
            float dist = Vector3.Distance(targetPos, myTransform.localPosition);

            // Rotation and fog start only within 25 units. For example, from 100 units away only
            // the position moves until the gap falls to 25.
            if(dist <= 25)
            {
                if (!RenderSettings.fog)
                    RenderSettings.fog = true;

                myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime * 1);

                // Under 0.1 units the pose snaps exactly and offsets and the height band are
                // re-recorded for the final pose. The player is then told, which enables Move and
                // calls the enemy generator.
                if(dist < 0.1f)
                {
                    myTransform.localEulerAngles = targetRotation;
                    myTransform.localPosition = targetPos;

                    toRotate = false;

                    startingRotation = false;
                    SetUpDiffs();
                    SetMinMaxPositions();
                    GameController.SharedController().player.CameraRotationComplete();
                    state = Constants.CameraState.kCameraBack;
                }
                else
                {
                    toRotate = false;
                }
            }
            else
            {
                toRotate = false;
            }
        }

        return toRotate;
        
    }

    void CheckForPreDefinedRotation()
    {
        // Orbits about the target's world position around the down axis by a fixed 2.5 degrees per
        // call on phones, 1 degree elsewhere.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            myTransform.RotateAround(target.position, Vector3.down, 2.5f);
        }
        else
        {
            myTransform.RotateAround(target.position, Vector3.down, 1);
        }
    }

    void CheckForLiveRotation()
    {
        // No input orbiting until the intro has finished.
        if (startingRotation)
            return;

        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            // Holding the left mouse button orbits by horizontal mouse movement unless the
            // on-screen controls are in use; otherwise a pending revert continues.
            if (Input.GetMouseButton(0) && !GameController.SharedController().UsingControls)
            {
                RotateCamera(Input.GetAxis("Mouse X"), false);
            }
            else if (posDiff != Vector3.zero && !GameController.SharedController().UsingControls && shouldRevert)
            {
                RevertCamera();
            }
        }
        else
        {
            // Only a single touch orbits, and only while it moves; with zero or several touches
            // the revert branch runs.
            if(!GameController.SharedController().UsingControls && Input.touchCount == 1)
            {
                Touch activeTouch = Input.GetTouch(0);

                if(activeTouch.phase == TouchPhase.Moved)
                {
                    // A negated delta around the down axis turns the same way as a positive one
                    // around up, so swipes match the mouse direction. The 0.1 scales pixel
                    // movement down.
                    RotateCamera(-activeTouch.deltaPosition.x * 0.1f, true);
                }
            }
            else if (posDiff != Vector3.zero && !GameController.SharedController().UsingControls && shouldRevert)
            {
                RevertCamera();
            }
        }
    }

    void CheckForRagdollMovement()
    {
        if(isIndependent)
        {
            // Holds the fixed world offset from SetupForRagdoll and faces the ragdoll every frame;
            // nothing here clears isIndependent.
            Vector3 newPos = new Vector3(ragdoll.position.x + rPosDiff.x, ragdoll.position.y + rPosDiff.y, ragdoll.position.z + rPosDiff.z);

            myTransform.position = newPos;
            myTransform.LookAt(ragdoll.position);
            
        }
    }

    void DeAttachCamera()
    {
        // Re-records offsets after reparenting so reverting aims relative to the new parent
        // target.
        myTransform.parent = GameController.SharedController().player.transform.parent;
        target = target.parent;

        SetUpDiffs();
    }

    void RotateCamera(float val, bool touch)
    {
        // No orbiting before the game starts or while interaction is blocked.
        if (!GameController.SharedController().CanInteract || !GameController.SharedController().HasGameStarted)
            return;

        // The height band is refreshed only at the start of a drag, from the pose before any
        // orbit.
        if(!shouldRevert)
        {
            SetMinMaxPositions();
        }

        Vector3 upAxis = Vector3.zero;

        Vector3 refPos = target.position;

        if(touch)
        {
            upAxis = Vector3.down;
        }
        else
        {
            upAxis = Vector3.up;
        }

        // With changeZPos the pivot is targetTransform instead of the target.
        if (changeZPos)
        {
            refPos = targetTransform.position;
        }

        // Turn angle is input times speed. For example, Mouse X 0.5 with speed 4 turns 2 degrees
        // this frame.
        myTransform.RotateAround(refPos, upAxis, val * speed);
        
        shouldRevert = true;
    }

    void RevertCamera()
    {
        Vector3 newPos = new Vector3(target.localPosition.x + posDiff.x, target.localPosition.y + posDiff.y, target.localPosition.z + posDiff.z);
        // Rate 3 closes about 5% of the gap per frame at 60 fps; rotation eases toward target
        // angles plus angleDiff at the same rate.
        myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, newPos, Time.deltaTime * 3);

        Vector3 newRot = new Vector3(target.localEulerAngles.x + angleDiff.x, target.localEulerAngles.y + angleDiff.y, target.localEulerAngles.z + angleDiff.z);
        myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(newRot), Time.deltaTime * 3);

        float dist = Vector3.Distance(myTransform.localPosition, newPos);

        // Only distance ends the revert, so the rotation may still be slightly off when it stops.
        if(dist < 0.05f)
        {
            shouldRevert = false;
        }
    }

    void SetMinMaxPositions()
    {
        // The band runs from 0.9 below to 0.6 above the current local height; for example, y 5
        // gives 4.1 to 5.6.
        minYPos = myTransform.localPosition.y - 0.9f;
        maxYPos = myTransform.localPosition.y + 0.6f;
    }

    void ChangeCameraAngles()
    {
        Vector3 newPos = Vector3.zero;
        Vector3 newRot = Vector3.zero;
        // A targetState other than Back or Top blends toward the local origin with zero rotation.
        if (targetState == Constants.CameraState.kCameraBack)
        {
            newPos = targetPos;
            newRot = targetRotation;
        }
        else if(targetState == Constants.CameraState.kCameraTop)
        {
            newPos = topTargetPos;
            newRot = topTargetRotation;
        }

        myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, newPos, Time.deltaTime * 2);

        myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(newRot), Time.deltaTime * 2);

        float dist = Vector3.Distance(myTransform.localPosition, newPos);

        // Within 0.1 units the pose snaps, the state becomes targetState, and offsets are
        // re-recorded so reverting returns to this view.
        if(dist <= 0.1f)
        {
            state = targetState;
            myTransform.localPosition = newPos;
            myTransform.localEulerAngles = newRot;
            SetUpDiffs();
            SetMinMaxPositions();
        }
    }

    public void SwitchCamera()
    {

        // Only a settled view switches; calls while starting or rotating are ignored.
        if (state == Constants.CameraState.kCameraBack)
        {
            state = Constants.CameraState.kCameraRotating;
            targetState = Constants.CameraState.kCameraTop;
        }
        else if (state == Constants.CameraState.kCameraTop)
        {
            state = Constants.CameraState.kCameraRotating;
            targetState = Constants.CameraState.kCameraBack;
        }

    }

    public void SetupForRagdoll(Transform trg)
    {
        ragdoll = trg;
        // Unlike posDiff these offsets are world-space, because the ragdoll is followed by its
        // world position.
        rPosDiff = new Vector3(this.transform.position.x - trg.position.x, this.transform.position.y - trg.position.y, this.transform.position.z - trg.position.z);
        rAngleDiff = new Vector3(this.transform.eulerAngles.x - trg.eulerAngles.x, this.transform.eulerAngles.y - trg.eulerAngles.y, this.transform.eulerAngles.z - trg.eulerAngles.z);
        isIndependent = true;

    }

    public void RotateEndCamera()
    {
        rotateEndCamera = true;
    }
}
