/*
 * Marks the race start by snapping the girl figure and the start line onto the ground below them.
 * On the first trigger entry it starts distance timing through the shared Controller and makes the
 * girl wave. It then removes this component so this runs once.
 */
using UnityEngine;

public class PointStart : MonoBehaviour
{
	public Girl girl;
	public Transform line;
	public Transform riderPosition;
	public Transform girlPosition;
	
	void Start()
	{
		useGUILayout = false;
		if (!girl)
		{
			var girlPrefab = (Girl)Resources.Load("Girl", typeof(Girl));
			
			girl = (Girl)Instantiate(girlPrefab, girlPosition.position, girlPosition.rotation);
			girl.transform.parent = transform;
		}
		positionObject(girl.transform, false);
		positionObject(line, true);

	}
	
	void OnTriggerEnter(Collider collider)
	{
		Controller.sharedController.StartDistance();
		if (girl)
		{
			girl.Waved();
		}
		Destroy(this);
	}
	
	/// <summary>
	/// Casts down from 30 units above and keeps the nearest non-trigger hit. The 10000000 sentinel
	/// means nothing was hit, and the transform is then left unchanged. Only the line is tilted to
	/// the ground normal; the girl keeps her rotation.
	/// </summary>
	void positionObject(Transform trans, bool rotate)
	{
		var point = trans.position;
		point.y += 30;
		
		float minDistance = 10000000;
		RaycastHit hit = new RaycastHit();
		
		var hits = Physics.RaycastAll(point, Vector3.down);
		foreach (var test in hits)
		{
			if (!test.collider.isTrigger)
			{
				var distance = (point - test.point).magnitude;
				if (distance < minDistance)
				{
					minDistance = distance;
					hit = test;
				}
			}
		}
		
		if (minDistance < 10000000)
		{
			trans.position = hit.point;
			if (rotate)
			{
				trans.rotation = Quaternion.LookRotation(hit.normal, Vector3.right);
			}
		}
	}
}
