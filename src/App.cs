/*
 * Keeps one persistent app object that sets screen and sleep options, tracks the current package
 * and level by index, and routes level loads. LoadLevel checks the index against the current
 * package. A fake level, or an unpurchased level past the demo count, sends the player back to the
 * main menu with a flag set for that screen to act on. FinishCurrentLevel records the result, sums
 * points over all packages and reports the total to the leaderboard. An index of -1 means that no
 * package or level is selected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class App : MonoBehaviour {
    const string openFeintAppName     = "Trial Xtreme 2";
    const string openFeintKey         = "YOUR_OPENFEINT_KEY";
    const string openFeintSecret      = "YOUR_OPENFEINT_SECRET";
    const string openFeintId          = "YOUR_OPENFEINT_APP_ID";
    const string openFeintLeaderboard = "YOUR_OPENFEINT_LEADERBOARD_ID";

    /// <summary>
    /// The first Awake sets this, and every later App object destroys itself, so only the first
    /// instance survives.
    /// </summary>
    public static App _sharedApp;
    public static bool showCallForAction;
    public static bool showPurchase;

    private static int currentPackage;
    private static int currentLevel;

    public static App SharedApp {
        get {
            // Instantiating the prefab runs its Awake, which fills _sharedApp before the return
            // below.
            if (!_sharedApp) {
                Instantiate(Resources.Load("App", typeof(App)));
            }
            return _sharedApp;
        }
    }

    protected void Awake() {
        if (_sharedApp == null) {
            _sharedApp = this;
            // The object is kept across scene loads, so the static state and the settings from
            // Start persist.
            DontDestroyOnLoad(this);
        } else {
            Destroy(gameObject);
        }
        print("Language=" + Application.systemLanguage);
    }

    protected void Start () {
        print(gameObject.name + " start");
        // Skips Unity's OnGUI layout pass for this component.
        useGUILayout = false;
        Screen.sleepTimeout = 180f;
        StartCoroutine(checkFps());
        
        iPhoneKeyboard.autorotateToPortrait = false;
        iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    public static int CurrentPackageIndex {
        get { return currentPackage; }
        set { currentPackage = value; }
    }

    public static int CurrentLevelIndex {
        get { return currentLevel; }
    }

    public static PackageInfo CurrentPackage {
        get {
            return (currentPackage == -1) ? null : ProductInfo.Instance.packages[currentPackage];
        }
    }

    public static LevelInfo CurrentLevel {
        get {
            return (CurrentPackage == null || currentLevel == -1) ? null : CurrentPackage.levels[currentLevel];
        }
    }

    public static void LoadMainMenu() {
        currentLevel = -1;
        Application.LoadLevel(ProductInfo.Instance.mainScene);
    }

    public static void LoadLevel(int index) {
        GC.Collect();
        print("Load level " + index);
        // Example with 10 levels and demoLevelCount 3 in an unpurchased package: index 2 loads its
        // scene, index 3 sets showPurchase, and index 10 falls to the else branch and sets
        // showCallForAction. Both flags send the player to the main menu.
        if (index >= 0 && CurrentPackage != null && index < CurrentPackage.levels.Length) {
            currentLevel = index;
            if (CurrentLevel.IsFake()) {
                showCallForAction = true;
                LoadMainMenu();
            } else if (!CurrentPackage.Purchased && index >= CurrentPackage.demoLevelCount) {
                showPurchase = true;
                LoadMainMenu();
            } else {
                Application.LoadLevel(CurrentLevel.name);
            }
        } else {
            // Stepping past the last level, as LoadNextLevel does after the final one, counts as
            // finishing the pack. A negative index or no selected package just returns to the
            // menu.
            if (CurrentPackage != null && index >= CurrentPackage.levels.Length) {
                showCallForAction = true;
            }
            LoadMainMenu();
        }
        GC.Collect();
    }

    public static void ReloadLevel() {
        LoadLevel(currentLevel);
    }

    /// <summary>
    /// Does nothing when no level is current.
    /// </summary>
    public static void LoadNextLevel() {
        if (currentLevel != -1) {
            LoadLevel(currentLevel + 1);
        }
    }

    public void FinishCurrentLevel(int points, float time, int bonusCount, int takedBonusCount) {
        if (CurrentPackage != null && CurrentLevel != null) {
            CurrentLevel.Pass(time, points, bonusCount, takedBonusCount);
            // PassedLevel only grows, so replaying an earlier level never lowers progress.
            CurrentPackage.PassedLevel = Mathf.Max(CurrentPackage.PassedLevel, CurrentLevelIndex);
            int allScores = CalculateScores();
            print("All scores = " + allScores);
            if (OpenFeintController.Instance) {
                OpenFeintController.Instance.ReportScore(allScores);
            }
        }
    }

    /// <summary>
    /// Adds the stored points of every level in every package, so the reported score is a running
    /// total rather than this run's score.
    /// </summary>
    public static int CalculateScores() {
        int allScores = 0;
        foreach (PackageInfo pak in ProductInfo.Instance.packages) {
            foreach (LevelInfo lvl in pak.levels) {
                allScores += lvl.Points;
            }
        }
        return allScores;
    }

    public IEnumerator checkFps() {
        // Screens 1024 pixels wide or more get a maximum shader LOD of 100 instead of 500. The
        // coroutine ends straight after setting it.
        int shaderLOD = 500;
        if (Screen.width >= 1024) {
            shaderLOD = 100;
        }
        print(Screen.width);
        Shader.globalMaximumLOD = shaderLOD;
        yield break;
    }

    protected void OnApplicationPause(bool pause) {
        if (!pause) {
            Screen.sleepTimeout = 180f;
        } else {
            Screen.sleepTimeout = 15f;
        }
    }

    protected void OnApplicationFocus(bool focus) {
        if (focus) {
            Screen.sleepTimeout = 180f;
        } else {
            Screen.sleepTimeout = 15f;
        }
    }

    protected void OnApplicationQuit() {
        // Writes PlayerPrefs to disk before the app exits.
        PlayerPrefs.Save();
    }
}
