/*
 * Yes/no dialog: Quest sets the question, stores the callback and brings the panel in. Yes or No
 * moves the panel manager back, then passes true or false to the callback; disabling clears it.
 */
using UnityEngine;
using System;

public class YesNoPanel : MonoBehaviour {
	public SpriteText text;
	public UIPanel panel;
	Action<bool> action;
	public static YesNoPanel Find () {
		return (YesNoPanel)FindObjectOfType (typeof(YesNoPanel));
	}
	protected void Start () {
		useGUILayout = false;
	}
	
	public void Quest (string text, Action<bool> action) {
		this.text.Text = text;
		this.action = action;
		UIPanelManager.instance.BringIn (panel);
	}
	
	protected void OnDisable () {
		action = null;
	}
	
	public void Yes () {
		UIPanelManager.instance.MoveBack ();
		if (action != null)
			action(true);
	}
	public void No () {
		UIPanelManager.instance.MoveBack ();
		if (action != null)
			action(false);
	}
}
