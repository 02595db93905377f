/*
 * Turns off the GUI layout pass and otherwise does nothing each frame.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour
{
    protected void Start()
    {
        useGUILayout = false;
    }

	protected void Update()
    {
	}
}
