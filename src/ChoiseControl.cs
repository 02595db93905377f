/*
 * Asks once, on first run, whether the player wants tilt or on-screen buttons, and stores the
 * choice in UserPrefs.Buttons.
 */
using UnityEngine;

/// <summary>
/// Вопрос о типе управления мобильной версии
/// </summary>
public class ChoiseControl : MonoBehaviour
{
    public UIPanelBase panel = null;

    protected void Start()
    {
        // Devices set to Korean never see the prompt.
        if (Application.systemLanguage != SystemLanguage.Korean)
        {
            Invoke("show", 0.1f);
        }
    }

    private void show()
    {
        // An unset key reads as 0, so the panel appears only on the first launch. The key is set
        // before the panel is shown, so later launches skip it even when no choice was made.
        if (PlayerPrefs.GetInt("choiseControl") == 0)
        {
            PlayerPrefs.SetInt("choiseControl", 1);
            UIPanelManager manager = ComponentHelper.GetParentComponent<UIPanelManager>(panel);
            manager.BringIn(panel);
        }
    }

    public void Tilt()
    {
        UserPrefs.Buttons = false;
        // Both answers close the panel through the UIPanelManager found among the panel's parents.
        UIPanelManager manager = ComponentHelper.GetParentComponent<UIPanelManager>(panel);
        manager.MoveBack();
    }

    public void Buttons()
    {
        UserPrefs.Buttons = true;
        UIPanelManager manager = ComponentHelper.GetParentComponent<UIPanelManager>(panel);
        manager.MoveBack();
    }
}
