using UnityEngine;

/// <summary>
/// A task that is completed when its <c>Enemy</c> is defeated.
/// </summary>
public class Task : MonoBehaviour {

	/// <summary>
	/// Stores the task number kept by <c>Controller</c>.
	/// </summary>
	public int taskNumber;

	/// <summary>
	/// Stores the text shown when the task is completed.
	/// </summary>
	public string taskText;

	/// <summary>
	/// Completes the task once, shows its text and plays the task sound.
	/// </summary>
	public void Activate() {
		if (!Controller.IsTaskCompleted(taskNumber)) {
			Controller.CompleteTask(taskNumber);
			GameController.SharedController().ShowTaskText(taskText);
			GameController.SharedController().soundManager.PlayTaskSound(null);
		}
	}
}
