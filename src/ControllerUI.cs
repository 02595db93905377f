/*
 * Holds the touch button colliders that Controller compares raycast hits against, one prefab per
 * control scheme.
 */
using UnityEngine;

public class ControllerUI : MonoBehaviour
{
	public Collider throttleButton;
	public Collider dragButton;
	public Collider jumpButton;
	public Collider tiltLeftButton;
	public Collider tiltRightButton;
	
	public Collider pauseButton;
	
	protected void Start()
	{
		useGUILayout = false;
	}
}
