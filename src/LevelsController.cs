/*
 * Pages the current package's levels into a 4 by 3 grid of buttons cloned from a template. Each
 * rebuild clears old LevelButton children, updates prev/next, colours buttons by progress and
 * sends OnButtonChanged; a press loads the level or offers a purchase.
 */
using UnityEngine;

public class LevelsController : MonoBehaviour {
	const int cols = 4;
	const int rows = 3;
	const int cells = cols * rows;
	public UIButton nextButton;
	public UIButton prevButton;
	public UIButton levelButtonSource;

	int page = 0;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
	}
	// Update is called once per frame
	protected void Update () {
	
	}
	protected void OnEnable () {
		Invoke ("updateLevelButtons", 0.1f);
	}
	protected void OnDisable () {
	}

	int pagesCount {
		get {
			// Rounds up: 13 levels over 12 cells gives 2 pages.
			return Mathf.CeilToInt (1.0f * App.CurrentPackage.levels.Length / cells);
		}
	}

	void updateLevelButtons () {
		foreach (LevelButton oldLevel in GetComponentsInChildren<LevelButton>())
            Destroy(oldLevel.gameObject);
		
		prevButton.controlIsEnabled = page > 0;
		nextButton.controlIsEnabled = page < pagesCount - 1;
		
        int i = 0;
		Vector2 size = new Vector2 (60, 40);
		// Stops at the last level or after 12 cells; on page 1 of 13 levels only index 12 is
		// built.
		for (; page * cells + i < App.CurrentPackage.levels.Length && i < cells; i++) {
			int col = i % cols;
			int row = i / cols;
            UIButton button = (UIButton)Instantiate(levelButtonSource);
            button.transform.parent = transform;
			// Cells are 60 by 40: columns sit at x -90, -30, 30, 90 and rows at y 40, 0, -40.
			button.transform.localPosition = new Vector3 (size.x * -3 / 2 + col * size.x, size.y * 2 / 2 - row * size.y, 0);
			LevelButton levelButton = button.GetComponent<LevelButton>();
			levelButton.levelIndex = page * cells + i;
			button.Text = (levelButton.levelIndex + 1).ToString();
			// The next level to play is red; later ones are grey and, unless the product is a demo
			// build, stop responding.
			if (App.CurrentPackage.PassedLevel + 1 == levelButton.levelIndex) 
				button.spriteText.SetColor(Color.red);
			else if (App.CurrentPackage.PassedLevel < levelButton.levelIndex) {
				button.spriteText.SetColor(Color.gray);
				if (!ProductInfo.Instance.isDemo) {
					button.methodToInvoke = null;
					button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
			}
		}
		gameObject.SendMessage ("OnButtonChanged", SendMessageOptions.DontRequireReceiver);
	}

	protected void LevelButtonPressed (LevelButton button) {
		print ("Level button pressed " + button.levelIndex);
		// Levels past the demo count in an unpurchased package ask to buy; a yes shows the Waiting
		// panel and starts the Android purchase for the package's id.
		if (!App.CurrentPackage.Purchased && 
			(button.levelIndex >= App.CurrentPackage.demoLevelCount)) {
			YesNoPanel.Find().Quest (
				"Do you want to buy the full version?",
				delegate (bool res) {
					if (res) {
						UIPanelManager.instance.BringIn("Waiting");
						IABAndroid.purchaseProduct(App.CurrentPackage.androidID);
                    }
                }
			);

		} else {
			App.LoadLevel (button.levelIndex);
		}
	}

	protected void Next () {
		if (page < pagesCount-1) {
			page++;
			updateLevelButtons ();
		}
	}
	protected void Prev () {
		if (page > 0) {
			page--;
			updateLevelButtons ();
		}
	}
}
