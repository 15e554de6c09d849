/*
 * Runs the app's screen flow: top menu, game, result, pause, options, tutorials and staff roll.
 * Each screen is a prefab added under ViewManager's root, and Main wires its callback fields to
 * its own methods. Most transitions do the same thing: send "Remove" to the old screen, Destroy
 * its GameObject, then add and wire the next one. The private screen fields are shared state, and
 * null checks on them decide what gets torn down. For example, PauseMenuStart and PauseMenuClose
 * do nothing to the game while either tutorial field is set.
 */
using UnityEngine;
using System;
using System.Collections;
using OniView;

public class Main : SingletonMonoBehaviour<Main>
{
	[SerializeField]
	private TopMenu TopMenuPrefab;
	private TopMenu topMenu;
	[SerializeField]
	private BonSaiGame GamePrefab;
	private BonSaiGame game;
	[SerializeField]
	private GameObject MouseTrailer;
	[SerializeField]
	private GameMenu GameMenuPrefab;
	private GameMenu gameMenu;
	[SerializeField]
	private ResultMenu ResultMenuPrefab;
	private ResultMenu resultMenu;
	[SerializeField]
	private OptionMenu OptionMenuPrefab;	
	private OptionMenu optionMenu;
	[SerializeField]
	private PauseMenu PauseMenuPrefab;	
	private PauseMenu pauseMenu;
	[SerializeField]
	private StaffRollMenu StaffRollMenuPrefab;
	private StaffRollMenu staffRollMenu;
	[SerializeField]
	private TutorialMenu TutorialMenu1Prefab;	
	private TutorialMenu tutorialMenu1;
	[SerializeField]
	private TutorialMenu TutorialMenu2Prefab;	
	private TutorialMenu tutorialMenu2;

	public bool UpdateHighScoreFlag = false;
	/// <summary>
	/// Created when the field is initialised, but only set up by Init in Start; ShowIconAd,
	/// HideIconAd, OnApplicationPause and OnDisable all forward to it.
	/// </summary>
	private AdManager adManager = new AdManager();

	void Start()
	{
		FoxPlugin.sendConversion("default");
		FoxPlugin.sendStartSession();
		GreeServiceTracker.ServiceTracker.SetUserId("YOUR_TRACKER_USER_ID");
		GreeServiceTracker.ServiceTracker.ShowInterstitial();
		adManager.Init();
		Application.targetFrameRate = 60;

		// Start builds the first top menu directly. TopStart, BackPressEvent and
		// TopMenuSoundSettingsClose rebuild it with the same two handlers.
		topMenu = ViewManager.Instance.Root.AddChild<TopMenu>(TopMenuPrefab);
		topMenu.gameObject.SetActive(true);
		
		topMenu.OnGameStartClickedHandler = GameStart;

		topMenu.OnSoundSettingsClickedHandler = TopMenuSoundSettingsStart;
		Resources.Load("SFX/CFX_GroundExplosion+Text");
	}

	void Update()
	{
		// The back key goes to the last child of the view root, which is the view added most
		// recently.
		if(Input.GetKeyUp (KeyCode.Escape))
		{
			ViewContainer con = ViewManager.Instance.Root.children[ViewManager.Instance.Root.children.Count-1];
			if(con != null)
			{
				con.SendMessage("OnBackButtonPress");
			}
		}
	}

	#region game start
	/// <summary>
	/// The new game and its menu are created at once, while MenuRemove takes down the old screens
	/// over the following seconds.
	/// </summary>
	public void GameStart()
	{
		HideIconAd ();
		StartCoroutine (MenuRemove ());
		game = Instantiate(GamePrefab);
		gameMenu = ViewManager.Instance.Root.AddChild<GameMenu>(GameMenuPrefab);
		
		gameMenu.OnGamePausedHandler = PauseMenuStart;

		gameMenu.BackPressEventHandler = PauseMenuStart;
		
		// Runs after the gameMenu handlers are wired and before the game's own end and staff-roll
		// handlers are set.
		game.Init(gameMenu, MouseTrailer);
		
		game.OnGameEndHandler = ResultStart;

		game.OnStaffRollHandler = StaffRollMenuStart;

		NullableSingletonMonoBehaviour<VideoRecordManager>.Instance.StartRecording ();
	}	

