// The example host: does Unity's part for the scenes whose controller is in src/. It builds each
// scene's objects with their inspector fields set (art and sounds are blank placeholders), runs
// frames on the stand-in engine and takes commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Seconds per frame: every frame the host runs advances Engine time and Time.deltaTime by
	/// this, so one second of game time is 50 frames.
	/// </summary>
	public const float FrameTime = 0.02f;
	/// <summary>The start scene's API setting: the stand-in API server on this machine.</summary>
	public static string apiDomain = "127.0.0.1:8642";
	public static string scene;

	public static void Main(string[] args)
	{
		// The first argument names the opening scene. The loop then runs until input ends or until
		// Application.Quit has set Engine.quit.
		Load(args.Length > 0 ? args[0] : "splash");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	public static void Load(string name)
	{
		// Clear also resets nextScene to null, so a load request is used up once. LoadNext keeps
		// loading only while each new scene's first frame asks for another.
		Engine.Clear();
		scene = name;
		Engine.Print("scene " + name);
		switch (name) {
			case "splash": Splash(); break;
			case "start": StartMenu(); break;
			case "cutscene": Cutscene(); break;
			case "highscores": Highscores(); break;
			default: Engine.Print("scene \"" + name + "\" is not part of this code; the scene stays empty"); break;
		}
		// The first frame starts the scene's scripts, as Unity's does before it draws.
		Engine.Frame(FrameTime);
	}

	public static void Command(string line)
	{
		// RemoveEmptyEntries lets words be split by several spaces. A blank line gives no words,
		// so FirstOrDefault is null and the first case returns without running a frame.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (a.FirstOrDefault()) {
				case null: return;
				case "wait": Wait(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
				// Press only records the key. The frame run after the switch lets Input.GetKeyDown
				// see it, and Frame clears it at its end. Names are case-sensitive KeyCode
				// members, as in key Escape.
				case "key": Engine.Press(Enum.Parse<KeyCode>(a[1])); break;
				case "send": Find(a[1], 1).SendMessage(a[2]); break;
				// The optional number picks the nth active object of that name, in creation order.
				// StartMenu makes four BtnBack objects, and those in inactive windows are skipped
				// before counting.
				case "click": Click(Find(a[1], a.Length > 2 ? int.Parse(a[2]) : 1)); break;
				case "scroll": Find(a[1], 1).GetComponent<tk2dUIScrollableArea>().Scroll(float.Parse(a[2], CultureInfo.InvariantCulture)); break;
				// Prints each active root object and its active descendants. Neither show nor wait
				// gets the extra frame below, so show doesn't advance time.
				case "show": foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && g.activeSelf)) Show(g, ""); break;
				default: Engine.Print("unknown command: " + line); return;
			}
		}
		catch (Exception x) {
			// Any of these ends up here: a missing argument (IndexOutOfRangeException), a number
			// or key name that won't parse, or a failure from Find or Click. The message is
			// printed, and no frame or scene load follows.
			Engine.Print("skipped \"" + line + "\": " + x.Message);
			return;
		}
		// What a key, click or message does shows in the frame that it happens in.
		if (a[0] != "wait" && a[0] != "show")
			Wait(FrameTime);
		LoadNext();
	}

	public static void Wait(float seconds)
	{
		// Frames are rounded up, with a little slack for float error. For wait 0.05 the quotient
		// is 2.5, so 3 frames. For 0.04 the quotient may come out a hair above 2 and still gives 2
		// frames. Zero or a negative time runs no frames.
		for (int i = Mathf.CeilToInt(seconds / FrameTime - 0.001f); i > 0 && !Engine.quit; i--) {
			Engine.Frame(FrameTime);
			// A scene change asked for during the wait is loaded at once, so the remaining frames
			// run in the new scene.
			LoadNext();
		}
	}

	static void LoadNext()
	{
		while (Engine.nextScene != null && !Engine.quit)
			Load(Engine.nextScene);
	}

	static GameObject Find(string name, int n)
	{
		// Skip(n - 1) counts only active matches. An n of 0 or less skips nothing and so acts like
		// 1.
		return Engine.objects.Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault()
			?? throw new ArgumentException("no active object " + name + (n > 1 ? " number " + n : ""));
	}

	static void Click(GameObject g)
	{
		// The checks run in this order, so an object with a toggle button gets the toggle's Click
		// even if it also has a tk2dUIItem. An object with none of the three throws, and Command
		// prints the message.
		if (g.GetComponent<tk2dUIToggleButton>() is tk2dUIToggleButton toggle)
			toggle.Click();
		else if (g.GetComponent<tk2dUIItem>() is tk2dUIItem item)
			item.Click();
		else
			(g.GetComponent<Button>() ?? throw new ArgumentException(g.name + " is not clickable")).onClick.Invoke();
	}

	static void Show(GameObject g, string indent)
	{
		string line = indent + g.name;
		foreach (Component c in g.GetComponents<Component>()) {
			// For each component, the first case it matches adds its piece to the line. Components
			// that match no case add nothing.
			line += c switch {
				tk2dTextMesh t => string.Format(CultureInfo.InvariantCulture, " \"{0}\" alpha {1:0.##}", t.text, t.color.a),
				Text t => " \"" + t.text + "\"",
				tk2dBaseSprite s => " sprite " + s.spriteId,
				tk2dUIToggleButton b => b.IsOn ? " on" : " off",
				CanvasRenderer r => string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", r.GetAlpha()),
				SpriteRenderer r => string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", r.color.a),
				_ => ""
			};
		}
		// Line breaks inside texts become |, so each object stays on one output line.
		Engine.Print(line.Replace("\n", "|"));
		// Only children whose own active flag is set are printed. Each level down is indented by
		// two more spaces.
		foreach (Transform child in g.transform)
			if (child.gameObject.activeSelf)
				Show(child.gameObject, indent + "  ");
	}

	static GameObject Go(string name, GameObject parent = null)
	{
		var g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent.transform, false);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Go(name, parent).AddComponent<T>();
	}

	static tk2dTextMesh Label(string name, GameObject parent, string text = "")
	{
		var t = Add<tk2dTextMesh>(name, parent);
		t.text = text;
		return t;
	}

	static void Item(string name, GameObject parent, GameObject target, string method)
	{
		var b = Add<tk2dUIItem>(name, parent);
		b.sendMessageTarget = target;
		b.SendMessageOnClickMethodName = method;
	}

	static tk2dUIToggleControl Toggle(string name, GameObject parent, string text, out tk2dTextMesh label)
	{
		var t = Add<tk2dUIToggleControl>(name, parent);
		label = Label("Label", t.gameObject, text);
		return t;
	}

	/// <summary>
	/// Clips carry only a name, which AudioSource prints when it plays one.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void UIAudio() { Add<tk2dUIAudioManager>("UIAudio").gameObject.AddComponent<AudioSource>(); }

	static void Splash()
	{
		var s = Add<SplashScene>("SplashScene");
		s.logo = Add<SpriteRenderer>("Logo");
		s.text = Label("Text", null, "a ball-matching puzzle");
		s.text2 = Label("Text2", null, "loading");
		s.updateDialog = Go("UpdateDialog");
		Item("BtnGetLatest", s.updateDialog, s.gameObject, "getLatest");
	}

	static void StartMenu()
	{
		var c = Add<StartSceneController>("StartScene");
		GameObject s = c.gameObject;
		// The domain is set before Load's first frame wakes the scene's scripts.
		s.AddComponent<WApi>().apiDomain = apiDomain;
		c.click = Clip("click");
		c.wMain = Go("wMain");
		c.wPuzzles = Go("wPuzzles");
		c.wArcade = Go("wArcade");
		c.wSettings = Go("wSettings");
		c.wAbout = Go("wAbout");
		// Eight main-menu buttons, each BtnX sending cmdX to the StartScene object; for example,
		// BtnArcade sends cmdArcade.
		foreach (string m in new[] { "ShowPuzzles", "Arcade", "Settings", "About", "Website", "Highscores", "Feedback", "Cutscene" })
			Item("Btn" + m, c.wMain, s, "cmd" + m);
		// Four objects share the name BtnBack, one per window. The click command tells them apart
		// by activity and number.
		Item("BtnBack", c.wPuzzles, s, "cmdPuzzleBack");
		Item("BtnBack", c.wArcade, s, "cmdArcadeBack");
		Item("BtnBack", c.wSettings, s, "cmdSettingsBack");
		Item("BtnBack", c.wAbout, s, "cmdAboutBack");

		var p = c.wPuzzles.AddComponent<StartWindowPuzzles>();
		p.stockPuzzleCountText = Label("PuzzleCount", c.wPuzzles);
		p.stockPuzzlesSA = Add<tk2dUIScrollableArea>("PuzzleList", c.wPuzzles);
		p.stockPuzzlesSA.VisibleAreaLength = 3;
		p.stockPuzzlesSA.contentContainer = Go("Content", p.stockPuzzlesSA.gameObject);
		p.stockPuzzlesSA.SendMessageTarget = c.wPuzzles;
		p.stockPuzzlesSA.SendMessageOnScrollMethodName = "OnScroll";
		p.stockPuzzleListItem = Add<tk2dUILayout>("PuzzleItem", c.wPuzzles);
		p.stockPuzzleListItem.minBounds = new Vector3(0, -0.6f, 0);
		foreach (string n in new[] { "Name", "Count", "Score", "Time" })
			Label(n, p.stockPuzzleListItem.gameObject);
		Add<tk2dUIItem>("BtnPuzzlePlay", p.stockPuzzleListItem.gameObject);
		Add<tk2dSprite>("Portrait", p.stockPuzzleListItem.gameObject);

		var a = c.wArcade.AddComponent<StartWindowArcade>();
		a.txtArcadeCount = Label("ArcadeCount", c.wArcade);
		a.txtArcadeDiff = Label("ArcadeDiff", c.wArcade);
		a.txtArcadeLen = Label("ArcadeLen", c.wArcade);
		// These buttons send their messages to wArcade, where StartWindowArcade sits, not to the
		// controller.
		foreach (string m in new[] { "BallsBack", "BallsForward", "DifficultyBack", "DifficultyForward", "LengthBack", "LengthForward", "Play" })
			Item("Btn" + m, c.wArcade, c.wArcade, "cmdArcade" + m);

		var w = c.wSettings.AddComponent<StartWindowSettings>();
		w.chkmusic = Toggle("ChkMusic", c.wSettings, "music: on", out w.chkmusictxt);
		w.chksfx = Toggle("ChkSfx", c.wSettings, "sfx: on", out w.chksfxtxt);
		w.chkaim = Toggle("ChkAim", c.wSettings, "aim guide: on", out w.chkaimtxt);

		Label("AboutText", c.wAbout, "a ball-matching puzzle game");
		UIAudio();
		Add<MusicPlayer>("Music").gameObject.AddComponent<AudioSource>().clip = Clip("menu music");
		Add<LogoJazz>("Logo").gameObject.AddComponent<tk2dSprite>();
	}

	static void Cutscene()
	{
		var c = Add<CutsceneSceneController>("CutsceneScene");
		c.continueButton = Add<Button>("BtnContinue");
		c.chatMessages = Go("ChatMessages");
		// The bubbles are prefabs. Bubble takes them out of the scene, so they are only cloned:
		// never woken, updated or printed by show.
		c.prefabTxtGray = Bubble("BubbleGray");
		c.prefabTxtBlue = Bubble("BubbleBlue");
		c.msgRecvClip = Clip("message received");
		c.msgSentClip = Clip("message sent");
		UIAudio();
	}

	static GameObject Bubble(string name)
	{
		GameObject g = Go(name);
		// Every GameObject's transform here is a RectTransform, so this lookup finds it. Clones
		// copy the 200 by 40 rect.
		g.GetComponent<RectTransform>().rect = new Rect(0, 0, 200, 40);
		g.AddComponent<CanvasRenderer>();
		g.AddComponent<FadeInSpeechBubble>();
		Add<Text>("Text", g).gameObject.AddComponent<CanvasRenderer>();
		Engine.Prefab(g);
		return g;
	}

	static void Highscores()
	{
		var h = Add<HighscoresController>("Highscores");
		h.statLeftText = Add<Text>("StatLeft");
		h.statRightText = Add<Text>("StatRight");
	}
}
