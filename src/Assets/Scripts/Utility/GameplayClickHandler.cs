/*
 * Takes in-game button presses and forwards each one to the shared GameController, or to
 * Controller, AdManager or the main camera's KTCamera. Attack and pause act only once the game has
 * started and CanInteract is true. Resume requires the reverse, CanInteract false, while the game
 * has started.
 */
using UnityEngine;
using Mad.Inventory;

public class GameplayClickHandler : MonoBehaviour
{ 
		// Use this for initialization
		void Start ()
		{
	
		}
	
		public void AttackClicked ()
		{
				if (GameController.SharedController ().CanInteract && GameController.SharedController ().HasGameStarted) {
						GameController.SharedController ().player.Attack ();
				}
		}
	
		public void PauseClicked ()
		{
				if (GameController.SharedController ().CanInteract && GameController.SharedController ().HasGameStarted) {
						GameController.SharedController ().PauseGame (true);
				}
		}
	
		public void HomeClicked ()
		{
				GameController.SharedController ().HomePressed ();
		
		}
	
		public void RestartClicked ()
		{
				GameController.SharedController ().RestartPressed ();
		
				// The restart count is persisted and raised after the restart call. On Android an
				// interstitial shows on every second restart, so counts 2 and 4 show one but 1 and
				// 3 do not.
				Controller.UpdateRestartCount ();
				int restartCount = Controller.GetRestartCount ();
				if (restartCount > 0 && restartCount % 2 == 0 && Application.platform == RuntimePlatform.Android) {
						AdManager.ShowInterstial ();
				}
		}
	
		public void ResumeClicked ()
		{
				if (!GameController.SharedController ().CanInteract && GameController.SharedController ().HasGameStarted) {
						GameController.SharedController ().PauseGame (false);
				}
		}
	
		public void AdventuresPlayClicked ()
		{
				GameController.SharedController ().AdventuresPlayClicked ();
		}
	
		public void UpgradesClicked ()
		{
				GameController.SharedController ().UpgradesPressed ();
		}
	
		public void CameraClicked ()
		{
				Camera.main.GetComponent<KTCamera> ().SwitchCamera ();
		}
	
		public void CallClicked ()
		{
				GameController.SharedController ().AskForHelp ();
		}

		public void ShowMoreGames ()
		{
			AdManager.ShowInterstial ();
		}
}