	/// <summary>
	/// Each screen that is still set is hidden, and the routine then waits one second. The screen
	/// is briefly reactivated to receive "Remove", then hidden again and its field cleared. The
	/// waits add up: leaving the result screen with a top menu still set takes about 2 seconds.
	/// </summary>
	IEnumerator MenuRemove()
	{
		if(topMenu != null)
		{
			topMenu.gameObject.SetActive(false);
			yield return new WaitForSeconds(1);
			topMenu.gameObject.SetActive(true);
			topMenu.SendMessage ("Remove");
			topMenu.gameObject.SetActive(false);
			topMenu = null;
		}
		
		if (resultMenu != null)
		{
			resultMenu.gameObject.SetActive(false);
			yield return new WaitForSeconds(1);
			resultMenu.gameObject.SetActive(true);
			resultMenu.SendMessage ("Remove");
			resultMenu.gameObject.SetActive(false);
			resultMenu = null;
		}

		if (pauseMenu != null)
		{
			pauseMenu.gameObject.SetActive(false);
			yield return new WaitForSeconds(1);
			pauseMenu.gameObject.SetActive(true);
			pauseMenu.SendMessage ("Remove");
			pauseMenu.gameObject.SetActive(false);
			pauseMenu = null;
		}
	}

	/// <summary>
	/// Hides the pause button and pauses the game while the tutorial is open. The resume callback
	/// clears the field, so pausing and resuming work again.
	/// </summary>
	public void OpenTutorialMenu1()
	{
		gameMenu.PauseButtonVisible.IsVisible = false;
		NullableSingletonMonoBehaviour<BonSaiGame>.Instance.PauseGame ();
		tutorialMenu1 = ViewManager.Instance.Root.AddChild<TutorialMenu>(TutorialMenu1Prefab);
		
		tutorialMenu1.OnResumeGameHandler = () =>
		{
			if(tutorialMenu1 != null)
			{
				tutorialMenu1.SendMessage ("Remove");
				Destroy (tutorialMenu1.gameObject);
				tutorialMenu1 = null;
			}
			gameMenu.PauseButtonVisible.IsVisible = true;	
			NullableSingletonMonoBehaviour<BonSaiGame>.Instance.ResumeGame ();
		};
	}

	public void OpenTutorialMenu2()
	{
		gameMenu.PauseButtonVisible.IsVisible = false;
		NullableSingletonMonoBehaviour<BonSaiGame>.Instance.PauseGame ();
		tutorialMenu2 = ViewManager.Instance.Root.AddChild<TutorialMenu>(TutorialMenu2Prefab);
		
		tutorialMenu2.OnResumeGameHandler = () =>
		{
			if(tutorialMenu2 != null)
			{
				tutorialMenu2.SendMessage ("Remove");
				Destroy (tutorialMenu2.gameObject);
				tutorialMenu2 = null;
			}
			gameMenu.PauseButtonVisible.IsVisible = true;
			NullableSingletonMonoBehaviour<BonSaiGame>.Instance.ResumeGame ();
		};
	}

	/// <summary>
	/// Tears down the running game and its menu and returns to a fresh top menu.
	/// </summary>
	public void BackPressEvent()
	{
		gameMenu.SendMessage ("Remove");
		Destroy(gameMenu.gameObject);
		
		game.SendMessage("Remove");
		Destroy(game.gameObject);
		
		
		topMenu = ViewManager.Instance.Root.AddChild<TopMenu>(TopMenuPrefab);
		topMenu.gameObject.SetActive(true);
		
		topMenu.OnGameStartClickedHandler = GameStart;
		
		topMenu.OnSoundSettingsClickedHandler = TopMenuSoundSettingsStart;
	}

	#endregion


	#region result
	void ResultStart()
	{
		resultMenu = ViewManager.Instance.Root.AddChild<ResultMenu>(ResultMenuPrefab);
		resultMenu.gameObject.SetActive(true);
		// Reads the score and stage from the game before the game object is destroyed below.
		resultMenu.Init(game.Score, game.StageIndex);
		
		resultMenu.OnToTopHandler = () =>
		{
			// The review prompt appears once. With IsReview at 0, PlayNum at 12 and Score at 5200,
			// the dialog is shown and IsReview is saved as 1, so later results go straight to
			// TopStart.
			if((PlayerSaveData.Instance.GetData<int>(PlayerSaveData.PlayerPrefsKey.IsReview) == 0) && (BonSaiGame.PlayNum >= 10) && (game.Score >= 5000)){
				PlayerSaveData.Instance.SaveData(PlayerSaveData.PlayerPrefsKey.IsReview, 1);
				DialogManager.Instance.SetLabel("レビューを書く", "あとで");
				DialogManager.Instance.ShowSelectDialog("高得点おめでとうございます！このゲームを気に入ってもらえたら嬉しいです。", (result) => {
					if (result) {
						// Chooses the store URL from the OS string: the Android store if it
						// contains "Android", otherwise the App Store.
						if(SystemInfo.operatingSystem.Contains("Android")) {
							
							Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
							
						} else {
							
							Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
						}
						
					}
				});
				// Called right after the dialog is shown, so the top menu is built without waiting
				// for the player's choice.
				TopStart();
			}
			else{
				TopStart();
			}
		};

		resultMenu.OnNextGameHandler = RetryMenu;

		Destroy (game.gameObject);
		gameMenu.SendMessage ("Remove");

		// With StageIndex 0 and Score 42, this passes 1 and 4200.
		NullableSingletonMonoBehaviour<VideoRecordManager>.Instance.StopRecording (game.StageIndex+1, game.Score*100);
	}
	#endregion


