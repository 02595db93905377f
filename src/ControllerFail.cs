/*
 * Runs the screen shown after a fall. It plays a random crowd clip at the bike and the fail music,
 * and swings the camera toward the target set by Controller.Fall. Restart keeps
 * Controller.checkpointInfo so the reload resumes at the checkpoint, and its button is removed
 * when no checkpoint exists. StartOver and Exit clear it.
 */
using UnityEngine;
using System.Collections;

public class ControllerFail : MonoBehaviour
{
	public AudioClip music;
	public AudioClip[] crowd;
	
	public UIButton restartButton;
	
	public Bike bike;
	
	public Transform target;
	
	private void Start(){
		useGUILayout = false;
		Effects.PlayClipAtPoint(crowd[Random.Range(0, crowd.Length)], bike.transform.position);
		Music.PlayMusic(music);
		
		StartCoroutine(updateCamera(target));
		
		if(Controller.checkpointInfo == null){
			Destroy(restartButton.gameObject);
		}
	}
	
	public void Restart(){
		App.ReloadLevel();
	}
	
	public void StartOver(){
		Controller.checkpointInfo = null;
		App.ReloadLevel();
	}
	
	public void Exit(){
		Controller.checkpointInfo = null;
		App.LoadMainMenu();
	}
	
	/// <summary>
	/// Each physics step moves the camera a fixed share of the way toward a point 5 units along x
	/// and 3 up from the target, and turns it toward the target plus 25 degrees. This continues
	/// until the target is gone.
	/// </summary>
	private IEnumerator updateCamera(Transform target){
		Vector3 offset = new Vector3(5.0f, 3.0f, 0.0f);
		Camera cam = Camera.main;
		Transform cameraTransform = cam.transform;
		Quaternion rot = Quaternion.AngleAxis(25f, Vector3.up);
		
		while(cameraTransform && target){
			Vector3 pos = target.position + offset;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, pos, Time.fixedDeltaTime * 3f);
			
			Quaternion newRot =  Quaternion.LookRotation(target.position - cameraTransform.position) *  rot;
			cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, newRot, Time.fixedDeltaTime);
			
			yield return new WaitForFixedUpdate();
		}
	}
}
