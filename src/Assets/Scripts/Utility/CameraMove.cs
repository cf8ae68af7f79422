/*
 * Tweens the object over one second from where it was placed to a set local position and rotation.
 * It then enables a SmoothFollow component on the same object and reports completion through
 * IsAnimDone.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
		public Vector3 targetPos;
		public Vector3 targetAngles;
		bool isAnimDone;

		// Use this for initialization
		void Start ()
		{ 
				isAnimDone = false; 
				iTween.MoveTo (this.gameObject, iTween.Hash (
				"time", 1.0f,
				"islocal", true, 
				"x", targetPos.x, "y", targetPos.y, "z", targetPos.z,
				"easetype", iTween.EaseType.linear,
				"onCompleteTarget", this.gameObject,
				"onComplete", "MovementComplete"));

				iTween.RotateTo (this.gameObject, iTween.Hash (
				"time", 1.0f,
				"islocal", true, 
				"x", targetAngles.x, "y", targetAngles.y, "z", targetAngles.z,
				"easetype", iTween.EaseType.linear,
				"onCompleteTarget", this.gameObject,
				"onComplete", "MovementComplete"));
		}

		/// <summary>
		/// Both tweens name this as their onComplete callback, so it can run once per tween.
		/// Setting the flag and enabling SmoothFollow a second time changes nothing.
		/// </summary>
		void MovementComplete ()
		{ 
				isAnimDone = true;
				gameObject.GetComponent<SmoothFollow> ().enabled = true;
		}

		public bool IsAnimDone {
				get { 
						return isAnimDone;
				}

		}
}
