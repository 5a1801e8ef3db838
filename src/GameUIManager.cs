/*
 * Drives the menu panels: a login panel, the game screen, and pause, game-over and shop overlays,
 * all found by name at Start with only the login panel left showing. Full-screen swaps slide the
 * current panel out to the left while the new one comes in from the right; overlays drop in from
 * above and leave upward. The shared GameData.gameLock flag is set when a slide starts and cleared
 * in its iTween completion callback, and the button handlers return early while it is set, so
 * input is ignored during animations.
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour {


	GameObject LoginPanel;
	GameObject MainPanel;
	GameObject PausePanel;
	GameObject OverPanel;
	GameObject ShopPanel;
	GameObject CurrentPanel;

	GameObject ButtonRevive;

	/// <summary>
	/// Set in Start, so Instance stays null until this component has started, and a later manager
	/// would overwrite it.
	/// </summary>
	static GameUIManager _instance;
	public static GameUIManager Instance{get{return _instance;}}

	// Use this for initialization
	void Start () {

		_instance = this;

		// All lookups run before the SetActive(false) calls below, because GameObject.Find only
		// returns active objects, so these panels must be active in the scene at startup.
		LoginPanel = GameObject.Find("LoginPanel");
		MainPanel = GameObject.Find("MainPanel");
		PausePanel = GameObject.Find("PausePanel");
		OverPanel = GameObject.Find("OverPanel");
		ButtonRevive= GameObject.Find("OverPanel/ButtonRevive");

		ShopPanel = GameObject.Find("ShopPanel");

		EventDispatcher.AddEventListener(Game.Event.GameOver, OnGameOver);
		EventDispatcher.AddEventListener<int>(Game.Event.ToggleSkinChanged, OnToggleSkinChanged);

		MainPanel.SetActive(false);
		PausePanel.SetActive(false);
		OverPanel.SetActive(false);
		ShopPanel.SetActive (false);

		CurrentPanel = LoginPanel;
	}

	void Update()
	{
		// Escape closes the topmost overlay, checking shop, then pause, then game over (which
		// returns to the login panel); on the login panel it quits.
		if(Input.GetKeyDown(KeyCode.Escape) && !GameData.gameLock)
		{
			if(ShopPanel.activeSelf)
			{
				MoveUpHide(ShopPanel);
			}
			else if(PausePanel.activeSelf)
			{
				MoveUpHide (PausePanel);
			}
			else if(OverPanel.activeSelf)
			{
				OnButtonMainMenuClickInOverPanel ();
			}
			else if(LoginPanel.activeSelf)
			{
				Application.Quit ();
			}
		}

	}
	void OnDestroy()
	{
		EventDispatcher.RemoveEventListener(Game.Event.GameOver, OnGameOver);
		EventDispatcher.RemoveEventListener<int>(Game.Event.ToggleSkinChanged, OnToggleSkinChanged);
	}

	//登陆面板
	public void OnButtonPlayClick()
	{
		if (GameData.gameLock) {
			return;
		}
		MoveLeft (MainPanel);
	}

	//暂停面板
	public void OnButtonRePlayClickInPausePanel()
	{
		if (GameData.gameLock) {
			return;
		}
		GameData.Save ();
		GameMgr gm = MainPanel.GetComponent<GameMgr> ();
		gm.StopGame();
		gm.StartGame();

		MoveUpHide(PausePanel);
	}
	public void OnButtonMainMenuClickInPausePanel()
	{
		if (GameData.gameLock) {
			return;
		}
		GameData.Save();

		GameMgr gm = MainPanel.GetComponent<GameMgr> ();
		gm.StopGame();
		MainPanel.SetActive(false);

		// MoveLeft slides CurrentPanel out, so pointing it at the pause panel makes that panel
		// leave; the game screen is hidden at once.
		CurrentPanel = PausePanel;
		MoveLeft (LoginPanel);

	}

	public void OnButtonContinueClickInPausePanel()
	{
		if (GameData.gameLock) {
			return;
		}
		MoveUpHide(PausePanel);


	}

	public void OnButtonContinueClickInShopPanel()
	{
		if (GameData.gameLock) {
			return;
		}
		MoveUpHide(ShopPanel);
	}
	//结束面板
	public void OnButtonMainMenuClickInOverPanel()
	{
		if (GameData.gameLock) {
			return;
		}
		GameData.Save();

		GameMgr gm = MainPanel.GetComponent<GameMgr> ();
		gm.StopGame();
		MainPanel.SetActive(false);

		CurrentPanel = OverPanel;
		MoveLeft (LoginPanel);


		// OnGameOver shows the revive button only while firstDead is true: a replay sets it, while
		// returning to the menu or reviving clears it.
		GameData.gameOver = false;
		GameData.firstDead = false;
	}
	public void OnButtonRePlayClickInOverPanel()
	{
		if (GameData.gameLock) {
			return;
		}
		GameData.Save();
		GameMgr gm = MainPanel.GetComponent<GameMgr> ();
		gm.StopGame();
		gm.StartGame();

		MoveUpHide(OverPanel);

		GameData.gameOver = false;
		GameData.firstDead = true;
	}

    public void OnButtonReviveClickInOverPanel()
    {
        if (GameData.gameLock) {
            return;
        }
        OnReviveResult();
    }

    public void OnReviveResult()
    {
        if (GameData.gameLock) {
            return;
        }
        GameMgr gm = MainPanel.GetComponent<GameMgr>();
        gm.ReviveGame();

        MoveUpHide(OverPanel);

        GameData.gameOver = false;
        GameData.firstDead = false;
    }

	//商店面板
	public void OnToggleSkinChanged(int value)
	{
		GameData.uiColorIndex = value;
		// The value indexes UIColors directly, so it must be in range; ColorChanged lets other
		// listeners pick up the new GameData.UIColor.
		GameData.UIColor = Game.Const.UIColors[value];

		EventDispatcher.TriggerEvent(Game.Event.ColorChanged);
		Log.D (value.ToString ());
	}

	public void OnButtonPlauseClick()
	{
		if (GameData.gameLock) {
			return;
		}
		MoveDownShow(PausePanel);
	}

	public void OnButtonExitClick()
	{
		if (GameData.gameLock) {
			return;
		}
		GameData.Save ();
		Application.Quit();
	}

	public void OnButtonShopClick()
	{
		if (GameData.gameLock) {
			return;
		}
		MoveDownShow(ShopPanel);
	}

	void MoveLeft(GameObject showPanel)
	{
		// Ignored while a tween runs; the lock is then held until OnMoveLeftCompleteShow, which
		// fires for the incoming panel only.
		if (GameData.gameLock) {
			return;
		}
		GameData.gameLock = true;
		if(CurrentPanel != null)
		{
			// The outgoing panel is reset to the center and reactivated, so even a hidden panel
			// visibly slides one design width to the left.
			CurrentPanel.transform.localPosition = new Vector3(0, 0);
			CurrentPanel.SetActive(true);
			iTween.MoveTo(CurrentPanel, iTween.Hash(
				"position", new Vector3(-Game.Resolution.DesignWidth, 0f, 0f),
				"islocal", true,
				"time", Game.Const.UIMoveTime,
				"oncomplete", "onMoveLeftCompleteHide",
				"oncompleteparams", CurrentPanel,
				"oncompletetarget", this.gameObject));

		}
		// The incoming panel starts one design width to the right and ends at the center; iTween
		// calls the completion methods by name on this object.
		showPanel.transform.localPosition = new Vector3(Game.Resolution.DesignWidth, 0f, 0f);
		showPanel.SetActive(true);
		iTween.MoveTo(showPanel, iTween.Hash(
			"position", new Vector3(0f, 0f, 0f),
			"islocal", true,
			"time", Game.Const.UIMoveTime,
			"oncomplete", "OnMoveLeftCompleteShow",
			"oncompleteparams", showPanel,
			"oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// The name must match the oncomplete string in MoveLeft exactly, lowercase first letter
	/// included, since iTween looks it up by name.
	/// </summary>
	void onMoveLeftCompleteHide(GameObject movePanel)
	{
		movePanel.SetActive (false);
	}

	void OnMoveLeftCompleteShow(GameObject movePanel)
	{
		// CurrentPanel only changes here, after the slide ends; arriving at the game screen starts
		// a game.
		CurrentPanel = movePanel;
		if (CurrentPanel == MainPanel) {
			GameMgr gm = MainPanel.GetComponent<GameMgr> ();
			gm.StartGame ();
		}
		GameData.gameLock = false;

	}
	/// <summary>
	/// Unlike MoveLeft, this sets the lock without checking it and leaves CurrentPanel unchanged,
	/// so overlays sit above the current panel.
	/// </summary>
	void MoveDownShow(GameObject showPanel)
	{
		GameData.gameLock = true;
		showPanel.transform.localPosition = new Vector3(0f, Game.Resolution.DesignHeight, 0f);
		showPanel.SetActive(true);
		iTween.MoveTo(showPanel, iTween.Hash(
			"position", new Vector3(0f, 0f, 0f),
			"islocal", true,
			"easetype", iTween.EaseType.easeOutBounce,
			"time", Game.Const.UIMoveTime,
			"oncomplete", "OnMoveDownCompleteShow",
			"oncompleteparams", showPanel,
			"oncompletetarget", this.gameObject));
	}

	void OnMoveDownCompleteShow(GameObject movePanel)
	{
		GameData.gameLock = false;
	}


	void MoveUpHide(GameObject showPanel)
	{
		GameData.gameLock = true;
		showPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
		showPanel.SetActive(true);
		iTween.MoveTo(showPanel, iTween.Hash(
			"position", new Vector3(0f, Game.Resolution.DesignHeight, 0f),
			"islocal", true,
			"time", Game.Const.UIMoveTimeFast,
			"oncomplete", "OnMoveUpCompleteHide",
			"oncompleteparams", showPanel,
			"oncompletetarget", this.gameObject));
	}

	void OnMoveUpCompleteHide(GameObject movePanel)
	{
		GameData.gameLock = false;
		movePanel.SetActive (false);
	}


	void OnGameOver()
	{
		// Further GameOver events are ignored while the over panel is active.
		if(!OverPanel.activeSelf)
		{
			GameData.gameOver = true;
			GameMgr gm = MainPanel.GetComponent<GameMgr> ();
			gm.StopGame ();
			MoveDownShow(OverPanel);

			// A GameObject tests false here if the revive button was not found or was destroyed.
			if (ButtonRevive) {
				ButtonRevive.SetActive (GameData.firstDead);
			}
		
		}
	}
}
