/*
 * When Escape (the Android back button) is pressed, sends the nearest parent UIPanelManager back
 * to its previous panel; with no such manager the key does nothing.
 */
using UnityEngine;

public class EscapeBack : MonoBehaviour
{
    protected void Start()
    {
        useGUILayout = false;
    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            print("back");
            UIPanelManager panelManager = ComponentHelper.GetParentComponent<UIPanelManager>(this);
            if (panelManager)
            {
                panelManager.MoveBack();
            }
        }
    }
}
