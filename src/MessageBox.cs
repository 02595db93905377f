/*
 * Single-button dialog: Show sets text and button title, stores the callback and brings the panel
 * in. A press moves the panel manager back, then runs the callback; disabling clears it.
 */
using UnityEngine;
using System;

public class MessageBox : MonoBehaviour {
	public SpriteText text;
	public UIButton button;
	public UIPanel panel;
	Action action;
	public static MessageBox Find () {
		return (MessageBox)FindObjectOfType (typeof(MessageBox));
	}

	protected void Start () {
		useGUILayout = false;
	}

	public void Show (string text, string buttonTitle, Action handler) {
		this.text.Text = text;
		button.Text = buttonTitle;
		action = handler;
		UIPanelManager.instance.BringIn (panel);
	}
	
	protected void OnDisable () {
		action = null;
	}

	public void ButtonPressed () {
		UIPanelManager.instance.MoveBack ();
		if (action != null)
			action();
	}
}
