/*
 * Asks for quit confirmation through the first YesNoPanel found in the scene and quits the
 * application on yes.
 */
using UnityEngine;

public class EscapeQuit : MonoBehaviour
{
    protected void Start()
    {
        useGUILayout = false;
    }

	protected void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Execute();
        }
	}

    public void Execute()
    {
        // With no YesNoPanel in the scene, Execute does nothing.
        YesNoPanel panel = FindObjectOfType(typeof(YesNoPanel)) as YesNoPanel;
        if (panel)
        {
            panel.Quest(Strings.Get("Do you want to quit the game?"), (bool res) =>
            {
                if (res)
                {
                    Application.Quit();
                }
            });
        }
    }
}
