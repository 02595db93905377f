/*
 * Counts full turns of this transform by adding up the angle it turns each frame, and reports each
 * finished loop to the shared Controller.
 */
using UnityEngine;

public class RotationDetector : MonoBehaviour
{
	public int loops;
	public int maxLoops;
	
	private float angle;
	private Transform _transform;
	private Quaternion prev;
	private Quaternion reset;
	
	void Start()
	{
		useGUILayout = false;
		_transform = transform;
		reset = _transform.rotation;
		prev = reset;
	}
	
	/// <summary>
	/// Every 360 degrees added up one way, less what turns back, counts as one loop, and the rest
	/// carries over.
	/// </summary>
	void Update()
	{
		var quat = _transform.rotation;
		var turn = Quaternion.Angle(prev, quat);
		angle += Vector3.Dot(Vector3.Cross(prev * Vector3.forward, quat * Vector3.forward), _transform.right) < 0 ? -turn : turn;
		prev = quat;
		
		if (angle > 360)
		{
			loop();
			angle -= 360;
			maxLoops = Mathf.Max(maxLoops, loops);

		}
		
		if (angle < -360)
		{
			loop();
			angle += 360;
			maxLoops = Mathf.Max(maxLoops, loops);
		}
	}
	
	void loop() 
	{
		loops++;
		
		if (Controller.sharedController){
			Controller.sharedController.Flip(loops);
		}
	}
	
	/// <summary>
	/// A turn past 270 degrees counts as a loop before the best count is recorded. Angle and count
	/// are then cleared, and measuring restarts from the starting rotation.
	/// </summary>
	public void Reset()
	{
		if (angle > 270)
		{
			loops++;
		}
		
		if (angle < -270)
		{
			loops++;
		}
		maxLoops = Mathf.Max(maxLoops, loops);
		angle = 0;
		prev = reset;
		loops = 0;
	}
}