	#region currentMenu

	/// <summary>
	/// Destroys whichever of the result, pause, game menu and game objects are still set, then
	/// shows the top menu and the icon ad.
	/// </summary>
	public void TopStart()
	{
		if(resultMenu != null)
		{
			resultMenu.SendMessage("Remove");
			Destroy(resultMenu.gameObject);
		}

		if(pauseMenu != null)
		{
			pauseMenu.SendMessage("Remove");
			Destroy(pauseMenu.gameObject);
		}

		if(gameMenu != null)
		{
			gameMenu.SendMessage("Remove");
			Destroy(gameMenu.gameObject);
		}
		
		if(game != null)
		{
			Destroy(game.gameObject);
		}


		topMenu = ViewManager.Instance.Root.AddChild<TopMenu>(TopMenuPrefab);
		topMenu.gameObject.SetActive(true);

		topMenu.OnGameStartClickedHandler = GameStart;
		
		topMenu.OnSoundSettingsClickedHandler = TopMenuSoundSettingsStart;

		ShowIconAd ();
	}

	#endregion

	#region PauseMenu

	private void PauseMenuStart()
	{
		// Does nothing while a tutorial is open, so a tutorial's pause is not overridden.
		if (tutorialMenu1 == null && tutorialMenu2 == null) 
		{
				gameMenu.PauseButtonVisible.IsVisible = false;
				// Cancels a resume countdown that is still running. The string form matches the
				// string-started coroutine.
				StopCoroutine ("gameResumeCountDown");
				pauseMenu = ViewManager.Instance.Root.AddChild<PauseMenu> (PauseMenuPrefab);
				pauseMenu.OnResumeGameHandler = () => {
						StartCoroutine ("gameResumeCountDown");
				};
				pauseMenu.OnRetryGameHandler = RetryMenu;
				pauseMenu.OnSoundSettingHandler = OptionMenuStart;
				pauseMenu.OnToTopHandler = TopStart;
				pauseMenu.gameObject.SetActive (true);
				NullableSingletonMonoBehaviour<BonSaiGame>.Instance.PauseGame ();
		}

	}

	private void StaffRollMenuStart()
	{
		gameMenu.PauseButtonVisible.IsVisible = false;
		NullableSingletonMonoBehaviour<BonSaiGame>.Instance.PauseGame ();
		staffRollMenu = ViewManager.Instance.Root.AddChild<StaffRollMenu>(StaffRollMenuPrefab);
		staffRollMenu.gameObject.SetActive(true);

		staffRollMenu.OnOKClickedHandler = StaffRollMenuClose;
	}

	/// <summary>
	/// Resumes only when no tutorial is open. Otherwise the tutorial's own resume callback unpauses
	/// the game.
	/// </summary>
	public void PauseMenuClose()
	{
		if(pauseMenu != null)
		{
			pauseMenu.SendMessage("Remove");
			Destroy(pauseMenu.gameObject);
			pauseMenu = null;
		}

		if (tutorialMenu1 == null && tutorialMenu2 == null) 
		{
			NullableSingletonMonoBehaviour<BonSaiGame>.Instance.ResumeGame ();
			gameMenu.PauseButtonVisible.IsVisible = true;
		}
	}

	private void StaffRollMenuClose()
	{
		staffRollMenu.SendMessage("Remove");
		Destroy(staffRollMenu.gameObject);

		NullableSingletonMonoBehaviour<BonSaiGame>.Instance.ResumeGame ();
		gameMenu.PauseButtonVisible.IsVisible = true;
	}

	/// <summary>
	/// Clears the pause menu, game menu and game, then starts over through GameStart. A result menu
	/// that is still set is removed there by MenuRemove.
	/// </summary>
	public void RetryMenu()
	{
		if(pauseMenu != null)
		{
			pauseMenu.SendMessage("Remove");
			Destroy(pauseMenu.gameObject);
			pauseMenu = null;
		}
		
		
		if(gameMenu != null)
		{
			gameMenu.SendMessage("Remove");
			Destroy(gameMenu.gameObject);
		}
		
		if(game != null)
		{
			Destroy(game.gameObject);
		}

		GameStart();
	}
	#endregion


