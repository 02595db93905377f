/*
 * Runs the finish screen. It plays a random crowd clip and the finish music, and each frame eases
 * the camera toward a point 5 units behind the scene's Dashboard, matching its rotation. Exit,
 * Restart and Next all clear the saved checkpoint so the next load starts fresh. Escape calls
 * Exit.
 */
using UnityEngine;

public class ControllerFinish : MonoBehaviour{
	public AudioClip music;
	public AudioClip[] crowd;
	
	private Camera mainCamera;
	private Transform target;
	
	public Bike bike;
	
	protected void Start(){
        useGUILayout = false;
        Time.timeScale = 1.0f;

        mainCamera = Camera.main;
        Dashboard bd = FindObjectOfType(typeof(Dashboard)) as Dashboard;
        if(bd){
            target = bd.transform;
        }

        Effects.PlayClipAtPoint(crowd[Random.Range(0, crowd.Length)], bike.transform.position);
        Music.PlayMusic(music);
	}
	
	protected void Update(){
        if (target) {
            Transform cameraTransform = mainCamera.transform;

            // Slerping by deltaTime closes a frame-rate-scaled share of the gap each frame. With
            // no Dashboard in the scene the camera stays where it is.
            cameraTransform.position = Vector3.Slerp(cameraTransform.position, target.position - target.forward * 5.0f, Time.deltaTime);
            cameraTransform.rotation = Quaternion.Slerp(cameraTransform.rotation, target.rotation, Time.deltaTime);
        }
		
		if(Input.GetKey(KeyCode.Escape)){
            Exit();
        }
	}
	
	public void Exit() {
		Controller.checkpointInfo = null;
        App.LoadMainMenu();
    }

    public void Restart() {
		Controller.checkpointInfo = null;
        App.ReloadLevel();
    }

    public void Next() {
		Controller.checkpointInfo = null;
        App.LoadNextLevel();
    }
}
