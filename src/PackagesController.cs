/*
 * Pages the product's packages into a 2 by 2 grid of buttons cloned from a template. Each rebuild
 * clears old PackageButton children, updates prev/next, labels buttons "Pack n" and sends
 * OnButtonChanged; choosing one makes it current and opens the Levels panel.
 */
using UnityEngine;

public class PackagesController : MonoBehaviour {
	const int cols = 2;
	const int rows = 2;
	const int cells = cols * rows;
	public UIButton nextButton;
	public UIButton prevButton;
	public UIButton packageButtonSource;
	
	int page = 0;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
	}
	// Update is called once per frame
	protected void Update () {
		
	}
	protected void OnEnable () {
		Invoke ("updatePackagesButtons", 0.1f);
	}
	protected void OnDisable () {
	}
	
	int pagesCount {
		get {
			// Rounds up: 5 packages over 4 cells gives 2 pages.
			return Mathf.CeilToInt (1.0f * ProductInfo.Instance.packages.Length / cells);
		}
	}
	
	void updatePackagesButtons () {
		foreach (PackageButton oldPackage in GetComponentsInChildren<PackageButton>())
			Destroy(oldPackage.gameObject);
			
		prevButton.controlIsEnabled = page > 0;
		nextButton.controlIsEnabled = page < pagesCount - 1;
		
		int i = 0;
		Vector2 size = new Vector2 (100, 60);
		for (; page * cells + i < ProductInfo.Instance.packages.Length && i < cells; i++) {
			int col = i % cols;
			int row = i / cols;
			UIButton button = (UIButton)Instantiate (packageButtonSource);
			button.transform.parent = transform;
			// Cells are 100 by 60: columns sit at x -50 and 50, rows at y 30 and -30.
			button.transform.localPosition = new Vector3 (size.x * -1 / 2 + col * size.x, size.y * 1 / 2 - row * size.y, 0);
			PackageButton packageButton = button.GetComponent<PackageButton>();
			packageButton.packageIndex = page * cells + i;
			button.Text = "Pack " + (packageButton.packageIndex + 1);
		}
		gameObject.SendMessage ("OnButtonChanged", SendMessageOptions.DontRequireReceiver);
	}
	protected void PackageButtonPressed (PackageButton button) {
		print ("Package button pressed " + button.packageIndex);
		// The Levels grid reads App.CurrentPackage when it rebuilds, so the index is set before
		// that panel is brought in.
		App.CurrentPackageIndex = button.packageIndex;
		UIPanelManager.instance.BringIn("Levels");
	}
	
	protected void Next () {
		if (page < pagesCount-1) {
			page++;
			updatePackagesButtons ();
		}
	}
	protected void Prev () {
		if (page > 0) {
			page--;
			updatePackagesButtons ();
		}
	}
}
