/*
 * Places the finish line on the ground below it. On the first trigger entry it tells the shared
 * Controller the distance is finished, then removes this component so it fires once. A girl figure
 * is loaded from Resources when none is assigned and handed to the animation trigger.
 */
using UnityEngine;

public class PointFinish : MonoBehaviour
{
	public Transform line;
	public Transform girlPosition;
	
	public AnimationTrigger animationTrigger;

	public Girl girl;
	
	void Start()
	{
		useGUILayout = false;
		
		if (!girl)
		{
			var girlPrefab = (Girl)Resources.Load("Girl", typeof(Girl));

			girl = (Girl)Instantiate(girlPrefab, girlPosition.position, girlPosition.rotation);
			girl.transform.parent = transform; 
		}
		animationTrigger.girl = girl;
		positionLine();
	}

	/// <summary>
	/// Casts down from 30 units above the line. Every non-trigger hit overwrites the pose, so the
	/// last hit in RaycastAll's unordered result wins.
	/// </summary>
	void positionLine()
	{
		var point = line.transform.position;
		point.y += 30;

		var hits = Physics.RaycastAll(point, Vector3.down);
		foreach (var hit in hits)
		{
			if (!hit.collider.isTrigger)
			{
				line.position = hit.point;
				line.rotation = Quaternion.LookRotation(hit.normal, Vector3.right);
			}
		}
	}
	
	
	void OnTriggerEnter()
	{
        if (Controller.sharedController){
            Controller.sharedController.FinishDistance();
        }
		Destroy(this);
	}
}
