// The main menu scene: the two cameras, the menu music, the turning rider, and a panel manager
// whose panels hold the menu's controls (main, games, info, packs, levels, options and the dialogs),
// with the button prefabs that the pack and level choosers copy.
using System;
using UnityEngine;
using static Scenes;

public static class MenuScene
{
	public static void Build()
	{
		Camera("Main Camera", "MainCamera", false);
		var cam = Camera("UICamera", "UICamera", true);
		Obj("MenuController").AddComponent<MenuController>().music = Clip("MenuMusic");
		// The rider stands in the scene, not in a panel: hiding it would end its animation for good.
		var rider = Obj("Rider", (GameObject)null, 3, 1);
		var clips = rider.AddComponent<Animation>();
		foreach (var clip in new[] { "idle", "look", "wave" })
			clips.AddClip(new AnimationClip { length = 2 }, clip);
		rider.AddComponent<AnimatedRider>();
		rider.AddComponent<Rigidbody>();
		rider.AddComponent<InputRotation>();
		rider.AddComponent<AudioSource>().clip = Clip("EngineIdle");
		rider.AddComponent<EffectsMute>();

		// Localized comes first, so it reads every panel before the manager hides all but "main";
		// the dialog scripts sit here, where they stay active while their panels are hidden.
		var menu = Obj("Menu", cam, 0, 0, 2);
		menu.AddComponent<Localized>();
		menu.AddComponent<UIPanelManager>();
		var callForAction = menu.AddComponent<CallForAction>();
		var choice = menu.AddComponent<ChoiseControl>();
		var move = menu.AddComponent<MovePanels>();
		var yesNo = menu.AddComponent<YesNoPanel>();
		var box = menu.AddComponent<MessageBox>();

		// Panels are made in this order on purpose: Escape goes back only to a panel made earlier,
		// so the panel it shows has had its frame and does not take the same key press again.
		var main = Panel(menu, "main", 0);
		Obj("Title", main, 0, 3.5f).AddComponent<TextMesh>().text = "Main menu";
		Own<PlayButton>(main, "Play", "Play", 0, 2);
		Sender(main, "Options", "Options", "BringIn", "Options", 0, 1);
		Own<OpenFeintLauncher>(main, "Leaderboard", "Leaderboard", 0, 0);
		Own<FullGameButton>(main, "FullVersion", "Full version", 0, -1);
		Sender(main, "MoreGames", "More games", "BringIn", "Games", 0, -2).gameObject.AddComponent<GetMoreGamesButton>();
		Button(main, "Quit", "Quit", main.AddComponent<EscapeQuit>(), "Execute", 0, -3);
		var corner = Obj("Corner", main, 6.5f, 3.5f);
		var poser = corner.AddComponent<ScreenPoser>();
		poser.position = new Vector2(0.9f, 0.9f);
		poser.adsOffset = new Vector2(0, -0.15f);
		poser.tabbletOffset = new Vector2(0.03f, 0.03f);
		poser.tabbletScale = 1.5f;
		Sender(corner, "Info", "Info", "BringIn", "Device");
		Obj("AdSpace", main, 5, 4.5f).AddComponent<DemoContainer>();
		Obj("BillingOnly", main).AddComponent<BillingObject>();
		Obj("AppleStore", main).AddComponent<AppleStoreKit>();

		var games = Panel(menu, "Games", 0);
		Own<GameLinkButton>(games, "GameLink", "Trials Racing", 0, 1).androidID = "com.example.racing";
		Back(games);
		var device = Panel(menu, "Device", 0);
		device.AddComponent<SysInfo>();
		Back(device);

		var packs = Panel(menu, "Packages", 0);
		Back(packs);
		UIButton next, prev;
		var pc = Grid<PackagesController>(packs, out next, out prev);
		pc.nextButton = next;
		pc.prevButton = prev;
		pc.packageButtonSource = Chooser<PackageButton>("PackButton", (b, locked) => b.lockObject = locked);

		var levels = Panel(menu, "Levels", 0);
		Back(levels);
		var lc = Grid<LevelsController>(levels, out next, out prev);
		lc.nextButton = next;
		lc.prevButton = prev;
		lc.levelButtonSource = Chooser<LevelButton>("LevelButton", (b, locked) =>
		{
			b.lockObject = locked;
			b.takenMaterial = new Material { name = "StarTaken" };
			b.untakenMaterial = new Material { name = "StarEmpty" };
			b.stars = new Renderer[3];
			for (int i = 0; i < 3; i++)
				b.stars[i] = Obj("Star" + (i + 1), b.gameObject, 0.3f * i - 0.3f, -0.3f).AddComponent<MeshRenderer>();
		});
		// The cheat spot is a 3D object where the main camera sees it, shown with the levels.
		var logo = Obj("Logo", levels);
		logo.layer = 0;
		logo.transform.position = new Vector3(0, 2, 0);
		Box(logo, new Vector3(4, 1, 0.5f));
		logo.AddComponent<Cheater>();
		logo.AddComponent<Unlocker>();

		var options = Panel(menu, "Options", 0);
		var oc = options.AddComponent<OptionsController>();
		oc.music = Toggle(options, oc, "MusicButton", "MusicTapped", 2, "Music: off", "Music: on");
		oc.effects = Toggle(options, oc, "EffectsButton", "EffectsTaped", 1, "Effects: off", "Effects: on");
		oc.controls = Toggle(options, oc, "ControlsButton", "ControlsTaped", 0, "Controls: tilt", "Controls: buttons");
		Button(options, "Restore", "Restore purchases", oc, "RestoreTransactions", 0, -1);
		Button(options, "Erase", "Erase progress", oc, "EraseProgress", 0, -2);
		Back(options);

		// The dialogs are laid out aside, off the screen, and MovePanels brings them in at start.
		var question = Panel(menu, "Question", 20);
		yesNo.panel = question.GetComponent<UIPanel>();
		yesNo.text = Label(question, "Text", "", 0, 1);
		Button(question, "Yes", "Yes", yesNo, "Yes", -1.5f, -1);
		Button(question, "No", "No", yesNo, "No", 1.5f, -1);
		var message = Panel(menu, "Message", 20);
		box.panel = message.GetComponent<UIPanel>();
		box.text = Label(message, "Text", "", 0, 1);
		box.button = Button(message, "OK", "OK", box, "ButtonPressed", 0, -1);
		var waiting = Panel(menu, "Waiting", 20);
		Label(waiting, "Text", "Please wait...");
		var full = Panel(menu, "CallForAction", 20);
		callForAction.panel = full.GetComponent<UIPanel>();
		Label(full, "Text", "Get the full version with all the levels!", 0, 1);
		Own<FullGameButton>(full, "GetFull", "Get it", 0, -1);
		Back(full);
		var controls = Panel(menu, "ControlChoice", 20);
		choice.panel = controls.GetComponent<UIPanel>();
		Label(controls, "Text", "Choose the controls", 0, 1);
		Button(controls, "Tilt", "Tilt", choice, "Tilt", -1.5f, -1);
		Button(controls, "Buttons", "Buttons", choice, "Buttons", 1.5f, -1);
		move.panels = Array.ConvertAll(new[] { question, message, waiting, full, controls }, p => p.GetComponent<UIPanel>());
		move.translation = new Vector3(-20, 0, 0);
	}

