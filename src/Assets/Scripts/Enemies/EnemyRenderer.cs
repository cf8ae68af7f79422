/*
 * Removes the parent enemy once this renderer is out of every camera's view.
 */
using UnityEngine;

public class EnemyRenderer : MonoBehaviour {
	public Enemy parent;
	
	#region MonoBehaviour implementation
	
	void OnBecameInvisible() {
		parent.Remove();
	}
	
	#endregion
}