	#region topMenu
	public void TopMenuSoundSettingsStart()
	{

		HideIconAd ();
		topMenu.SendMessage ("Remove");
		Destroy (topMenu.gameObject);

		optionMenu = ViewManager.Instance.Root.AddChild<OptionMenu>(OptionMenuPrefab);
		// Sets z to -1.3 here and in OptionMenuStart.
		optionMenu.transform.localPosition = new Vector3(0, 0, -1.3f);
		optionMenu.gameObject.SetActive(true);
		
		optionMenu.OnOKClickedHandler = TopMenuSoundSettingsClose;
	}
	public void TopMenuSoundSettingsClose()
	{
		optionMenu.SendMessage("Remove");
		Destroy(optionMenu.gameObject);

		topMenu = ViewManager.Instance.Root.AddChild<TopMenu>(TopMenuPrefab);
		topMenu.gameObject.SetActive(true);

		topMenu.OnGameStartClickedHandler = GameStart;
		
		topMenu.OnSoundSettingsClickedHandler = TopMenuSoundSettingsStart;

		ShowIconAd ();
	}
	#endregion


	#region optionMenu
	/// <summary>
	/// Opened from the pause menu. The pause menu is replaced by the option menu, and the game
	/// stays paused.
	/// </summary>
	public void OptionMenuStart()
	{

		if(pauseMenu != null)
		{
			pauseMenu.SendMessage("Remove");
			Destroy(pauseMenu.gameObject);
		}
		if(gameMenu != null)
		{
			gameMenu.PauseButtonVisible.IsVisible = false;
		}
		optionMenu = ViewManager.Instance.Root.AddChild<OptionMenu>(OptionMenuPrefab);
		optionMenu.transform.localPosition = new Vector3(0, 0, -1.3f);
		optionMenu.gameObject.SetActive(true);
		
		optionMenu.OnOKClickedHandler = OptionMenuClose;
		NullableSingletonMonoBehaviour<BonSaiGame>.Instance.PauseGame ();
	}
	/// <summary>
	/// Rebuilds the pause menu with the same handlers as PauseMenuStart. PauseGame is not called
	/// again because the game is still paused.
	/// </summary>
	public void OptionMenuClose()
	{

		if(optionMenu != null)
		{
			optionMenu.SendMessage("Remove");
			Destroy(optionMenu.gameObject);
		}

		pauseMenu = ViewManager.Instance.Root.AddChild<PauseMenu>(PauseMenuPrefab);
		
		pauseMenu.gameObject.SetActive(true);

		pauseMenu.OnResumeGameHandler = () =>
		{
			StartCoroutine("gameResumeCountDown");
		};
		
		pauseMenu.OnRetryGameHandler = RetryMenu;
		
		pauseMenu.OnSoundSettingHandler = OptionMenuStart;
		
		pauseMenu.OnToTopHandler = TopStart;			
	}
	#endregion

	/// <summary>
	/// Removes the pause menu and shows 3, 2, 1 at one-second steps, so play resumes about 3
	/// seconds later. It then calls PauseMenuClose, which only resumes and shows the pause button,
	/// since the pause menu is already null.
	/// </summary>
	IEnumerator gameResumeCountDown()
	{
		if(pauseMenu != null)
		{
			pauseMenu.SendMessage("Remove");
			Destroy(pauseMenu.gameObject);
			pauseMenu = null;
		}

		if(gameMenu == null)
		{
			yield break;
		}

		gameMenu.ResumeCountDownLabel.gameObject.SetActive(true);

		gameMenu.ResumeCountDownLabel.Num = 3 ;
		yield return new WaitForSeconds(1f);
		gameMenu.ResumeCountDownLabel.Num = 2 ;
		yield return new WaitForSeconds(1f);
		gameMenu.ResumeCountDownLabel.Num = 1 ;
		yield return new WaitForSeconds(1f);

		gameMenu.ResumeCountDownLabel.gameObject.SetActive(false);
		
		PauseMenuClose ();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		FoxPlugin.sendStartSession();
		GreeServiceTracker.ServiceTracker.SetUserId("YOUR_TRACKER_USER_ID");
		// When the app returns to the foreground during play with no pause or option menu open,
		// the pause menu is opened.
		if (!pauseStatus && pauseMenu == null && optionMenu == null && gameMenu != null) {
			PauseMenuStart();
		}
		adManager.OnApplicationPause (pauseStatus);
	}

	public void HideIconAd()
	{
		adManager.HideIconAd ();
	}

	public void ShowIconAd()
	{
		adManager.ShowIconAd ();
	}

	void OnDisable() {
		adManager.OnDisable ();
	}
}
