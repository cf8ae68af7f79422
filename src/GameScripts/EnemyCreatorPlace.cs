using UnityEngine;

/// <summary>
/// Handles <c>Enemy</c> creation for the game.
/// </summary>
public class EnemyCreatorPlace : MonoBehaviour {

	/// <summary>
	/// Stores the template created enemy small list.
	/// </summary>
	public Enemy[] smallEnemies;

	/// <summary>
	/// Stores the template created big enemy.
	/// </summary>
	public Enemy bigEnemy;

	/// <summary>
	/// This method is called before the first frame update.
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// Provokes the small enemies.
	/// </summary>
	public void ProvokeSmallEnemies() {
		for (int i = 0; i < smallEnemies.Length; i++) {
			// Kinematic is turned off so the velocity set in DoPhysics moves them. An unforced
			// provoke affects only idle enemies.
			smallEnemies[i].GetComponent<Rigidbody>().isKinematic = false;
			smallEnemies[i].Provoked(false);
		}
	}

	/// <summary>
	/// Provokes the big enemy.
	/// </summary>
	public void ProvokeBigEnemy() {
		// The same rule applies as for the small enemies: kinematic off, then an unforced provoke
		// that only starts an idle enemy.
		bigEnemy.GetComponent<Rigidbody>().isKinematic = false;
		bigEnemy.Provoked(false);
	}
}
