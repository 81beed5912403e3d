/*
 * Holds the handlers for the main menu, pause menu and in-game buttons. Start caches GlobalScripts
 * and UIScreenManager from the GlobalScripts object, so the handlers work only after it has run.
 * Main-menu handlers disable the main menu's buttons and spawn a panel prefab from Resources.
 * Pause handlers set GlobalScripts.isPaused and swap the in-game and game-menu screens, while
 * restart and main menu leave through GlobalScripts.SceneTransition.
 */
using UnityEngine;

public class UIButtons : MonoBehaviour
{
		GlobalScripts globalScripts;
		UIScreenManager screenManager;
		
		private void Start ()
		{
				globalScripts = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts> ();
				screenManager = GameObject.Find ("GlobalScripts").GetComponent<UIScreenManager> ();
		}
		
		/// <summary>
		/// Looks the four buttons up by name on each call; GameObject.Find sees only active
		/// objects, so a hidden or missing button makes GetComponent throw here.
		/// </summary>
		public void SetEnabledMainMenuIconButtons (bool _enabled)
		{
				UIButton buttonControls = GameObject.Find ("Button_Controls").GetComponent<UIButton> ();
				UIButton buttonSound = GameObject.Find ("Button_Sound").GetComponent<UIButton> ();
				UIButton buttonExit = GameObject.Find ("Button_Exit").GetComponent<UIButton> ();
				UIButton buttonEasterEgg = GameObject.Find ("Button_EasterEgg").GetComponent<UIButton> ();
				
				buttonControls.enabled = _enabled;
				buttonSound.enabled = _enabled;
				buttonExit.enabled = _enabled;
				buttonEasterEgg.enabled = _enabled;
		}

		/**********************
	 * MAIN MENU FUNCTIONS *
	 **********************/
		
		public void MainMenu_Button_NewGame ()
		{
				screenManager.EnableButtons (UIScreenManager.UIScreenEnum.MAINMENU, false);
				
				// The panel is initialized before SetActive(true), so its setup is finished when
				// it becomes visible.
				GameObject UIPlayerSelectObject = (GameObject)Instantiate (Resources.Load ("PlayerSelect"), Vector3.zero, Quaternion.identity);
				UISelectPlayer uc = UIPlayerSelectObject.GetComponent<UISelectPlayer> ();
				uc.InitializePlayerSelect ();
				UIPlayerSelectObject.SetActive (true);
		}

		public void MainMenu_Button_Highscores ()
		{
				screenManager.EnableButtons (UIScreenManager.UIScreenEnum.MAINMENU, false);
				
				GameObject UIScoreboardObject = (GameObject)Instantiate (Resources.Load ("Scoreboard"), Vector3.zero, Quaternion.identity);
				UIScoreboard uc = UIScoreboardObject.GetComponent<UIScoreboard> ();
				uc.InitializeScoreboard ();
				UIScoreboardObject.SetActive (true);
		}
		
		public void MainMenu_Button_Quit ()
		{
				Application.Quit ();
		}

		/********************
 * GAME MENU FUNCTIONS *
 ********************/
		
		public void GameMenu_Button_Resume ()
		{
				// Reverses InGame_Button_GameMenu: in-game buttons come back, the game menu hides,
				// and the pause flag is cleared last.
				screenManager.SetButtonState (UIScreenManager.UIScreenEnum.INGAME, true, true);
				screenManager.SetScreenState (UIScreenManager.UIScreenEnum.GAMEMENU, false, false);
				screenManager.gameMenuScreen.OverrideScreenState (false);
				globalScripts.isPaused = false;
		}
		
		public void GameMenu_Button_Restart ()
		{
				// Both exits hide the game menu first, then hand their target to SceneTransition.
				screenManager.SetScreenState (UIScreenManager.UIScreenEnum.GAMEMENU, false, true);
				GlobalScripts gls = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts> ();
				gls.SceneTransition (GlobalScripts.TransitionTarget.NEWGAME);
		}
		
		public void GameMenu_Button_MainMenu ()
		{
				screenManager.SetScreenState (UIScreenManager.UIScreenEnum.GAMEMENU, false, true);
				GlobalScripts gls = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts> ();
				gls.SceneTransition (GlobalScripts.TransitionTarget.MAINMENU);
		}

		/********************
 * IN GAME FUNCTIONS *
 ********************/
	
		public void InGame_Button_GameMenu ()
		{
				globalScripts.isPaused = true;
				screenManager.SetButtonState (UIScreenManager.UIScreenEnum.INGAME, false, true);
				screenManager.SetScreenState (UIScreenManager.UIScreenEnum.GAMEMENU, true, true);
				// Button_IGSound must be active when this Find runs, or GetComponent throws.
				globalScripts.soundManager.SetMuteButtonSprite (GameObject.Find ("Button_IGSound").GetComponent<UISprite> ());
		}
}
