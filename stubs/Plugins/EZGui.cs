// Stand-in for the EZ GUI menu kit: panels shown one at a time by a panel manager with a history,
// and controls that act on the PRESS event while enabled. Written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS }
	public INPUT_EVENT evt;
}

/// <summary>A font; text is not drawn here, so it keeps nothing of its asset.</summary>
public class SpriteFont
{
	public SpriteFont(TextAsset asset) { }
}

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text { get { return text; } set { text = value; } }
	public void SetColor(Color c) { color = c; }
	public void SetFont(SpriteFont newFont, Material material) { }
}

public class UIPanelBase : MonoBehaviour { }

public class UIPanel : UIPanelBase { }

public class UIPanelManager : MonoBehaviour
{
	public static UIPanelManager instance;
	public UIPanelBase current;
	public List<UIPanelBase> history = new List<UIPanelBase>();

	protected void Awake() { instance = this; }

	protected void Start()
	{
		foreach (var panel in GetComponentsInChildren<UIPanelBase>())
			if (!current)
				current = panel;
			else if (panel.transform.parent == transform)
				panel.gameObject.SetActiveRecursively(false);
	}

	public void BringIn(string panelName)
	{
		var found = panels.FirstOrDefault(p => p.name == panelName);
		if (found)
			BringIn(found);
	}

	public void BringIn(UIPanelBase panel)
	{
		if (current)
		{
			history.Add(current);
			current.gameObject.SetActiveRecursively(false);
		}
		show(panel);
	}

	public void MoveBack()
	{
		if (history.Count == 0)
			return;
		var previous = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		if (current)
			current.gameObject.SetActiveRecursively(false);
		show(previous);
	}

	void show(UIPanelBase panel)
	{
		current = panel;
		panel.gameObject.SetActiveRecursively(true);
	}

	IEnumerable<UIPanelBase> panels
	{
		get { return transform.Cast<Transform>().Select(t => t.GetComponent<UIPanelBase>()).Where(p => p); }
	}
}

public class AutoSpriteControlBase : MonoBehaviour
{
	public bool controlIsEnabled = true;
	/// <summary>The script whose method a press calls.</summary>
	public MonoBehaviour target;
	public string methodToInvoke;

	public SpriteText spriteText { get { return GetComponent<SpriteText>(); } }
	/// <summary>The control's sprite is not drawn here; its SpriteText keeps the colour that show prints.</summary>
	public void SetColor(Color c) { }

	public virtual void OnInput(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && enabled && controlIsEnabled)
			Pressed();
	}

	protected virtual void Pressed()
	{
		if (target && !string.IsNullOrEmpty(methodToInvoke))
			Host.Call(target, methodToInvoke, null);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, DISABLED }
	public CONTROL_STATE state;

	public string Text
	{
		get { return spriteText ? spriteText.Text : null; }
		set { if (spriteText) spriteText.Text = value; }
	}

	public void SetControlState(CONTROL_STATE s) { state = s; }

	public override void OnInput(POINTER_INFO ptr)
	{
		if (state != CONTROL_STATE.DISABLED)
			base.OnInput(ptr);
	}
}

public class UIStateToggleBtn : UIButton
{
	/// <summary>The text that each state shows.</summary>
	public string[] states = { "Off", "On" };
	public int toggleState;

	public void SetToggleState(int s)
	{
		toggleState = s;
		Text = states[s];
	}

	protected override void Pressed()
	{
		SetToggleState((toggleState + 1) % states.Length);
		base.Pressed();
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float Value;
}
