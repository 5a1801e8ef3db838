// The start program: a stand-in for what the Unity editor and the device give the scripts. It builds
// the scenes and prefabs with blank art, then feeds typed commands to the player loop as input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game without a device: it registers assets and the game scene, boots, then reads one
/// command per line from standard input, drives frames for it and prints what it reports.
/// </summary>
public static class Program
{
	/// <summary>
	/// Layer numbers for balls, blocks and collected pickups; the lines below make balls ignore
	/// each other and the collected layer ignore both balls and blocks, while walls keep layer 0
	/// and still collide with everything.
	/// </summary>
	const int BallLayer = 8, BlockLayer = 9, CollectedLayer = 10;

	public static void Main(string[] args)
	{
		// The first argument, if any, chooses the save file, so separate runs can keep separate
		// saved values.
		PlayerPrefs.path = args.Length > 0 ? args[0] : PlayerPrefs.path;
		// A numeric SEED variable makes the random sequence repeatable; if it is missing or not a
		// number, the generator is left unseeded.
		if (int.TryParse(Environment.GetEnvironmentVariable("SEED"), out int seed))
		{
			UnityEngine.Random.InitState(seed);
		}
		Physics2D.IgnoreLayerCollision(BallLayer, BallLayer);
		Physics2D.IgnoreLayerCollision(CollectedLayer, BallLayer);
		Physics2D.IgnoreLayerCollision(CollectedLayer, BlockLayer);
		// Each clip is named after its sound, and that name is what the heard list reports.
		foreach (string sound in new[] { "hitblock", "hitblockarrow", "hitball", "hitcoin" })
		{
			Resources.Add("Sounds/" + sound, new AudioClip { name = sound });
		}
		Resources.Add("Textures/ball", new Texture2D());
		// With no parent given, the prefab ball's Text child starts inactive; registering a prefab
		// also takes its whole tree out of the live objects, so it never runs until instantiated.
		Resources.Add("Prefabs/ball", Ball(null, "ball"));
		// Pickups get a small trigger circle, so a ball passes through them with a trigger message
		// instead of bouncing; the plain block keeps the default 1 by 1 box and is bounced off.
		Action<GameObject> pickup = o => Add<CircleCollider2D>(o, c => { c.radius = 0.25f; c.isTrigger = true; });
		Resources.Add("Prefabs/block", Block<ObjectBlock>("block", o => Add<BoxCollider2D>(o)));
		Resources.Add("Prefabs/blockball", Block<ObjectBlockBall>("blockball", pickup));
		Resources.Add("Prefabs/blockcoin", Block<ObjectBlockCoin>("blockcoin", pickup));
		Resources.Add("Prefabs/blockarrowup", Block<ObjectBlockArrowUp>("blockarrowup", pickup));
		PlayerLoop.AddScene("game", GameScene);
		GameObject boot = new GameObject("GameInit");
		boot.AddComponent<GameInit>();
		boot.AddComponent<AppSetting>();
		// A behaviour added during a frame first runs in the next frame, and a requested scene is
		// built at the end of a frame, so these frames let the boot objects and whatever they load
		// start before the first command.
		for (int i = 0; i < 3; i++)
		{
			PlayerLoop.Frame();
		}
		string line;
		// The loop ends at end of input, on "quit", or once a script has quit the player loop.
		while (PlayerLoop.running && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)));
			// Flushed after each command so a process driving this one sees each reply at once.
			Console.Out.Flush();
		}
		// Quitting only sets a flag; the next frame destroys every root object, calling OnDestroy,
		// and stops the loop.
		Application.Quit();
		PlayerLoop.Frame();
	}

	static string Run(string[] words)
	{
		// Every word after the command becomes a number, or NaN if it does not parse, so the cases
		// below reject bad arguments by looking for NaN; "drag 1 2 x 4" gives 1, 2, NaN, 4 and
		// ends as "not understood".
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		// A blank line splits into no words, so the command is null and nothing is printed.
		switch (words.FirstOrDefault())
		{
		case null:
			return "";
		case "click":
			// The name may be a plain name or a Parent/Child path, and only objects active in the
			// hierarchy can match.
			GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
			if (target == null || (target.GetComponent<Button>() == null && target.GetComponent<Toggle>() == null))
			{
				return "no active button or toggle at " + words.ElementAtOrDefault(1) + "\n";
			}
			target.GetComponent<Button>()?.onClick.Invoke();
			// Setting a toggle that is already on changes nothing and fires no value-changed
			// event.
			if (target.GetComponent<Toggle>() != null)
			{
				target.GetComponent<Toggle>().isOn = true;
			}
			PlayerLoop.Frame();
			return "";
		case "drag":
		case "mouse":
			// Needs exactly four numbers: the start x and y, then the end x and y, in screen
			// pixels.
			if (n.Length != 4 || n.Any(float.IsNaN))
			{
				break;
			}
			bool mouse = words[0] == "mouse";
			int dots = 0;
			// Three frames: press at the start point, move to the end point, release there; a
			// touch gives the Began, Moved and Ended phases, while the mouse is held for the first
			// two frames and released on the third.
			for (int i = 0; i < 3; i++)
			{
				Vector2 at = i == 0 ? new Vector2(n[0], n[1]) : new Vector2(n[2], n[3]);
				Input.touches = mouse ? new Touch[0] : new[] { new Touch { position = at, phase = new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended }[i] } };
				Input.mousePosition = at;
				Input.mouseHeld = mouse && i < 2;
				Input.mouseUp = mouse && i == 2;
				PlayerLoop.Frame();
				// The count is taken after the middle frame, while the pointer is still held,
				// because the GUI draw count is reset every frame.
				dots = i == 1 ? GUI.textures : dots;
			}
			// Cleared so that later frames see no touch and no release left over; the mouse is no
			// longer held after the third frame.
			Input.touches = new Touch[0];
			Input.mouseUp = false;
			return "aim: " + dots + " guide dots\n";
		case "key":
			if (!Enum.TryParse(words.ElementAtOrDefault(1), out KeyCode key))
			{
				break;
			}
			// The key counts as pressed down for one frame only.
			Input.keyDown = key;
			PlayerLoop.Frame();
			Input.keyDown = KeyCode.None;
			return "";
		case "wait":
			if (n.Length != 1 || float.IsNaN(n[0]))
			{
				break;
			}
			// The small slack stops float error in the summed frame time from adding a frame:
			// "wait 1" at 60 frames a second runs 60 frames, and "wait 0" runs none.
			for (float end = Time.time + n[0] - 1e-4f; Time.time < end && PlayerLoop.running;)
			{
				PlayerLoop.Frame();
			}
			return "";
		case "show":
			return Show();
		}
		// Unknown commands and commands with bad arguments both end here.
		return "not understood: " + string.Join(" ", words) + "\n";
	}

	/// <summary>What a player would see and hear now.</summary>
	static string Show()
	{
		List<string> lines = new List<string>();
		// Only objects active in the hierarchy count, so hidden panels and everything under them
		// are left out.
		List<GameObject> shown = PlayerLoop.objects.Where(o => o.activeInHierarchy).ToList();
		lines.Add("panels: " + string.Join(" ", shown.Where(o => o.name.EndsWith("Panel")).Select(o => o.name)));
		foreach (GameObject o in shown)
		{
			string parent = o.transform.parent?.gameObject.name;
			Transform label = o.transform.Find("Text");
			// A label's text is reported only while its Text child is active, which is not the
			// case for the ball prefab and its copies.
			TextMesh mesh = label != null && label.gameObject.activeInHierarchy ? label.GetComponent<TextMesh>() : null;
			if (o.GetComponent<Text>() != null)
			{
				lines.Add(Path(o) + ": " + o.GetComponent<Text>().text);
			}
			// Balls and the direct children of the two block layers are listed with their world
			// position, label text and sprite colour.
			if (o.GetComponent<ObjectBall>() != null || parent == "BlockLayer" || parent == "BlockBallLayer")
			{
				lines.Add(o.name + " " + (Vector2)o.transform.position + (mesh?.text.Length > 0 ? ": " + mesh.text : "") + " " + o.GetComponent<SpriteRenderer>().color);
			}
			if (o.GetComponent<Toggle>()?.isOn == true)
			{
				lines.Add(Path(o) + " is on");
			}
			if (o.GetComponent<Image>()?.sprite != null)
			{
				lines.Add(Path(o) + " shows " + o.GetComponent<Image>().sprite.name);
			}
		}
		// For each colour-changing object it reports the Image colour, else the Text colour, else
		// the sprite colour.
		lines.Add("colour: " + GameData.UIColor + " " + string.Join(" ", shown.Where(o => o.GetComponent<ColorChange>() != null).Select(o => o.name + " " + (o.GetComponent<Image>()?.color ?? o.GetComponent<Text>()?.color ?? o.GetComponent<SpriteRenderer>().color))));
		lines.Add("gui: " + string.Join(" | ", GUI.labels) + " | " + GUI.textures + " guide dots");
		lines.Add("heard: " + string.Join(" ", AudioSource.heard));
		// Emptied after each report, so every show lists only the sounds played since the previous
		// one.
		AudioSource.heard.Clear();
		return string.Join("\n", lines) + "\n";
	}

	static string Path(GameObject o)
	{
		// Builds the slash path from the root down, the same form that Find accepts.
		return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
	}

	static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f)
	{
		GameObject o = new GameObject(name);
		// The parent is set first, so the x and y given below are relative to that parent.
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y, 0f);
		return o;
	}

	static T Add<T>(GameObject o, Action<T> set = null) where T : Component, new()
	{
		T c = o.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Ball(GameObject parent, string name)
	{
		// Starts 0.02 above the floor: the floor's top is at -4.7 + 0.5 = -4.2 and the ball's
		// bottom at -3.98 - 0.2 = -4.18; with zero gravity it moves only by the velocity it is
		// given.
		GameObject ball = Child(parent, name, 0f, -3.98f);
		ball.layer = BallLayer;
		Add<ObjectBall>(ball);
		Add<Rigidbody2D>(ball, r => r.gravityScale = 0f);
		Add<CircleCollider2D>(ball, c => c.radius = 0.2f);
		Add<SpriteRenderer>(ball);
		Add<ColorChange>(ball, c => c.Type = ColorChange.EType.Sprites);
		// The Text child is active only for a ball built with a parent, as in the scene, and
		// inactive for the prefab.
		Add<TextMesh>(Child(ball, "Text", 0f, -0.4f)).gameObject.SetActive(parent != null);
		return ball;
	}

	static GameObject Block<T>(string name, Action<GameObject> collider) where T : MonoBehaviour, new()
	{
		GameObject block = Child(null, name);
		block.layer = BlockLayer;
		Add<T>(block);
		collider(block);
		Add<SpriteRenderer>(block);
		Add<TextMesh>(Child(block, "Text"));
		return block;
	}

	static GameObject Wall(GameObject parent, string name, float x, float y, float width, float height)
	{
		GameObject wall = Child(parent, name, x, y);
		// No body is added, so a wall never moves and balls bounce off it.
		Add<BoxCollider2D>(wall, b => b.size = new Vector2(width, height));
		return wall;
	}

	static GameObject Label(GameObject parent, string name, string text, bool localized = true)
	{
		GameObject label = Child(parent, name);
		Add<Text>(label, t => t.text = text);
		// Labels whose text is given here get a LaunguageChange; the empty ones created with
		// localized false do not.
		if (localized)
		{
			Add<LaunguageChange>(label);
		}
		return label;
	}

	static GameObject Button(GameObject parent, string name, Action onClick, string key = null)
	{
		GameObject button = Child(parent, name);
		Add<Image>(button);
		// Buttons created with no action get a do-nothing listener.
		Add<Button>(button).onClick.AddListener(onClick ?? (() => { }));
		if (key != null)
		{
			Label(button, "Text", key);
		}
		return button;
	}

	static void GameScene()
	{
		GameObject camera = Child(null, "Main Camera");
		Add<Camera>(camera);
		Add<AudioSource>(camera);
		Add<GameCamera>(camera);
		Add<Fps>(camera);
		Add<EventSystem>(Child(null, "EventSystem"));
		Add<DontDestroy>(Child(null, "DontDestroy"));
		Add<GameLocalization>(Child(null, "GameLocalization"));

		GameObject global = Child(null, "GameGlobal");
		Child(global, "BlockBallLayer");
		Child(global, "BlockLayer");
		Ball(global, "ball");
		// With walls 1 unit thick, the play area's inner edges are at x -3.6 and 3.6, the top
		// wall's lower face is at y 6.4 and the floor's top is at -4.2.
		Wall(global, "WallLeft", -4.1f, 0f, 1f, 14f);
		Wall(global, "WallRight", 4.1f, 0f, 1f, 14f);
		Wall(global, "WallTop", 0f, 6.9f, 9f, 1f);
		Add<ObjectFloor>(Wall(global, "Floor", 0f, -4.7f, 9f, 1f));

		GameObject ui = Child(null, "UI");
		GameUIManager manager = Add<GameUIManager>(ui);
		GameObject login = Child(ui, "LoginPanel");
		Add<ColorChange>(Button(login, "ButtonPlay", manager.OnButtonPlayClick, "开始"), c => c.Type = ColorChange.EType.Images);
		Button(login, "ButtonShop", manager.OnButtonShopClick, "商店");
		Button(login, "ButtonExit", manager.OnButtonExitClick, "退出");
		// The sprites are named so that Show can report which one an Image currently shows.
		Add<SoundButton>(Button(login, "ButtonSound", null), b => { b.on = new Sprite { name = "SoundOn" }; b.off = new Sprite { name = "SoundOff" }; });
		Add<LaunguageButton>(Button(login, "ButtonLaunguage", null), b => { b.on = new Sprite { name = "Chinese" }; b.off = new Sprite { name = "English" }; });
		Label(login, "BestTitle", "最高");
		GameObject best = Label(login, "Best", "", false);
		Add<BestLayerChange>(best);
		Add<ColorChange>(best, c => c.Type = ColorChange.EType.Texts);
		Add<CoinChange>(Label(login, "Coin", "", false));

		GameObject main = Child(ui, "MainPanel");
		Add<GameMgr>(main);
		// The only Image given a screen rect: a 120-pixel square at x 0 to 120 and y 1160 to 1280
		// on the 720 by 1280 screen, which is what a UI raycast can hit.
		Button(main, "ButtonPause", manager.OnButtonPlauseClick).GetComponent<Image>().rect = new Rect(0f, 1160f, 120f, 120f);
		Add<LayerChange>(Label(main, "Layer", "", false));
		Add<CoinChange>(Label(main, "Coin", "", false));

		GameObject pause = Child(ui, "PausePanel");
		Label(pause, "Title", "暂停");
		Button(pause, "ButtonContinue", manager.OnButtonContinueClickInPausePanel, "继续");
		Button(pause, "ButtonRePlay", manager.OnButtonRePlayClickInPausePanel, "重玩");
		Button(pause, "ButtonMainMenu", manager.OnButtonMainMenuClickInPausePanel, "主菜单");

		GameObject over = Child(ui, "OverPanel");
		Label(over, "Title", "游戏结束");
		Button(over, "ButtonRePlay", manager.OnButtonRePlayClickInOverPanel, "重玩");
		Button(over, "ButtonMainMenu", manager.OnButtonMainMenuClickInOverPanel, "主菜单");
		Button(over, "ButtonRevive", manager.OnButtonReviveClickInOverPanel, "复活");

		GameObject shop = Child(ui, "ShopPanel");
		Label(shop, "Title", "商店");
		GameObject skins = Child(shop, "Skins");
		ToggleGroup group = Add<ToggleGroup>(skins);
		Add<ToggleSkinGroup>(skins);
		for (int i = 0; i < Game.Const.UIColors.Length; i++)
		{
			// The index is copied for each pass so that every lambda below keeps its own toggle
			// number instead of the loop's final value.
			int id = i;
			GameObject toggle = Child(skins, "Toggle" + i);
			Add<Image>(toggle, image => image.color = Game.Const.UIColors[id]);
			Add<Toggle>(toggle, t => t.group = group);
			Add<ToggleButton>(toggle, t => { t.eventName = Game.Event.ToggleSkinChanged; t.toggleId = id; });
		}
		Button(shop, "ButtonContinue", manager.OnButtonContinueClickInShopPanel, "继续");
	}
}
