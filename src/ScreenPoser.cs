/*
 * Places this object at a viewport position of the tagged UI camera, 2 units in front of it and
 * facing along the view ray. On screens at least 1024 wide, or when the device model string
 * matches, it is scaled and offset. In ad builds the ad offset is added as well.
 */
using UnityEngine;

public class ScreenPoser : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 position;

	public Vector2 adsOffset = Vector2.zero;
	public Vector2 tabbletOffset = Vector2.zero;
	public float tabbletScale = 1;
	
	void Start()
	{
		updatePosition();
		useGUILayout = false;
	}
	
	void updatePosition()
	{
		var cam = ComponentHelper.GetUICamera(); 
		var trans = transform;

		if   (SystemInfo.deviceModel.Contains("iPad") || Screen.width >= 1024) { 
			trans.localScale *= tabbletScale;
			position += tabbletOffset;
		}


		if (ProductInfo.Instance.isAd) {
			position += adsOffset;
		} 

		// Viewport coordinates run from 0 to 1, so (0.5, 0.5) puts the object at the screen
		// centre.
		var ray = cam.ViewportPointToRay(position);
		trans.position = ray.origin + (ray.direction * 2);
		trans.rotation = Quaternion.LookRotation(ray.direction);

	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, 0.5f);
	}
}
