// The host's scene load: builds the objects that the scripts look up, sets their inspector values
// (the tables from src/Data/ among them) and wakes the scene, as the engine's scene load would.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// Load turns each name into an AudioClip of that name for SoundManager.Clips, in this order,
	/// so a name's place here is its index there.
	/// </summary>
	public static readonly string[] SoundNames = { "HIT", "JNG_FINE", "CANCEL", "CATCH", "BALL_SHOT", "JNG_GAME", "GAME_00", "OPENING" };

	/// <summary>The messages' child names hold their MSG_KIND number: "00_", "01_", ...</summary>
	static readonly string[] MsgNames = { "00_FINE PLAY!", "01_SNAP", "02_SLIDE", "03_WAHH", "04_WAHH", "05_WAHH", "06_WAHH", "07_WAHH" };

	/// <summary>Builds the scene and wakes it; GameController's object wakes last.</summary>
	public static void Load()
	{
		// Prefabs is never activated in Load, so the templates built under it never get Awake,
		// Start or Update themselves.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		// Game is built inactive so that no script under it wakes while its fields are still
		// unset; it is activated only at the end, after every inspector value and table is in
		// place.
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		// GameController's object is made first, bare and at the root, because the buttons below
		// need it as their target before any of its components exist; it joins Game and gets its
		// component near the end of Load.
		GameObject gcObj = new GameObject("GameController");

		// Stage
		GameObject stage = Make("Stage", game);
		GameObject player = Make("Player", stage, typeof(Player), typeof(Animation));
		// The rect runs from xMin -600 to xMax 600 and from yMin -800 to yMax 400.
		player.GetComponent<Player>().StageRect = new Rect(-600, -800, 1200, 1200);
		Make("chr_040", player);
		Make("Batter", stage, typeof(Batter), typeof(Animation)).transform.position = new Vector3(0, 0, 1500);
		Make("BallFallTest", stage, typeof(Renderer));
		GameObject ground = Make("Ground", stage, typeof(BoxCollider));
		ground.layer = LayerMask.NameToLayer("GroundHit");
		// A box 1 unit thick centred at y = -0.5 spans y from -1 to 0, so its top face lies on the
		// plane y = 0; it is 20000 wide in x and z.
		ground.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
		ground.GetComponent<BoxCollider>().size = new Vector3(20000, 1, 20000);

		// UI
		GameObject ui = Make("UI", game);
		GameObject combo = Make("UICombo", ui, typeof(UICombo), typeof(Animation));
		// The count is wired twice, as the object to animate and as its label.
		GameObject comboCount = Make("Count", combo, typeof(exSpriteFont), typeof(Animation));
		combo.GetComponent<UICombo>().m_ComboCount = comboCount;
		combo.GetComponent<UICombo>().m_ComboCountLabel = comboCount.GetComponent<exSpriteFont>();
		GameObject msg = Make("UIMsg", ui, typeof(UIMsg));
		foreach(string name in MsgNames)
		{
			// The child keeps the numbered name while its text drops the first three characters:
			// "03_WAHH" shows "WAHH".
			Make(name, msg, typeof(Animation), typeof(exSpriteFont)).GetComponent<exSpriteFont>().text = name.Substring(3);
		}
		UIGoldenEff golden = Make("UIGoldenEff", ui, typeof(UIGoldenEff)).GetComponent<UIGoldenEff>();
		// The trail template and both locators are children of the effect itself; only the end
		// locator is moved, 200 right of and 350 above the start, which stays at the local origin.
		golden.m_TrailPrefab = Make("Trail", golden.gameObject, typeof(exSprite));
		golden.m_StLocator = Make("StLocator", golden.gameObject).transform;
		golden.m_EdLocator = Make("EdLocator", golden.gameObject).transform;
		golden.m_EdLocator.localPosition = new Vector3(200, 350, 0);
		GameObject countDown = Make("CountDown", ui, typeof(Animation));
		// The clip is given only a name and a length, 4 s here and 1 s for UIAddTimeAppear below.
		countDown.GetComponent<Animation>().AddClip(new AnimationClip { name = "CountDown", length = 4.0f }, "CountDown");
		GameObject best = Make("BestScore", ui, typeof(Animation));
		// Two nested calls put the label at Game/UI/BestScore/line02/NO, the path GameObject.Find
		// takes; the time and UI01 labels below follow the same pattern under NowScore/Left.
		Make("NO", Make("line02", best), typeof(exSpriteFont));
		GameObject nowScore = Make("NowScore", ui);
		GameObject left = Make("Left", nowScore);
		Make("NO", Make("time", left), typeof(exSpriteFont));
		Make("NO", Make("UI01", left), typeof(exSpriteFont));
		GameObject addTime = Make("AddTime", ui, typeof(Animation));
		addTime.GetComponent<Animation>().AddClip(new AnimationClip { name = "UIAddTimeAppear", length = 1.0f }, "UIAddTimeAppear");

		// Each title button calls a GameControllerBase request by name on GameController's object;
		// the title is hidden only after its buttons are added, so they sit under an inactive
		// parent.
		GameObject title = Make("Title", ui, typeof(EX2D_GUIController), typeof(Animation));
		Button(title, "Start", gcObj, "RequestGameStart");
		Button(title, "Twitter", gcObj, "RequestTwitter");
		Button(title, "LINE", gcObj, "RequestLine");
		Button(title, "GooglePlus", gcObj, "RequestGooglePlus");
		Button(title, "Facebook", gcObj, "RequestFacebook");
		Button(title, "Ranking", gcObj, "RequestRanking");
		title.SetActive(false);
		// These buttons target the pause menu itself, not GameController.
		GameObject pause = Make("PauseMenu", ui, typeof(PauseMenu), typeof(Animation));
		Button(pause, "Resume", pause, "OnResume");
		Button(pause, "Retry", pause, "OnRetry");
		Button(pause, "Title", pause, "OnTitle");
		pause.SetActive(false);
		GameObject result = Make("Result", ui, typeof(ResultView), typeof(Animation));
		ResultView resultView = result.GetComponent<ResultView>();
		resultView.ScoreLabel = Make("Score", result, typeof(exSpriteFont)).GetComponent<exSpriteFont>();
		resultView.ClassLabel = Make("Class", result, typeof(exSpriteFont)).GetComponent<exSpriteFont>();
		resultView.BestLabel = Make("Best", result, typeof(exSpriteFont)).GetComponent<exSpriteFont>();
		// The result view uses the Result variants of the sharing requests, which build their text
		// through the result hooks.
		Button(result, "Retry", gcObj, "RequestRetry");
		Button(result, "Title", gcObj, "RequestTitle");
		Button(result, "Twitter", gcObj, "RequestResultTwitter");
		Button(result, "LINE", gcObj, "RequestResultLine");
		Button(result, "GooglePlus", gcObj, "RequestResultGooglePlus");
		Button(result, "Facebook", gcObj, "RequestResultFacebook");
		result.SetActive(false);

		// Cameras, the game UI and the managers
		Camera camera = Make("GameCamera", game, typeof(Camera)).GetComponent<Camera>();
		Make("GameUICamera", game, typeof(Camera));
		GameObject gameUI = Make("GameUI", game, typeof(GameUI));
		Make("PauseButton", gameUI, typeof(EX2D_Button), typeof(PauseButton));
		Button(gameUI, "Left", gameUI, "PressPlayercLeft");
		Button(gameUI, "Right", gameUI, "PressPlayerRight");
		// App carries the sound and UI managers on one object; each clip gets only its name.
		GameObject app = Make("App", game, typeof(App), typeof(SoundManager), typeof(UIManager));
		app.GetComponent<SoundManager>().Clips = Array.ConvertAll(SoundNames, n => new AudioClip { name = n });
		// UIManager gets direct references to the views built above, including the title and
		// result that are still inactive.
		UIManager uiManager = app.GetComponent<UIManager>();
		uiManager.GameUI = gameUI.GetComponent<GameUI>();
		uiManager.PauseMenu = pause.GetComponent<PauseMenu>();
		uiManager.Result = resultView;
		uiManager.Title = title.GetComponent<EX2D_GUIController>();

		// Prefab templates
		GameObject shadow = Make("BallShadow", prefabs, typeof(Renderer));
		GameObject playerShadow = Make("PlayerShadow", prefabs, typeof(Renderer));
		GameObject effect = Make("EffectConcentrated", prefabs);

		// GameController and its inspector values
		gcObj.transform.parent = game.transform;
		// Added while Game is still inactive, so GameController's Awake waits for the activation
		// at the end of Load.
		GameController gc = gcObj.AddComponent<GameController>();
		gc.Ball01Prefab = Ball("Ball01", prefabs);
		gc.Ball02Prefab = Ball("Ball02", prefabs);
		gc.Ball03Prefab = Ball("Ball03", prefabs);
		gc.BallProjectionShadowPrefab = shadow;
		gc.PlayerProjectionShadowPrefab = playerShadow;
		gc.EffectConcentrated = effect;
		gc.UICountDown = countDown;
		gc.UIBestScore = best;
		gc.UINowScore = nowScore;
		gc.AddTimeUI = addTime;
		gc.GameCamera = camera;
		// The field names are strings, so each must match a non-public instance field of
		// GameController exactly; ClassList, for one, is read from Data/ClassList.json.
		SetTable(gc, "m_ClassList", typeof(ClassList));
		SetTable(gc, "m_BallPatern", typeof(BallPattern));
		SetTable(gc, "m_BallShotParam", typeof(BallShotParam));

		// Activating Game wakes everything under it in child order; GameController's object became
		// Game's last child, after Stage, UI, the cameras, GameUI and App.
		game.SetActive(true);
	}

	/// <summary>
	/// parent must not be null; the components are added in the given order, and the new object is
	/// active only if its parent is.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach(Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The button keeps the target and the method's name as given, so each name passed here must
	/// match a method on that target.
	/// </summary>
	static void Button(GameObject parent, string name, GameObject target, string method)
	{
		EX2D_Button button = Make(name, parent, typeof(EX2D_Button)).GetComponent<EX2D_Button>();
		button.CallBackClass = target;
		button.MethodToInvoke = method;
	}

	/// <summary>
	/// A ball template: BallBase on the root, Rigidbody and Renderer on its Model child, and one
	/// more Renderer on polySurface1 under Model.
	/// </summary>
	static GameObject Ball(string name, GameObject parent)
	{
		GameObject ball = Make(name, parent, typeof(BallBase));
		GameObject model = Make("Model", ball, typeof(Rigidbody), typeof(Renderer));
		Make("polySurface1", model, typeof(Renderer));
		return ball;
	}

	/// <summary>Loads a table from Data/ into a serialized field.</summary>
	static void SetTable(GameController gc, string field, Type type)
	{
		// The file sits in a Data folder beside the program and is named after the table type,
		// e.g. Data/BallShotParam.json; a missing file throws and stops Load.
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", type.Name + ".json"));
		// IncludeFields makes System.Text.Json fill public fields too, not only properties.
		object table = JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
		// GetField with NonPublic finds only fields declared on GameController itself, not private
		// ones of its bases; an unknown name gives null, and SetValue then throws
		// NullReferenceException.
		typeof(GameController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gc, table);
	}

	/// <summary>The path of an object from its root, as GameObject.Find takes it.</summary>
	public static string PathOf(Transform t)
	{
		// The recursion climbs to the root and joins the names on the way back: NO under line02
		// under BestScore under UI under Game gives "Game/UI/BestScore/line02/NO", and a root
		// gives just its name.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
