// Jobs 3 to 16: the main menu scene as the example builds it, driven by typed commands (with the
// level scene's part of jobs 13 to 15); then the rules under them: level loads, level locks,
// results and progress, the strings file, pack look-ups.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// This resource folder is copied next to the test binaries and is passed with --resources.
	/// </summary>
	static readonly string demo = Path.Combine(System.AppContext.BaseDirectory, "demo");
	const string pack1 = "com.example.trials.pack1";

	/// <summary>Starts in the menu, the first-run control choice already made.</summary>
	void Menu(params string[] options)
	{
		Start("MainMenu", options);
		// The control-choice preference is set after Start and before the first frame. That keeps
		// the first-run control choice, which ControlChoiceComesOnceAndNotInKorean checks, from
		// appearing.
		PlayerPrefs.SetInt("choiseControl", 1);
		Do("frames 1");
	}

	/// <summary>Starts in the Loader, with the objects that live for the whole run, up to the menu.</summary>
	string FromLoader(params string[] options)
	{
		Start("Loader", options);
		PlayerPrefs.SetInt("choiseControl", 1);
		// Eighty frames carry the Loader through to the main menu, and the text printed during
		// them is returned.
		return Do("frames 80");
	}

	static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>Presses a control as `tap` does, without running the frame after.</summary>
	static void Press(GameObject control) { control.GetComponent<UIButton>().OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS }); }

	/// <summary>
	/// First throws when no shown level button has the index, so the level grid must already be on
	/// screen.
	/// </summary>
	static LevelButton Level(int index) { return All<LevelButton>().First(b => b.levelIndex == index); }

	/// <summary>The shown level buttons' locks in order: 1 locked, 0 open.</summary>
	static string Locks() { return string.Concat(All<LevelButton>().OrderBy(b => b.levelIndex).Select(b => b.lockObject.active ? 1 : 0)); }

	/// <summary>
	/// Six frames let the menu switch to the packs, and the pack is pressed directly. Eight more
	/// frames bring in the level grid that is printed. An index with no pack button throws.
	/// </summary>
	string Levels(int pack = 0)
	{
		Do("tap Play", "frames 6");
		Press(All<PackageButton>().First(b => b.packageIndex == pack).gameObject);
		return Do("frames 8", "show Grid");
	}

	/// <summary>Raises a billing answer, as the store would.</summary>
	static void Raise(string answer, string product)
	{
		((System.Action<string>)typeof(IABAndroidManager).GetField(answer, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))(product);
	}

	static Vector3 OnScreen(string name)
	{
		// The first camera tagged UICamera converts the object's world position to pixels. If no
		// such camera exists, First throws.
		return Camera.allCameras.First(c => c.tag == "UICamera").WorldToScreenPoint(Host.Find(name).transform.position);
	}

	/// <summary>
	/// The level tests also read the last AudioSource on the Music object as the tune that is
	/// playing.
	/// </summary>
	static AudioSource Tune() { return Host.Find("Music").GetComponents<AudioSource>().Last(); }

	[Fact]
	public void MenuPlaysMusicOpensPacksAndTurnsTheRider()
	{
		// The packages list is replaced by a single one-level pack, and the shipped packs become
		// the "more" list. With only one pack, Play goes straight to the level grid.
		Menu("--resources", Resources("\"packages\": [", "\"packages\": [{ \"name\": \"solo\", \"androidID\": \"solo\", \"levels\": [{ \"name\": \"Level1-1\" }] }], \"more\": ["));
		Assert.Contains("Levels/Grid/LevelButton(Clone) \"1\"", Do("tap Play", "frames 6", "show"));
		Menu();
		Assert.Contains("Packages/Grid/PackButton(Clone) \"Pack 2\"", Do("tap Play", "frames 6", "show"));
		Assert.Contains("orientation LandscapeRight,", Do("orient LandscapeRight", "frames 1", "show"));
		Assert.Contains("orientation LandscapeLeft,", Do("orient LandscapeLeft", "frames 1", "show"));
		var plays = Regex.Matches(Do("frames 300"), "Rider plays (\\w+)");
		Assert.True(plays.Count >= 2);
		// Across 300 frames the menu rider plays at least two animations, and the first two are
		// different.
		Assert.NotEqual(plays[0].Groups[1].Value, plays[1].Groups[1].Value);
		var rider = Host.Find("Rider").rigidbody;
		Assert.True(rider.angularVelocity.y < 0);
		Do("drag 40 10");
		Assert.True(rider.angularVelocity.y > 0);
		Assert.Equal("MenuMusic", Tune().clip.name);
		// The precision argument rounds both values to one decimal place before they are compared.
		Assert.Equal(0.5f, Tune().volume, 1);
		Assert.True(Tune().isPlaying, "the menu music is never played");
		Assert.Contains("Sound EngineIdle", output.ToString());
		Start("MainMenu");
		var one = Host.Find("Rider").animation;
		one.states = one.states.Take(1).ToArray();
		// The frames run on a task with a 10 s limit, so a rider that loops forever fails the
		// assertion instead of blocking the run.
		var run = System.Threading.Tasks.Task.Run(() => Do("frames 200"));
		Assert.True(run.Wait(10000), "a rider with one clip hangs");
		// A rider with a single clip repeats idle three times in 200 frames.
		Assert.Equal(3, Regex.Matches(run.Result, "Rider plays idle").Count);
	}

	[Fact]
	public void PackChoicePagesLocksAndOpensLevels()
	{
		// Three prepurchased packs with no levels, named p3 to p5, are put in front of the shipped
		// packs, which makes five packs in all.
		string extra = string.Concat(Enumerable.Range(3, 3).Select(i => "{ \"name\": \"p" + i + "\", \"androidID\": \"p" + i + "\", \"isPrepurchased\": true, \"levels\": [] }, "));
		Menu("--resources", Resources("\"packages\": [", "\"packages\": [" + extra));
		var shown = Do("tap Play", "frames 6", "show Grid");
		Assert.Contains("Grid/PackButton(Clone) \"Pack 4\"", shown);
		Assert.DoesNotContain("Pack 5", shown);
		Assert.Contains("Grid/Prev \"Prev\" disabled", shown);
		// The first page holds four packs. The three inserted packs are open and the fourth, the
		// first shipped pack, is locked.
		Assert.Equal("0001", string.Concat(All<PackageButton>().OrderBy(b => b.packageIndex).Select(b => b.lockObject.active ? 1 : 0)));
		shown = Do("tap Next", "frames 6", "show Grid");
		Assert.Contains("Grid/PackButton(Clone) \"Pack 5\"\n  Packages/Grid/PackButton(Clone)/Lock", shown);
		Assert.Contains("Grid/Next \"Next\" disabled", shown);
		Assert.Contains("\"Pack 1\"", Do("tap Prev", "frames 6", "show Grid"));
		Assert.Contains("Menu/Levels/Back", Do("tap PackButton(Clone)", "show"));
		Assert.Equal(0, App.CurrentPackageIndex);
	}

	[Fact]
	public void LevelChoiceShowsProgressAndLoadsTheLevel()
	{
		Menu();
		// Pass takes the time, points, bonus count and taken bonuses, as
		// ResultsKeepTheBestTimeAndProgressOnlyGrows shows. Two of three bonuses here appear below
		// as two taken stars and one empty star.
		ProductInfo.Instance.packages[0].levels[0].Pass(30, 100, 3, 2);
		var shown = Levels();
		Assert.Contains("Grid/LevelButton(Clone) \"1\"\n  Levels/Grid/LevelButton(Clone)/Star1 StarTaken\n  Levels/Grid/LevelButton(Clone)/Star2 StarTaken\n  Levels/Grid/LevelButton(Clone)/Star3 StarEmpty\n", shown);
		Assert.Contains("Grid/LevelButton(Clone) \"2\" red\n  Levels/Grid/LevelButton(Clone)/Star1 hidden", shown);
		Assert.Contains("Grid/LevelButton(Clone) \"3\" gray disabled\n  Levels/Grid/LevelButton(Clone)/Lock", shown);
		// The second page begins at level 13, which is locked.
		Assert.Contains("\"13\" gray disabled", Do("tap Next", "frames 6", "show Grid"));
		Do("tap Prev", "frames 6");
		Assert.Contains("Load level 0", Do("tap LevelButton(Clone)"));
		Assert.Equal("Level1-1", Application.loadedLevelName);

		Menu("--resources", demo);
		// With the demo resources, level 3 is gray but not disabled.
		Assert.Contains("\"3\" gray\n", Levels());
	}

	[Fact]
	public void BuyingAPackAsksBillingAndKeepsItsAnswer()
	{
		FromLoader();
		Assert.True(Host.Find("BillingOnly"));
		Assert.False(Host.Find("AppleStore"));
		var pack = ProductInfo.Instance.packages[0];
		// With PassedLevel at 2, level 3 is the next one, and pressing it leads to the purchase
		// question.
		pack.PassedLevel = 2;
		Levels();
		Press(Level(3).gameObject);
		Assert.Contains("Do you want to buy the full version?", Do("show Question"));
		Assert.Contains("Billing: purchase " + pack1, Do("tap Yes"));
		Assert.Contains("Waiting/Text \"Please wait...\"", Do("frames 48", "show"));
		// With no billing answer raised, the wait text shows for 48 frames and the failure appears
		// on the next frame.
		Assert.Contains("Message/Text \"Your purchase has been failed.\"", Do("frames 1", "show Message"));
		Assert.Contains("Levels/Grid", Do("tap OK", "show"));
		// Raising success marks the pack as purchased, and the level grid opens level 3 after six
		// frames.
		Raise("purchaseSucceededEvent", pack1);
		Assert.True(pack.Purchased);
		Assert.Contains("Thank you for your purchase!", Do("show Message"));
		Do("tap OK", "frames 6");
		Assert.False(Level(3).lockObject.active);
		// For each answer, a fresh success is followed by a cancel or a refund, which clears the
		// purchase. The message ends with the word after the colon.
		foreach (var answer in new[] { "Cancelled:canceled", "Refunded:refunded" })
		{
			Raise("purchaseSucceededEvent", pack1);
			Raise("purchase" + answer.Split(':')[0] + "Event", pack1);
			Assert.False(pack.Purchased);
			Assert.Contains("Your purchase has been " + answer.Split(':')[1], Do("show Message"));
		}

		FromLoader("--resources", Resources("\"isBilling\": true", "\"isBilling\": false"));
		Assert.False(Host.Find("Billing"));
		Assert.False(Host.Find("BillingOnly"));
	}

	[Fact]
	public void OptionsTogglesPersistAndEraseAsks()
	{
		Menu();
		var pack = ProductInfo.Instance.packages[0];
		pack.levels[0].Pass(30, 100, 0, 0);
		pack.PassedLevel = 5;
		var shown = Do("frames 60", "tap Options", "frames 12", "show Options");
		Assert.Contains("MusicButton \"Music: on\"", shown);
		Assert.Contains("EffectsButton \"Effects: on\"", shown);
		Assert.Contains("ControlsButton \"Controls: tilt\"", shown);
		Do("tap MusicButton", "tap EffectsButton", "tap ControlsButton", "frames 60");
		// Each of the three taps flips its setting: music off, effects off and buttons on.
		Assert.False(UserPrefs.MusicEnabled || UserPrefs.Effects || !UserPrefs.Buttons);
		Assert.True(Tune().volume <= 0);
		Assert.Equal(0f, Host.Find("Rider").audio.volume);

		// Reloading the menu keeps all three settings, as the labels below show.
		App.LoadMainMenu();
		shown = Do("frames 60", "tap Options", "frames 12", "show Options");
		Assert.Contains("MusicButton \"Music: off\"", shown);
		Assert.Contains("EffectsButton \"Effects: off\"", shown);
		Assert.Contains("ControlsButton \"Controls: buttons\"", shown);
		Assert.True(Tune().volume <= 0);
		Do("tap MusicButton", "frames 60");
		Assert.Equal(0.5f, Tune().volume, 1);
		Assert.Contains("Billing: restore transactions", Do("tap Restore"));
		Assert.Contains("Do you want to delete all saved data?", Do("tap Erase", "show Question"));
		Do("tap No");
		// Answering No to Erase keeps the progress, while Yes below sets PassedLevel to 0 and
		// clears the passed level.
		Assert.Equal(5, pack.PassedLevel);
		Do("tap Erase", "tap Yes");
		Assert.Equal(0, pack.PassedLevel);
		Assert.False(pack.levels[0].Passed);
	}

	[Fact]
	public void ControlChoiceComesOnceAndNotInKorean()
	{
		Start("MainMenu");
		UserPrefs.Buttons = true;
		Assert.Contains("ControlChoice/Tilt \"Tilt\"", Do("frames 10", "show"));
		Assert.Contains("Menu/main/Play", Do("tap Tilt", "show"));
		// Choosing Tilt turns Buttons off even though it had just been set on.
		Assert.False(UserPrefs.Buttons);
		App.LoadMainMenu();
		// Once a choice has been made, the control choice does not come back when the menu
		// reloads.
		Assert.DoesNotContain("ControlChoice", Do("frames 10", "show"));

		Start("MainMenu");
		Do("frames 10", "tap Buttons");
		Assert.True(UserPrefs.Buttons);
		Start("MainMenu", "--language", "Korean");
		// In Korean the control choice does not appear at all.
		Assert.DoesNotContain("ControlChoice", Do("frames 10", "show"));
	}

	[Fact]
	public void CallForActionAfterFakeOrLastLevelAndLinks()
	{
		Menu("--resources", demo);
		Assert.False(Host.Find("MoreGames"));
		Assert.Contains("Open URL market://details?id=com.example.trials.full", Do("tap FullVersion"));
		App.CurrentPackageIndex = 1;
		// With the demo resources, level 4 of the second pack and level 13 of the first both end
		// in the call for action. Level 3 of the first pack asks to buy the pack instead.
		App.LoadLevel(4);
		Assert.Contains("CallForAction/Text", Do("frames 10", "show"));
		Assert.Contains("Open URL market://details?id=com.example.trials.full", Do("tap GetFull"));
		App.CurrentPackageIndex = 0;
		App.LoadLevel(13);
		Assert.Contains("CallForAction/Text", Do("frames 10", "show"));
		App.LoadLevel(3);
		Assert.Contains("Do you want to buy this levels pack?", Do("frames 10", "show"));
		Assert.Contains("Billing: purchase " + pack1, Do("tap Yes"));

		Menu();
		Assert.False(Host.Find("FullVersion"));
		App.LoadLevel(13);
		Assert.DoesNotContain("CallForAction/", Do("frames 10", "show"));
		Assert.Contains("Open URL market://details?id=com.example.racing", Do("tap MoreGames", "tap GameLink"));
	}

	[Fact]
	public void EscapeAsksToQuitOnMainAndGoesBackElsewhere()
	{
		Menu();
		Assert.Contains("Question/Text \"Do you want to quit the game?\"", Do("key Escape", "show"));
		Assert.Contains("Menu/main/Play", Do("tap No", "show"));
		Assert.Contains("Menu/main/Play", Do("tap Options", "key Escape", "show"));
		Levels();
		Assert.Contains("Menu/Packages/Back", Do("key Escape", "show"));
		Assert.Contains("Menu/main/Play", Do("key Escape", "show"));
		Assert.Contains("Application quits", Do("tap Quit", "tap Yes"));
		Assert.False(Host.Running);
	}

	[Fact]
	public void LeaderboardStartsShowsItsButtonAndReportsTheTotal()
	{
		Assert.Contains("player logged in", FromLoader());
		Assert.Contains("main/Leaderboard \"Leaderboard\"\n", Do("frames 100", "show"));
		ProductInfo.Instance.packages[1].levels[2].Pass(30, 40, 0, 0);
		// The score of 140 equals the 40 points from the earlier Pass plus the 100 given as the
		// first argument here.
		App.SharedApp.FinishCurrentLevel(100, 20, 2, 1);
		Assert.Contains("OpenFeint: score 140 to trials-total", output.ToString());
		Assert.Contains("OpenFeint dashboard: trials-total best 140", Do("tap Leaderboard"));

		// With isOpenFeint false, nothing OpenFeint is printed from start to menu, and the
		// leaderboard button is disabled.
		Assert.DoesNotContain("OpenFeint", FromLoader("--resources", Resources("\"isOpenFeint\": true", "\"isOpenFeint\": false")));
		Assert.Contains("main/Leaderboard \"Leaderboard\" disabled", Do("show"));
	}

	[Fact]
	public void AdsBannerUntilTheFirstPackIsBought()
	{
		Assert.Contains("Ads: banner Banner at 479, 1", FromLoader());
		Assert.True(Host.Find("AdSpace"));
		// With the ad space, the Corner sits at y 360, which is 72 pixels lower than the 432 it
		// has without ads.
		Assert.Equal(360, OnScreen("Corner").y, 1);
		Assert.Contains("Ads: banner refreshed", Do("frames 6000"));
		Raise("purchaseSucceededEvent", pack1);
		// After the first pack is bought, the banner is removed within 260 frames.
		Assert.Contains("Ads: banner removed", Do("frames 260"));

		Menu("--resources", Resources("\"isAd\": true", "\"isAd\": false"));
		Assert.False(Host.Find("AdSpace"));
		Assert.Equal(432, OnScreen("Corner").y, 1);
	}

	[Fact]
	public void TextsComeFromTheLanguageFile()
	{
		Menu("--language", "German");
		var shown = Do("show main");
		Assert.Contains("main/Title \"Hauptmenü\"", shown);
		Assert.Contains("main/Play \"Spielen\"", shown);
		// Leaderboard stays in English in German, since a key missing from the strings file
		// returns itself, as StringsFileTakesKeyEqualsValueLines shows.
		Assert.Contains("main/Leaderboard \"Leaderboard\"", shown);
		shown = Do("key Escape", "show Question");
		Assert.Contains("Question/Text \"Willst du das Spiel beenden?\"", shown);
		Assert.Contains("Question/Yes \"Ja\"", shown);
		Start("Level1-1", "--language", "German");
		Assert.Contains("LevelLabel \"Stufe 1\"", Do("frames 2", "show LevelLabel"));
		Start("Level1-1", "--language", "Korean");
		// In Korean the level controller shows no notes.
		Assert.DoesNotContain("Note", Do("frames 2", "show Controller"));
	}

	[Fact]
	public void XperiaKeysMoveTheFocusAndPress()
	{
		Menu("--device", "R800");
		// On the R800 the focus is marked red and starts on Info. DownArrow moves it to Play,
		// UpArrow moves it back, and Return or joystick button 0 presses the focused control.
		Assert.Contains("Corner/Info \"Info\" red", Do("show main"));
		Assert.Contains("main/Play \"Play\" red", Do("key DownArrow", "show main"));
		Assert.Contains("Sound Select", output.ToString());
		Assert.Contains("Corner/Info \"Info\" red", Do("key UpArrow", "show main"));
		Assert.Contains("Grid/PackButton(Clone) \"Pack 1\" red", Do("key DownArrow", "key Return", "frames 6", "show"));
		Assert.Contains("Levels/Grid", Do("key joystick button 0", "show"));

		Menu();
		// Without the device option, no control is marked red.
		Assert.DoesNotContain("red", Do("key DownArrow", "show main"));
		Start("Level1-1", "--device", "R800");
		// Opening the slide hides the throttle within 110 frames, and closing it shows the
		// throttle again.
		Assert.DoesNotContain("Throttle", Do("frames 2", "slide open", "frames 110", "show Controller"));
		Assert.Contains("Throttle", Do("slide closed", "frames 110", "show Controller"));
		Assert.Contains("PauseMenu/Restart \"Restart\" red", Do("key Escape", "key DownArrow", "show PauseMenu"));
		Assert.Contains("Load level 0", Do("key Return"));
	}

	[Fact]
	public void FiveTapsOnTheLogoUnlockThePack()
	{
		Menu();
		var pack = ProductInfo.Instance.packages[0];
		Levels();
		for (int i = 0; i < 4; i++)
			Do("touch Logo", "frames 12");
		// Four taps 12 frames apart do not unlock the pack. The fifth tap sets PassedLevel to 12
		// and removes the logo.
		Assert.Equal(0, pack.PassedLevel);
		Do("touch Logo", "frames 1");
		Assert.Equal(12, pack.PassedLevel);
		Assert.False(Host.Find("Logo"));
		Assert.Contains("\"3\"\n", Do("tap Back", "tap PackButton(Clone)", "frames 6", "show Grid"));
		Start("Level1-1");
		Do("frames 2");
		for (int i = 0; i < 5; i++)
			Do("touch Girl(Clone)", "frames 12");
		// Five taps on the girl in a level make her dance.
		Assert.Contains("Girl(Clone) plays dance", output.ToString());
	}

	[Fact]
	public void ScreenHelpersPlacePanelsAndShowTheDevice()
	{
		Menu("--screen", "1024x768");
		// At 1024x768 the yes/no panel is centred at x 0.
		Assert.Equal(0, All<YesNoPanel>()[0].panel.transform.position.x, 3);
		var corner = OnScreen("Corner");
		var scale = Host.Find("Corner").transform.localScale;
		Assert.Contains("label: Device model:PC", Do("tap Info", "show"));
		// The Corner sits at 93% of the screen width and 78% of its height, with a scale of 1.5.
		Assert.Equal(1024 * 0.93f, corner.x, 1);
		Assert.Equal(768 * 0.78f, corner.y, 1);
		Assert.Equal(1.5f, scale.x, 3);
	}

	[Fact]
	public void ANegativeLevelIndexReturnsToTheMenuWithNoCallForAction()
	{
		Menu();
		App.CurrentPackageIndex = 0;
		App.LoadLevel(-1);
		Assert.Contains("Scene MainMenu", Do("frames 1", "show"));
		// A negative index returns to the menu and sets neither the call-for-action nor the
		// purchase flag.
		Assert.False(App.showCallForAction || App.showPurchase);
	}

	[Fact]
	public void LevelButtonsLockFakeUnreachedAndUnboughtLevels()
	{
		Menu();
		ProductInfo.Instance.packages[0].PassedLevel = 5;
		Levels();
		// Each digit is one shown level button in index order. With the shipped resources and
		// PassedLevel 5, only the first three are open.
		Assert.Equal("000111111111", Locks());
		Menu("--resources", Resources("\"isPrepurchased\": false", "\"isPrepurchased\": true"));
		ProductInfo.Instance.packages[0].PassedLevel = 5;
		ProductInfo.Instance.packages[1].PassedLevel = 3;
		Levels();
		// With every pack prepurchased, PassedLevel 5 opens seven buttons in the first pack, and
		// PassedLevel 3 opens four of the five in the second.
		Assert.Equal("000000011111", Locks());
		Do("tap Back", "tap Back");
		Levels(1);
		Assert.Equal("00001", Locks());
	}

	[Fact]
	public void ResultsKeepTheBestTimeAndProgressOnlyGrows()
	{
		Start("MainMenu");
		var pack = ProductInfo.Instance.packages[0];
		var level = pack.levels[1];
		level.Pass(50, 10, 3, 1);
		level.Pass(40, 20, 3, 3);
		level.Pass(45, 5, 3, 1);
		// Of the three passes, the one with the lowest time, 40, is kept whole with its own points
		// and bonuses. The later pass at 45 s does not replace it.
		Assert.Equal("True 40 20 3 3", string.Join(" ", level.Passed, level.Time, level.Points, level.BonusCount, level.TakedBonusCount));
		App.LoadLevel(1);
		App.SharedApp.FinishCurrentLevel(10, 30, 0, 0);
		Assert.Equal(1, pack.PassedLevel);
		pack.PassedLevel = 5;
		App.SharedApp.FinishCurrentLevel(10, 30, 0, 0);
		// Finishing level 1 sets the progress to 1, but the same finish after it has been raised
		// to 5 leaves it at 5.
		Assert.Equal(5, pack.PassedLevel);
	}

	[Fact]
	public void StringsFileTakesKeyEqualsValueLines()
	{
		// Find and replace are the same string, so the resources are copied unchanged apart from
		// the assertion that "mainScene" is present.
		string folder = Resources("\"mainScene\"", "\"mainScene\"");
		File.WriteAllText(Path.Combine(folder, "strings.German.txt"), "Hello = Hi\nkey=value=dropped\nLonely \n");
		Start("MainMenu", "--resources", folder, "--language", "German");
		// The lookup trims the key and ignores case, while the value keeps the space after '=': "
		// HELLO " finds " Hi".
		Assert.Equal(" Hi", Strings.Get("  HELLO "));
		// Text after a second '=' is dropped, and a line without '=' maps to itself with its
		// trailing space.
		Assert.Equal("value", Strings.Get("Key"));
		Assert.Equal("Lonely ", Strings.Get("lonely"));
		// A key that is not in the file returns itself.
		Assert.Equal("Missing", Strings.Get("Missing"));
	}

	[Fact]
	public void ProductInfoFindsPacksByStoreIds()
	{
		Start("MainMenu");
		var info = ProductInfo.Instance;
		// Store ids are matched after trimming and ignoring case.
		Assert.Same(info.packages[1], info.GetPackageByAndroidID(" COM.Example.Trials.PACK2 "));
		Assert.Same(info.packages[0], info.GetPackageByIosID("Trials.Pack1"));
		// The error message shows the id trimmed and lower-cased: "Nope" appears as "nope".
		Assert.Equal("Package with ID = nope not found", Assert.Throws<UnityException>(() => info.GetPackageByAndroidID("Nope")).Message);
		Assert.Equal("Package with ID = nope not found", Assert.Throws<UnityException>(() => info.GetPackageByIosID("nope ")).Message);
	}
}
