/*
 * Keyboard and gamepad focus for the sprite UI, kept only on devices whose model contains one of
 * two listed strings. Focus cycles through enabled child controls sorted top to bottom, then left
 * to right; arrows step forward or back and Return or joystick button 0 presses the focused one.
 * OnButtonChanged restarts focus after a rebuild.
 */
using UnityEngine;
using System.Collections;

public class XPButton : MonoBehaviour {
	public int tabOrder;
}

public class XPPanel : MonoBehaviour {
	public AutoSpriteControlBase current;
	public AudioClip selectClip;

	// Use this for initialization
	protected void Start () {
		if (SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
			focusNext (compareTransformXY);
		else 
			Destroy (this);
	}

	protected void OnEnable () {
		// Runs half a second later and re-applies the stored focus; current is cleared first, so
		// no sound plays and no old highlight is reset.
		Invoke ("selectCurrent", 0.5f);
	}

	protected void OnButtonChanged () {
		current = null;
		focusNext (compareTransformXY);
	}

	void selectCurrent () {
		AutoSpriteControlBase cur = current;
		current = null;
		selectButton (cur);
	}
	
	// Update is called once per frame
	protected void Update () {
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			focusNext (compareTransformXY);
		}
		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			focusNext (compareTransformXY);
		}
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			focusNext (compareTransformXYMinus);
		}
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			focusNext (compareTransformXYMinus);
		}
		if (current) {
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown ("joystick button 0")) {
				print ("activate");
				current.OnInput (new POINTER_INFO {evt = POINTER_INFO.INPUT_EVENT.PRESS});
			}
		}
	}

	int compareTransformXY (Transform a, Transform b) {
		Vector3 aPos = a.position;
		Vector3 bPos = b.position;
		// Negating the y comparison puts higher controls first; equal heights fall back to smaller
		// x first.
		int res = -System.Collections.Comparer.Default.Compare (aPos.y, bPos.y);
		if (res == 0)
			res = System.Collections.Comparer.Default.Compare (aPos.x, bPos.x);
		return res;
	}

	int compareTransformXYMinus (Transform a, Transform b) {
		return -compareTransformXY (a, b);
	}

	protected void focusNext (System.Comparison<Transform> comparison) {
		var references = new System.Collections.Generic.List<Transform>();
		foreach (AutoSpriteControlBase control in GetComponentsInChildren<AutoSpriteControlBase>()) {
			if (control.enabled && control.controlIsEnabled)
				references.Add(control.transform);
		}
		references.Sort(comparison);
		Transform curTransform = null;
		if (current)
			curTransform = current.transform;
		Transform next = getItemAfter(references, curTransform);
		if (next)
			selectButton (next.GetComponent<AutoSpriteControlBase>());
	}

	Transform getItemAfter (System.Collections.Generic.List<Transform> list, Transform item) {
		// Wraps: with no current item, an item missing from the list, or the last item, focus goes
		// to the first entry.
		if (list.Count == 0) return null;
		if (item == null) return list[0];
		int index = list.IndexOf (item);
		if (index == -1) return list[0];
		if (index == list.Count - 1) return list[0];
		return list[index+1];
	}


	void selectButton (AutoSpriteControlBase button) {
		bool playSound = false;
		if (current) {
			playSound = true;
			// The previous control is reset to the fixed colour built here, and the select sound
			// plays only when moving from an existing selection.
			Color c = new Color (211.0f/255, 129.0f/255, 40.0f/255);
			current.SetColor (c);
			if (current.spriteText)
				current.spriteText.SetColor (c);
		}
		current = button;
		if (current) {
			print ("select" + button.gameObject.name);
			current.SetColor (Color.red);
			if (current.spriteText)
				current.spriteText.SetColor (Color.red);
			if (playSound)
				Effects.PlayClipAtPoint (selectClip, Vector3.zero);
		}
	}
}
