/*
 * Shows each of six boss models either dead or alive. UpdateAnimations reads each boss's persisted
 * unlock flag from Controller and plays that boss's death clip when the flag is set, or its idle
 * clip otherwise. The Animation components and clip names come from fields set in the Inspector.
 * Start does nothing, so the clips only change when other code calls UpdateAnimations.
 */
using UnityEngine;

public class BossScript : MonoBehaviour
{
		/// <summary>
		/// Each one must be assigned, since UpdateAnimations calls Play on all six without a null
		/// check.
		/// </summary>
		public Animation spinoAnimation;
		public Animation parasaurolophusAnimation;
		public Animation trexAnimation;
		public Animation raptorAnimation;
		public Animation triceratopsAnimation;
		public Animation pteranodonAnimation;

		public string spinodleAnim;
		public string spinoDeathAnim;

		public string parasaurolophusIdleAnim;
		public string parasaurolophusDeathAnim;
	
		public string trexIdleAnim;
		public string trexDeathAnim;
	
		public string raptorIdleAnim;
		public string raptorDeathAnim;
	
		public string tricertopsIdleAnim;
		public string tricertopsDeathAnim;
	
		public string pteranodonIdleAnim;
		public string  pteranodonDeathAnim;
	
		// Use this for initialization
		void Start ()
		{
	
		}
	
	public void UpdateAnimations ()
	{
		// An unlocked boss counts as defeated here; the flag is written by Controller's Unlock
		// methods for that boss.
		bool spinoDead = Controller.IsSpinoBossUnlocked ();
		bool parasaurolophusDead = Controller.IsParasaurolophusBossUnlocked ();
		bool trexDead = Controller.IsTrexBossUnlocked ();
		bool raptorDead = Controller.IsRaptorBossUnlocked ();
		bool triceratopsDead = Controller.IsTriceratopsBossUnlocked ();
		bool pteranodonDead = Controller.IsPteranodonBossUnlocked ();

		
		
		if (spinoDead) {
			spinoAnimation.Play (spinoDeathAnim);
		} else {
			spinoAnimation.Play (spinodleAnim);
		}
		
		if (parasaurolophusDead) {
			parasaurolophusAnimation.Play (parasaurolophusDeathAnim);
		} else {
			parasaurolophusAnimation.Play (parasaurolophusIdleAnim);
		}
		
		if (trexDead) {
			trexAnimation.Play (trexDeathAnim);
		} else {
			trexAnimation.Play (trexIdleAnim);
		}
		
		if (raptorDead) {
			raptorAnimation.Play (raptorDeathAnim);
		} else {
			raptorAnimation.Play (raptorIdleAnim);
		}
		
		if (triceratopsDead) {
			triceratopsAnimation.Play (tricertopsDeathAnim);
		} else {
			triceratopsAnimation.Play (tricertopsIdleAnim);
		}
		
		if (pteranodonDead) {
			pteranodonAnimation.Play (pteranodonDeathAnim);
		} else { 
			pteranodonAnimation.Play (pteranodonIdleAnim);
		}
	}
}
