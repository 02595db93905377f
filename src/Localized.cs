/*
 * Uses each child SpriteText, UIButton and TextMesh's current text as a key into Strings and
 * replaces it with the result, also setting the localized font on SpriteTexts; the component then
 * removes itself.
 */
using UnityEngine;

public class Localized : MonoBehaviour {
	// Use this for initialization
	protected void Start () {
		foreach (SpriteText s in gameObject.GetComponentsInChildren<SpriteText>()) {
			s.SetFont (Strings.GetFont (), Strings.GetFontMaterial ());
			s.Text = Strings.Get (s.Text);
		}
		foreach (UIButton b in gameObject.GetComponentsInChildren<UIButton>()) {
			b.Text = Strings.Get (b.Text);
		}
		foreach (TextMesh m in gameObject.GetComponentsInChildren<TextMesh>()) {
			m.text = Strings.Get (m.text);
		}
		Destroy (this);
	}
}
