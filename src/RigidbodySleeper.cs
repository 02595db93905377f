/*
 * Puts this object's rigidbody to sleep at start, then removes itself.
 */
using UnityEngine;

public class RigidbodySleeper : MonoBehaviour
{
	public void Start()
	{
		useGUILayout = false;
		rigidbody.Sleep();
		Destroy(this);
	}
}
