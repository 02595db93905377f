/*
 * Keeps the assigned rigidbody asleep until something enters this trigger. It then wakes the body
 * for sleepTimer seconds, puts it back to sleep and removes this component, so this happens once.
 */
using UnityEngine;
using System.Collections;

public class RigidbodyActivator : MonoBehaviour
{
	public new Rigidbody rigidbody;
	
	public float sleepTimer = 5;
	
	void Start()
	{
		useGUILayout = false;
		rigidbody.Sleep();
	}
	
	IEnumerator OnTriggerEnter()
	{
		rigidbody.WakeUp();
		
		yield return new WaitForSeconds(sleepTimer);
		
		rigidbody.Sleep();
		Destroy(this);
	}
}
