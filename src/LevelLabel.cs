/*
 * Writes "Level N" on its SpriteText once, where N is one more than the zero-based current level
 * index, then removes this component.
 */
using UnityEngine;

public class LevelLabel : MonoBehaviour
{
    protected void Start()
    {
        useGUILayout = false;
        SpriteText label = GetComponent<SpriteText>();
        label.SetColor(Color.white);
        GetComponent<SpriteText>().Text = string.Format("{0} {1}", Strings.Get("Level"), App.CurrentLevelIndex + 1);
        Destroy(this);
    }
}
