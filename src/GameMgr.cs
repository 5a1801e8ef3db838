/*
 * Runs the turn loop of a ball-and-block game. The player drags to aim, the balls launch one after
 * another, and a new block row is added once every ball has landed and no collected block ball is
 * still falling. Update moves gameState from Idle to Ready while aiming and to Fire on release,
 * where ReadyFire starts the timed OnFire launches. Floor hits reported by ObjectFloor are counted
 * in OnBallCollisionFloor, which gathers balls at the first landing spot before CheckNextlayer
 * advances. Shared state lives in GameData and in the EventDispatcher events subscribed in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class GameMgr : MonoBehaviour
{
	private enum GameState
	{
		Idle,
		Ready,
		Fire,
	}
	
	/// <summary>
	/// Number of column slots per row; AddLineBlock rolls once for each slot.
	/// </summary>
	private const int MAX_LINE_BLOCK = 7;
	/// <summary>
	/// World y of the launch line; the main ball is reset here and the first landing ball is
	/// snapped onto it.
	/// </summary>
	private const float BALL_POSITION_Y = -3.98f;
	
	private string ballPath = "Prefabs/ball";
	private string blockPath = "Prefabs/block";
	private string blockBallPath = "Prefabs/blockball";
	private string blockCoinPath = "Prefabs/blockcoin";
	private string blockArrowUpPath = "Prefabs/blockarrowup";
	
	private GameObject blockBallLayer;
	private GameObject blocklayer;
	private GameObject ball;
	private Texture2D texBall;
	
	/// <summary>
	/// First ball to land this turn; later balls gather at its position, and it is cleared once all
	/// have returned.
	/// </summary>
	private GameObject firstReturnObj;
	
	/// <summary>
	/// Launches still pending in the current volley, counted down by OnFire.
	/// </summary>
	private int readyFireCount;
	/// <summary>
	/// Balls landed so far this turn; the turn ends when it equals ballCount.
	/// </summary>
	private int returnCount;
	
	private Vector3 touchPosition = Vector3.zero;
	private Vector2 fireDirection = Vector2.zero;
	private Vector2 fireVelocity = Vector2.zero;
	
	private int ballCount = 1;
	
	/// <summary>
	/// Layout sizes are in screen pixels times the design scale; at scale 1 a slot is 100 px wide
	/// with 2.5 px gaps.
	/// </summary>
	private float BLOCK_SPACE = 2.5f * GameCamera.designScale;
	private float BLOCK_SIZE = 100f * GameCamera.designScale;
	private float BALL_SIZE = 40f * GameCamera.designScale;
	
	/// <summary>
	/// Set in Start, so GetInstance returns the last GameMgr whose Start ran.
	/// </summary>
	private static GameMgr instance;
	
	private GameState gameState = GameState.Idle;
	
	/// <summary>
	/// Advanced on each aiming OnGUI pass to animate the aim dots.
	/// </summary>
	private int framecount;
	/// <summary>
	/// Only names spawned clones and is never reset.
	/// </summary>
	private int spawnedBallCount;
	
	public static GameMgr GetInstance()
	{
		return instance;
	}
	
	void Start()
	{
		instance = this;
		
		blockBallLayer = GameObject.Find("GameGlobal/BlockBallLayer");
		blocklayer = GameObject.Find("GameGlobal/BlockLayer");
		
		ball = GameObject.Find("GameGlobal/ball");
		
		texBall = Resources.Load("Textures/ball") as Texture2D;
		
		// The main ball is parked on the launch line with physics off, so it stays still until
		// OnFire launches it.
		returnCount = ballCount;
		ball.transform.position = new Vector3(0f, BALL_POSITION_Y, 0f);
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		ball.GetComponent<Rigidbody2D>().simulated = false;
		
		GameObject goText = ball.transform.Find("Text").gameObject;
		TextMesh textMesh = goText.GetComponent<TextMesh>();
		textMesh.text = "x" + ballCount.ToString();
		goText.SetActive(true);
		
		EventDispatcher.AddEventListener<GameObject>(Game.Event.BallCollisionFloor, OnBallCollisionFloor);
		EventDispatcher.AddEventListener<GameObject>(Game.Event.BlockCollisionFloor, OnBlockCollisionFloor);
		EventDispatcher.AddEventListener(Game.Event.BallCollisionBlockBall, OnBallCollisionBlockBall);
		EventDispatcher.AddEventListener(Game.Event.BallCollisionBlockCoin, OnBallCollisionBlockCoin);
		EventDispatcher.AddEventListener(Game.Event.BlockBallMoveComplete, OnBlockBallMoveComplete);
	}
	
	public void StartGame()
	{
		// Clearing old rows first lets StartGame also serve as a restart.
		StopGame();
		
		GameData.curLayer = 0;
		
		ballCount = 1;
		readyFireCount = 0;
		returnCount = 0;
		touchPosition = Vector3.zero;
		fireDirection = Vector2.zero;
		
		firstReturnObj = null;
		
		returnCount = ballCount;
		ball.transform.position = new Vector3(0f, BALL_POSITION_Y, 0f);
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		ball.GetComponent<Rigidbody2D>().simulated = false;
		
		GameObject goText = ball.transform.Find("Text").gameObject;
		TextMesh textMesh = goText.GetComponent<TextMesh>();
		textMesh.text = "x" + ballCount.ToString();
		goText.SetActive(true);
		
		AddLineBlock();
	}
	
	public void StopGame()
	{
		// Destroy takes effect at the end of the frame, so childCount holds steady during the loop
		// and every child is visited.
		for (int i = 0; i < blocklayer.transform.childCount; ++i)
		{
			Destroy(blocklayer.transform.GetChild(i).gameObject);
		}
	}
	
	public void ReviveGame()
	{
		StopGame();
		// Clears the rows and spawns one new row, which advances curLayer by one and leaves
		// ballCount as it was.
		AddLineBlock();
	}
	
	void OnDestroy()
	{
		EventDispatcher.RemoveEventListener<GameObject>(Game.Event.BallCollisionFloor, OnBallCollisionFloor);
		EventDispatcher.RemoveEventListener<GameObject>(Game.Event.BlockCollisionFloor, OnBlockCollisionFloor);
		EventDispatcher.RemoveEventListener(Game.Event.BallCollisionBlockBall, OnBallCollisionBlockBall);
		EventDispatcher.RemoveEventListener(Game.Event.BallCollisionBlockCoin, OnBallCollisionBlockCoin);
		EventDispatcher.RemoveEventListener(Game.Event.BlockBallMoveComplete, OnBlockBallMoveComplete);
	}
	
	void Update()
	{
		if (GameData.gameLock)
		{
			return;
		}
		if (GameData.gameOver)
		{
			return;
		}
		
		if (Input.touchCount > 0)
		{
			touchPosition = Input.touches[0].position;
			
			// Touches over UI are ignored, so pressing a button does not start an aim.
			if (GameData.IsPointerOverUIObject(touchPosition))
			{
				return;
			}
			
			// A new touch starts aiming only from Idle, and only when CanTouch finds no collected
			// block balls left.
			if (Input.touches[0].phase == TouchPhase.Began && gameState == GameState.Idle)
			{
				if (CanTouch())
				{
					UpdateFireDirection();
					
					ChangeGameState(GameState.Ready);
				}
			}
			
			// Dragging off screen ends the aim as lifting the finger does: fire if the direction
			// has a vertical part, otherwise return to Idle.
			if (touchPosition.x < 0 || touchPosition.x > Screen.width || touchPosition.y < 0 || touchPosition.y > Screen.height)
			{
				if (gameState == GameState.Ready)
				{
					UpdateFireDirection();
					
					if (IsFireDirection())
					{
						ChangeGameState(GameState.Fire);
					}
					else
					{
						ChangeGameState(GameState.Idle);
					}
				}
			}
			
			if (Input.touches[0].phase == TouchPhase.Moved && gameState == GameState.Ready)
			{
				UpdateFireDirection();
			}
			
			if (Input.touches[0].phase == TouchPhase.Ended && gameState == GameState.Ready)
			{
				UpdateFireDirection();
				
				if (IsFireDirection())
				{
					ChangeGameState(GameState.Fire);
				}
				else
				{
					ChangeGameState(GameState.Idle);
				}
			}
		}
		
		// The mouse path mirrors the touch path: while the button is held the direction is
		// refreshed every frame, and releasing or leaving the screen ends the aim.
		if (Input.GetMouseButton(0))
		{
			touchPosition = Input.mousePosition;
			
			if (GameData.IsPointerOverUIObject(touchPosition))
			{
				return;
			}
			
			UpdateFireDirection();
			
			if (gameState == GameState.Idle)
			{
				if (CanTouch())
				{
					ChangeGameState(GameState.Ready);
				}
			}
			
			if (touchPosition.x < 0 || touchPosition.x > Screen.width || touchPosition.y < 0 || touchPosition.y > Screen.height)
			{
				if (gameState == GameState.Ready)
				{
					UpdateFireDirection();
					
					if (IsFireDirection())
					{
						ChangeGameState(GameState.Fire);
					}
					else
					{
						ChangeGameState(GameState.Idle);
					}
				}
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			touchPosition = Input.mousePosition;
			
			if (gameState == GameState.Ready)
			{
				UpdateFireDirection();
				
				if (IsFireDirection())
				{
					ChangeGameState(GameState.Fire);
				}
				else
				{
					ChangeGameState(GameState.Idle);
				}
			}
		}
	}
	
	void OnGUI()
	{
		if (GameData.gameLock || GameData.gameOver)
		{
			return;
		}
		
		if (gameState != GameState.Ready)
		{
			return;
		}
		
		if (!IsFireDirection())
		{
			return;
		}
		
		// Vector2.Angle is unsigned (0 to 180 degrees), so sin(angle) is never negative and the
		// dots run upward, as the fired velocity does. For example, a direction of (0.6, -0.8)
		// gives 53.13 degrees, with cos 0.6 and sin 0.8, the same heading as the launch (0.6,
		// 0.8).
		float angle = Mathf.Deg2Rad * Vector2.Angle(new Vector2(1f, 0f) , fireDirection);
		int length = 100;
		Vector2 beginPos = WorldToScreenPoint(ball.transform.position);
		Vector2 curPos = beginPos;
		Vector2 curScreenPos = Vector2.zero;
		bool bFirst = true;
		
		framecount++;
		
		while (true)
		{
			if (bFirst)
			{
				// The first dot is shifted by framecount modulo 100 px, so the dotted line seems
				// to crawl outward; later dots follow in 100 px steps.
				int offset = framecount % length;
				
				curScreenPos.x = curPos.x + offset * Mathf.Cos(angle);
				curScreenPos.y = curPos.y + offset * Mathf.Sin(angle);
				
				bFirst = false;
			}
			else
			{
				curScreenPos.x = curPos.x + length * Mathf.Cos(angle);
				curScreenPos.y = curPos.y + length * Mathf.Sin(angle);
			}
			
			// Drawing stops at the first dot that would fall outside the screen.
			if (curScreenPos.x <= 0 || curScreenPos.y <= 0 || curScreenPos.x >= Screen.width || curScreenPos.y >= Screen.height)
			{
				break;
			}
			
			float halfSize = BALL_SIZE / 2f;
			
			// GUI coordinates run y downward, so the screen y is flipped, and the rect is centred
			// on the dot.
			GUI.DrawTexture(new Rect(curScreenPos.x - halfSize, Screen.height - curScreenPos.y - halfSize, BALL_SIZE, BALL_SIZE), texBall);
			
			curPos = curScreenPos;
		}
	}
	
	/// <summary>
	/// Takes the normalized screen vector from the ball to the touch and mirrors x when the touch
	/// is below the ball; ReadyFire later flips y, so a low touch aims through the ball. A touch
	/// down-left gives (-0.6, -0.8), then (0.6, -0.8), and fires as (0.6, 0.8), up-right.
	/// </summary>
	private void UpdateFireDirection()
	{
		Vector2 ballScreenPosition = WorldToScreenPoint(ball.transform.position);
		Vector2 touchScreenPosition = touchPosition;
		
		fireDirection = touchScreenPosition - ballScreenPosition;
		fireDirection.Normalize();
		
		if (fireDirection.y < 0)
		{
			fireDirection.x *= -1f;
		}
	}
	
	private bool IsFireDirection()
	{
		// A zero y means a purely horizontal aim, or a touch on the ball that left Normalize a
		// zero vector; neither one fires.
		return fireDirection.y != 0;
	}
	
	private Vector3 ScreenToWorldPoint(Vector3 position)
	{
		// z is zeroed so converted points lie on the 2D play plane.
		position = Camera.main.ScreenToWorldPoint(position);
		position.z = 0f;
		return position;
	}
	
	private Vector3 WorldToScreenPoint(Vector3 position)
	{
		position = Camera.main.WorldToScreenPoint(position);
		position.z = 0f;
		return position;
	}
	
	private void ChangeGameState(GameState state)
	{
		// Repeated requests for the current state are ignored, so ReadyFire runs only on a real
		// transition into Fire.
		if (gameState == state)
		{
			return;
		}
		
		gameState = state;
		
		switch (state)
		{
		case GameState.Idle:
			break;
		case GameState.Ready:
			break;
		case GameState.Fire:
			ReadyFire();
			break;
		}
	}
	
	private void AddLineBlock()
	{
		GameData.curLayer++;

		EventDispatcher.TriggerEvent(Game.Event.LayerChanged);
		
		int count = 0;
		// Integer Random.Range excludes its max, so each row holds 1 or 2 regular blocks.
		int maxCount = UnityEngine.Random.Range(1, 3);
		bool bBallBlock = false;
		bool bCoinBlock = false;
		// Layer 1 and every layer that is a multiple of 3 start with the arrow flag already set,
		// which blocks arrow spawns; arrows can appear on layers 2, 4, 5, 7 and so on.
		bool bArrowUpBlock = GameData.curLayer == 1 ? true : GameData.curLayer % 3 == 0;
		
		for (int i = 0; i < MAX_LINE_BLOCK; ++i)
		{
			GameObject goNew;
			
			// roll runs from 0 to 19. A 0 gives the ball block, at most 1 the coin, at most 2 the
			// arrow (each once per row and the arrow only when allowed), at most 15 a regular
			// block up to maxCount, and anything else leaves the slot empty. Once the ball block
			// is placed, a later 0 falls through to the coin and arrow checks.
			int roll = UnityEngine.Random.Range(0, 20);
			
			if (roll <= 0 && bBallBlock == false)
			{
				bBallBlock = true;
				
				GameObject prefab = Resources.Load(blockBallPath) as GameObject;
				goNew = Instantiate(prefab) as GameObject;
			}
			else if (roll <= 1 && bCoinBlock == false)
			{
				bCoinBlock = true;
				
				GameObject prefab = Resources.Load(blockCoinPath) as GameObject;
				goNew = Instantiate(prefab) as GameObject;
			}
			else if (roll <= 2 && bArrowUpBlock == false)
			{
				GameObject prefab = Resources.Load(blockArrowUpPath) as GameObject;
				goNew = Instantiate(prefab) as GameObject;
				
				bArrowUpBlock = true;
			}
			else if (roll <= 15 && count < maxCount)
			{
				GameObject prefab = Resources.Load(blockPath) as GameObject;
				goNew = Instantiate(prefab) as GameObject;
				
				Component block = goNew.GetComponent<ObjectBlock>();
				
				// Hp runs from the layer number to twice it, inclusive, so layer 3 gives 3 to 6.
				int hp = UnityEngine.Random.Range(GameData.curLayer, GameData.curLayer * 2 + 1);
				// SetHp is private on ObjectBlock, so it is reached through SendMessage.
				block.SendMessage("SetHp", hp);
				
				count++;
			}
			else
			{
				continue;
			}
			
			// Slot centres in pixels from the left; at scale 1, slot 0 sits at 52.5 and slot 6 at
			// 667.5, and the row sits 105 px below the top.
			float x = BLOCK_SPACE + (i * (BLOCK_SIZE + BLOCK_SPACE)) + (BLOCK_SIZE / 2);
			float y = (BLOCK_SPACE + (BLOCK_SIZE / 2)) * 2;
			Vector2 posScreen = new Vector2(x, Screen.height - y);
			
			goNew.transform.position = ScreenToWorldPoint(posScreen);
			// Assigning the parent keeps the world position, so the new row joins the layer where
			// it was placed.
			goNew.transform.parent = blocklayer.transform;
		}

        // The whole layer, older rows included, slides down one gap plus one block height over 0.5
        // s; the move is done in screen space because the sizes are pixels.
        Vector3 layerPosition = WorldToScreenPoint(blocklayer.transform.position);
        layerPosition.y = layerPosition.y - BLOCK_SPACE - BLOCK_SIZE;
        layerPosition = ScreenToWorldPoint(layerPosition);
        iTween.MoveTo(blocklayer, layerPosition, 0.5f);
	}
	
	private void ReadyFire()
	{
		// The landing and launch counts start fresh for this volley.
		returnCount = 0;
		readyFireCount = ballCount;
		
		fireVelocity = fireDirection * GameData.GetBallMoveSpeed();
		
		// UpdateFireDirection can leave y negative, but the launch must always go upward.
		if (fireVelocity.y < 0)
		{
			fireVelocity.y *= -1f;
		}
		
		// OnFire runs at once and then every 0.15 s until it cancels itself.
		InvokeRepeating("OnFire", 0f, 0.15f);
	}
	
	private void OnFire()
	{
		// With ballCount 3, the first call reaches 2 and launches a clone with the label x2, the
		// second reaches 1 and launches another with x1, and the third reaches 0, launches the
		// main ball and stops repeating. With one ball, the first call launches the main ball.
		readyFireCount--;
		
		if (readyFireCount == 0)
		{
			GameObject goText = ball.transform.Find("Text").gameObject;
			goText.SetActive(false);
			
			ball.GetComponent<Rigidbody2D>().simulated = true;
			ball.GetComponent<Rigidbody2D>().velocity = fireVelocity;
		}
		else
		{
			GameObject goText = ball.transform.Find("Text").gameObject;
			TextMesh textMesh = goText.GetComponent<TextMesh>();
			textMesh.text = "x" + readyFireCount.ToString();
			
			GameObject prefab = Resources.Load(ballPath) as GameObject;
			GameObject goNew = Instantiate(prefab) as GameObject;
			goNew.name = "ball" + (++spawnedBallCount).ToString();
			// Clones start at the main ball's x on the launch line, so the whole volley shares one
			// path.
			goNew.transform.position = new Vector3(ball.transform.position.x, BALL_POSITION_Y, 0f);
			goNew.GetComponent<Rigidbody2D>().simulated = true;
			goNew.GetComponent<Rigidbody2D>().velocity = fireVelocity;
		}
		
		if (readyFireCount <= 0)
		{
			CancelInvoke("OnFire");
		}
	}
	
	private void OnBallCollisionFloor(GameObject colliderObj)
	{
		// The first ball home becomes the gathering point, snapped onto the launch line. Later
		// balls tween to it in 0.05 s, and OnMoveComplete removes each of them unless it is the
		// main ball.
		if (returnCount == 0)
		{
			firstReturnObj = colliderObj;
			firstReturnObj.transform.position = new Vector3(firstReturnObj.transform.position.x, BALL_POSITION_Y, 0f);
		}
		else
		{
			Hashtable param = iTween.Hash("x", firstReturnObj.transform.position.x,
				"y", firstReturnObj.transform.position.y,
				"time", 0.05f, 
				"oncomplete", "OnMoveComplete",
				"oncompleteparams", colliderObj,
				"oncompletetarget", this.gameObject);

			iTween.MoveTo(colliderObj, param);
		}
		
		// Physics is switched off so a landed ball stops moving.
		colliderObj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		colliderObj.GetComponent<Rigidbody2D>().simulated = false;
		
		returnCount++;
		
		// On the last landing, a first-landed clone is removed but the main ball is kept; whether
		// it landed first or was tweened there, it ends at the spot where the next volley starts.
		if (returnCount == ballCount)
		{
			if (ball != firstReturnObj)
			{
				Destroy(firstReturnObj);
			}
			
			GameObject goText = ball.transform.Find("Text").gameObject;
			TextMesh textMesh = goText.GetComponent<TextMesh>();
			textMesh.text = "x" + ballCount.ToString();
			goText.SetActive(true);
			
			CheckNextlayer();
			
			// Cleared only after CheckNextlayer has read its position; Destroy waits until the end
			// of the frame, so the object is still readable there.
			firstReturnObj = null;
		}
	}
	
	private bool CanTouch()
	{
		// Aiming is refused until the collected block balls under BlockBallLayer have moved away
		// and been destroyed.
		if (blockBallLayer.transform.childCount > 0)
		{
			return false;
		}
		
		return true;
	}
	
	private void CheckNextlayer()
	{
		// A block ball that is still simulated is still falling, and its own collision calls this
		// again once it stops.
		for (int i = 0; i < blockBallLayer.transform.childCount; ++i)
		{
			Transform child = blockBallLayer.transform.GetChild(i);
			
			if (child.gameObject.GetComponent<Rigidbody2D>().simulated)
			{
				return;
			}
		}
		
		if (returnCount != ballCount)
		{
			return;
		}
		
		// Collected block balls fly to the gathering point, or to the main ball when a late block
		// ball landing runs this check. Each one destroys itself on arrival and raises ballCount
		// through OnBlockBallMoveComplete.
		ObjectBlockBall[] childs = blockBallLayer.GetComponentsInChildren<ObjectBlockBall>();

		for (int i = 0; i < childs.Length; ++i)
		{
			childs[i].SendMessage("MoveToDelete", firstReturnObj != null ? firstReturnObj.transform.position : ball.transform.position);
		}
		
		// The new row and the Idle state come at once, and CanTouch holds back aiming until the
		// block balls are gone.
		AddLineBlock();
		
		ChangeGameState(GameState.Idle);
	}
	
	private void OnBlockBallMoveComplete()
	{
		// Each collected block ball adds one ball, which shows on the main ball's label.
		ballCount++;
		UpdateBallCount(ballCount);
	}
	
	private void OnBlockCollisionFloor(GameObject colliderObj)
	{
        Log.D("OnBlockCollisionFloor");
	}
	
	private void OnBallCollisionBlockBall()
	{
		CheckNextlayer();
	}
	
	private void OnBallCollisionBlockCoin()
	{
		// CoinChanged lets CoinChange labels show the new total.
		GameData.coin++;
		
		EventDispatcher.TriggerEvent(Game.Event.CoinChanged);
	}
	
	private void OnMoveComplete(GameObject moveObj)
	{
		// The main ball is never destroyed.
		if (moveObj != ball)
		{
			Destroy(moveObj);
		}
	}
	
	private void UpdateBallCount(int count)
	{
		GameObject goText = ball.transform.Find("Text").gameObject;
		TextMesh textMesh = goText.GetComponent<TextMesh>();
		textMesh.text = "x" + count.ToString();
		goText.SetActive(true);
	}
}