	/// <summary>A panel of the manager, with the XPPanel that keys its controls; the choosers'
	/// XPPanel is on the grid that they rebuild.</summary>
	static GameObject Panel(GameObject menu, string name, float x)
	{
		var panel = Obj(name, menu, x);
		panel.AddComponent<UIPanel>();
		if (name != "Packages" && name != "Levels")
			panel.AddComponent<XPPanel>().selectClip = Clip("Select");
		return panel;
	}

	static void Back(GameObject panel)
	{
		panel.AddComponent<EscapeBack>();
		Sender(panel, "Back", "Back", "MoveBack", null, -6.5f, 4);
	}

	/// <summary>A button whose own script T runs its Execute.</summary>
	static T Own<T>(GameObject parent, string name, string text, float x, float y) where T : MonoBehaviour
	{
		var button = Button(parent, name, text, null, "Execute", x, y);
		var script = button.gameObject.AddComponent<T>();
		button.target = script;
		return script;
	}

	static UIStateToggleBtn Toggle(GameObject parent, MonoBehaviour target, string name, string method, float y, string off, string on)
	{
		var toggle = Button<UIStateToggleBtn>(parent, name, off, target, method, 0, y);
		toggle.states = new[] { off, on };
		return toggle;
	}

	/// <summary>A chooser's object, scaled to the pixel steps its script lays buttons out by,
	/// with the Next and Prev buttons whose messages it hears.</summary>
	static T Grid<T>(GameObject panel, out UIButton next, out UIButton prev) where T : MonoBehaviour
	{
		var grid = Obj("Grid", panel);
		grid.transform.localScale = Vector3.one * 0.04f;
		next = Sender(grid, "Next", "Next", "Next", null, 150, -95);
		prev = Sender(grid, "Prev", "Prev", "Prev", null, -150, -95);
		grid.AddComponent<XPPanel>().selectClip = Clip("Select");
		return grid.AddComponent<T>();
	}

	/// <summary>A button prefab, out of the scene, whose script T hears the press, with a lock child.</summary>
	static UIButton Chooser<T>(string name, Action<T, GameObject> fill) where T : MonoBehaviour
	{
		return Host.Prefab(() =>
		{
			var button = Button(null, name, "", null, "OnPressed");
			button.gameObject.layer = GuiLayer;
			var script = button.gameObject.AddComponent<T>();
			button.target = script;
			fill(script, Obj("Lock", button.gameObject, 0.3f, 0.2f));
			return button.gameObject;
		}).GetComponent<UIButton>();
	}
}
