/*
 * Runs one ride of a level. It finds or spawns the bike and rider, and each frame turns keyboard,
 * joystick, tilt and touch input into bike throttle, drag, jump and rider tilt. It also drives the
 * chase camera, the HUD time and the pause menu. The static sharedController is set while this
 * object is enabled, and the static checkpointInfo survives scene reloads so that a restart
 * resumes from the last checkpoint. A fall or a finish destroys this object and hands the bike to
 * a fail or finish controller.
 */
using UnityEngine;
using System.Collections;
using System;

public class Controller : MonoBehaviour
{
	public static Controller sharedController;
	public GameObject riderBikeSource;
	public Bike bike;
	public Rider rider;
	public PointStart pointStart;
	public PointFinish pointFinish;
	public float cameraAgilty = 1.0f;
	
	private float distance;
    public float distanceTime;
    public int distanceBonus;
	private int bonusCount;
	public TextMesh timeText;
	public Camera uiCamera;
	public ControllerFail failController;
	public ControllerFinish finishController;
	private ControllerUI ui;
	public ControllerUI acceleratorUI;
	public ControllerUI buttonsUI;
	
	public GameObject continueButton;
	public Collider continueCollider;
	public Collider restartCollider;
	public Collider exitCollider;
	public AudioClip music;
	
	private bool started;
	
	/// <summary>
	/// Kept across App.ReloadLevel. checkpointRestore applies it only when its level matches the
	/// loaded level, and the fail and finish screens clear it.
	/// </summary>
	public static CheckpointInfo checkpointInfo = null;
	
	public AudioSource tapSource;
	
	public AudioClip selectClip;
	
	public class CheckpointInfo{
		public int level;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float time;
        public int bonus;
		public string checkpointName;
	}
	
	protected void Start(){
		
		if(cameraAgilty == 0.0){
			cameraAgilty = 1.0f;	
		}
		
		useGUILayout = false;
		
		Time.timeScale = 1.0f;
		
		continueButton.SetActiveRecursively(false);
		
		// The UI prefab follows the control scheme, and Update checks the same UserPrefs.Buttons
		// flag to choose between tilt sensing and the arrow keys.
		if(UserPrefs.Buttons){
            ui = Instantiate(buttonsUI) as ControllerUI;
        } else {
            ui = Instantiate(acceleratorUI) as ControllerUI;
        }
		
		ui.transform.parent = transform;
		ui.transform.localPosition = Vector3.zero;
		ui.transform.localRotation = Quaternion.identity;
		
		pointStart =  FindObjectOfType(typeof(PointStart)) as PointStart;
        pointFinish = FindObjectOfType(typeof(PointFinish)) as PointFinish;
        
		// This is the straight-line gap between start and finish, not the length of the track, and
		// Points subtracts the elapsed seconds from it.
		distance = (pointStart.transform.position - pointFinish.transform.position).magnitude;
		
		// A bike already in the scene is used as it is. Otherwise the inspector prefab, or the
		// RiderBike resource when none is set, is spawned at the start point, and the lookups are
		// repeated so that bike and rider point at the live instances.
		bike = FindObjectOfType(typeof(Bike)) as Bike;
		
		if(!bike){
			GameObject riderBike = riderBikeSource;
			
			if(!riderBike){
				riderBike = Resources.Load("RiderBike", typeof(GameObject)) as GameObject;
			}
			
			Instantiate(riderBike, pointStart.riderPosition.position, Quaternion.identity);
		}
		
		bike = FindObjectOfType(typeof(Bike)) as Bike;
		rider = FindObjectOfType(typeof(Rider)) as Rider;
        distanceTime = 0.0f;
        distanceBonus = 0;
		
		Time.timeScale = 1.0f;
		
		Music.PlayMusic(null);
		
		// These coroutines start only after bike exists, because checkpointRestore and
		// updateCamera read it on their first step.
		StartCoroutine(checkpointRestore());
		StartCoroutine(updateText());
		StartCoroutine(updateCamera());
		StartCoroutine(checkForPhoneSlidedStatus());
		StartCoroutine(hideElements());
		
		tapSource.playOnAwake = false;
		
		bonusCount = FindObjectsOfType(typeof(Bonus)).Length;
		
		print("Bonus count=" + bonusCount);
		System.GC.Collect();
		
		Music.PlayMusic(music);
	}
	
	IEnumerator updateText(){	
		while(timeText){	
			timeText.text = string.Format("{0:0.0} s", distanceTime);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Dashboard keeps polling sharedController, so clearing it on disable or destroy ends those
	/// loops.
	/// </summary>
	protected void OnEnable(){
		sharedController = this;
	}
	
	protected void OnDisable(){
		sharedController = null;
	}
	
	/// <summary>
	/// Input is first gathered into local flags and applied at the end, so bike drag and throttle
	/// are reset every frame and last only while held.
	/// </summary>
	protected void Update(){
		
		if(started){
			distanceTime += Time.deltaTime;
		}
		
		bool drag = false;
		bool throttle = false;
		bool jump = false;
		float tilt = 0.0f;
			
		if(Input.GetKey(KeyCode.Space)){
			jump = true;
		}
		
		
		if(!UserPrefs.Buttons){
            Vector3 gravity = Vector3.zero;
            if(Input.isGyroAvailable){
                gravity = Input.gyro.gravity;
			} else {
                gravity = Input.acceleration;
            }
			
            // Tilt is the device's gravity or acceleration scaled by 5 and clamped to [-1, 1]. For
            // example, gravity.y of -0.1 gives 0.5, and -0.3 gives 1.5, which is clamped to 1.
            tilt = Mathf.Min(1.0f, Mathf.Max(-1.0f, -gravity.y * 5f));
        } else if(Input.GetKey(KeyCode.LeftArrow)){
			tilt = -1.0f;
		} else if(Input.GetKey(KeyCode.RightArrow)){
			tilt = 1.0f;
		}
		
		if(Input.GetKey(KeyCode.UpArrow)){
			jump = true;
		}
		
		if(Input.GetKey(KeyCode.Space)){
			throttle = true;
		}
		
		if(Input.GetKey("joystick button 0")){
			drag = true;
		}
		
		if(Input.GetKey("joystick button 3")){
			throttle = true;
		}
		
		if(paused){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow)){
				selectNext(true);
			} else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow)){
				selectNext(false);
			} else if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown("joystick button 0")){
				pressSelected();
			}
		}
		
		// Escape or Pause toggles the menu and returns early, so that frame sends no input to the
		// bike.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Pause)){
			if(paused){
				tapSource.Play();
				Continue();
			} else {
				tapSource.Play();
				Pause();
			}
			return;
		}
		
		foreach (Touch touch in Input.touches){
			Ray ray = uiCamera.ScreenPointToRay(touch.position);		
			// Moving the origin back 5 units lets the ray hit colliders up to 5 units behind the
			// touch point, within a total reach of 20.
			ray.origin -= ray.direction.normalized * 5f;
			
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 20f)){
				// When several touches are active, a later one overwrites tilt. The pause and menu
				// colliders act at once and end the frame.
				if(hit.collider == ui.throttleButton){
					throttle = true;
				} else if (hit.collider == ui.dragButton){
            		drag = true;
        		} else if (hit.collider == ui.jumpButton){
					jump = true;
        		} else if (hit.collider == ui.tiltLeftButton){
            		tilt = -1.0f;
            	} else if (hit.collider == ui.tiltRightButton){
            		tilt = 1.0f;
        		} else if (hit.collider == ui.pauseButton){
					tapSource.Play();
					Pause();
					return;
				} else if(hit.collider == continueCollider){
					tapSource.Play();
					Continue();
					return;
				} else if(hit.collider == restartCollider){
					tapSource.Play();
					Restart();
					return;
				} else if(hit.collider == exitCollider){
					tapSource.Play();
					Exit();
					return;
				} 
			}
		}
		
		bike.drag = false;
		bike.throttle = 0.0f;
		
		if (jump){
			rider.Jump();
		}
		
		// Drag plus throttle sets throttle to 2, throttle alone sets it to 1, and drag alone
		// leaves it at 0.
		if(drag){
			bike.drag = true;
			
			if (throttle){
				bike.throttle = 2.0f;
			}
		} else if (throttle){
			bike.throttle = 1.0f;
		}
		
		rider.tilt = tilt;
		
		if(Time.frameCount % 30 == 0){
			System.GC.Collect();
		} 
	}
	
	public void StartDistance(){
		print("Start distance");
		started = true;
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so the code after it still runs. Removing the
	/// Rider component leaves the bike in place for the finish controller.
	/// </summary>
	public void FinishDistance(){
		Destroy(rider);
		
		bike.throttle = 0.0f;
		started = false;
		Destroy(gameObject);
		
		ControllerFinish fc = Instantiate(finishController) as ControllerFinish;
		fc.bike = bike;
		
        App.SharedApp.FinishCurrentLevel(Points, distanceTime, bonusCount, distanceBonus);
	}
	
	/// <summary>
	/// The score is the distance minus the elapsed seconds, counted only after 10 s, plus 25 per
	/// bonus. With distance 300, 120 s and 2 bonuses: floor(180) + 50 = 230. At 8 s the distance
	/// part is 0.
	/// </summary>
	public int Points {
		get {
			int dist = 0;
            if (distanceTime > 10.0f) {
				dist = Mathf.Max(0, Mathf.FloorToInt(distance - distanceTime));	
			}
			
            return dist + distanceBonus * 25;   
        }
	}
	
	/// <summary>
	/// Each loop takes 2 s off a running timer, so 3 loops subtract 6 s.
	/// </summary>
	public void Flip(int loops){
		if(started){
			distanceTime -= loops * 2;
		}
	}
	
	public void OnBonus(){
        rider.Cry();
        distanceBonus += 1;
    }
	
	public void Fall(){
		started = false;
		
		ui.gameObject.SetActiveRecursively(false);
		
		Destroy(gameObject);
		
		ControllerFail fc = Instantiate(failController) as ControllerFail;
		fc.bike = bike;
		fc.target = rider.root.transform;
	}
	
	public void Exit(){
		Time.timeScale = 1.0f;
		
		if(UserPrefs.Effects){
			AudioListener.volume = 1.0f;
		}
		
		App.LoadMainMenu();
	}
	
	/// <summary>
	/// checkpointInfo is left untouched, so the reloaded level resumes from the last checkpoint.
	/// </summary>
	public void Restart(){
		Time.timeScale = 1.0f;
		App.ReloadLevel();
	
		if(UserPrefs.Effects){
			AudioListener.volume = 1.0f;
		}
	}
	
	public void Stop(){
		if(rider){
			rider.Fall();
		}
	}
	
	private bool paused;
	
	
	/// <summary>
	/// Time scale drops to 0.001 rather than 0. Physics and scaled timers crawl, while Update keeps
	/// reading the input needed to resume.
	/// </summary>
	public void Pause(){
		paused = true;
		continueButton.SetActiveRecursively(true);
		ui.gameObject.SetActiveRecursively(!paused && !phoneSlided);
		
		Time.timeScale = 0.001f;
		
		if(UserPrefs.Effects){
			AudioListener.volume = 0.05f;
		}
		
		selectCollider(continueCollider);
	}
	
	public void Continue(){
		paused = false;
		continueButton.SetActiveRecursively(false);
		ui.gameObject.SetActiveRecursively(!paused && !phoneSlided);
		
		Time.timeScale = 1.0f;
		
		if(UserPrefs.Effects){
			AudioListener.volume = 1.0f;
		}
	}
	
	/// <summary>
	/// Snaps the camera to 3 units from the bike along the normalized (5,1,0) direction, looking at
	/// the bike and turned 15 degrees, so following starts from there.
	/// </summary>
	private void installCamera(){
		Vector3 normPos = new Vector3(5.0f, 1.0f, 0.0f).normalized;
		Quaternion rot = Quaternion.AngleAxis(15f, Vector3.up);
		Camera cam = Camera.main;
		Transform cameraTransform = cam.transform;	
		Transform target = bike.transform;
		if(cameraTransform && target && bike){
			Vector3 point = target.position;
			Vector3 pos = target.position + normPos * 3.0f;
			cameraTransform.position = pos;
			Quaternion newRot =  Quaternion.LookRotation(point - cameraTransform.position) *  rot;
			cameraTransform.rotation = newRot;
		}
	}
	
	private IEnumerator updateCamera(){
		installCamera();
		
		Vector3 normPos = new Vector3(5.0f, 1.0f, 0.0f).normalized;
		Quaternion rot = Quaternion.AngleAxis(15f, Vector3.up);
		Camera cam = Camera.main;
		Transform cameraTransform = cam.transform;
		Rigidbody bikeBody = bike.rigidbody;
		
		Transform target = bike.transform;
		float distance = 4.5f;
		float distanceSpeed = 0.0f;
		while(cameraTransform && target && bike){
			Vector3 point = target.position;
			
			// Speed sets the follow distance. At 5 units/s the factor is 0.5, giving Lerp(4.5, 8,
			// 0.5) = 6.25. Lerp clamps its factor, so any speed of 10 or more gives 8.
			float normalizedSpeed = Mathf.Min(bikeBody.velocity.magnitude * 0.1f, 2f);
            float targetDistance = Mathf.Lerp(4.5f, 8f, normalizedSpeed);

            distance = Mathf.SmoothDamp(distance, targetDistance, ref distanceSpeed, 1f);
			
			Vector3 pos = target.position + normPos * distance;
			// x tracks the bike exactly, while z and y lag behind at rates set by cameraAgilty,
			// with z catching up faster.
			pos.z = Mathf.Lerp(cameraTransform.position.z, pos.z, Time.fixedDeltaTime * cameraAgilty * 12f);
			pos.y = Mathf.Lerp(cameraTransform.position.y, pos.y, Time.fixedDeltaTime * cameraAgilty * 5f);
			
			cameraTransform.position = pos;
			
			Quaternion newRot =  Quaternion.LookRotation(point - cameraTransform.position) *  rot;
			cameraTransform.rotation = newRot;
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// Restores the bike pose, velocities, time and bonus count only when the snapshot belongs to
	/// the loaded level, then resumes the timer.
	/// </summary>
	IEnumerator checkpointRestore(){
		if(checkpointInfo != null && Application.loadedLevel == checkpointInfo.level){
			print("Restore checkpoint");
			
			Rigidbody body = bike.rigidbody;
			body.transform.position = checkpointInfo.position;
			body.transform.rotation = checkpointInfo.rotation;
			
			body.velocity = checkpointInfo.velocity;
			body.angularVelocity = checkpointInfo.angularVelocity;
            distanceTime = checkpointInfo.time;
            distanceBonus = checkpointInfo.bonus;
			
			// Every child rigidbody gets the saved linear velocity, but angular velocity is set on
			// the main body only.
			foreach(Rigidbody rb in bike.GetComponentsInChildren<Rigidbody>()){
				rb.velocity= checkpointInfo.velocity;
			}
			
			started = true;
			
			// Time eases back from a scale of 0.01 using real time, which time scale does not
			// affect. Aiming at 1.1 lets the scale pass 1 and end the loop, after which it is set
			// to exactly 1. At 60 fps each step closes about 1.7% of the gap.
			Time.timeScale = 0.01f;
			float prevTime = Time.realtimeSinceStartup;
			
			while(Time.timeScale < 1.0f){
				Time.timeScale = Mathf.Lerp(Time.timeScale, 1.1f, Time.realtimeSinceStartup - prevTime);
				prevTime = Time.realtimeSinceStartup;
				yield return new WaitForEndOfFrame();
			}
			
			Time.timeScale = 1.0f;
		}
	}
	
	public void CheckpointSave(Checkpoint checkpoint){
		Rigidbody body =  bike.rigidbody;
		checkpointInfo = new CheckpointInfo();
		checkpointInfo.level = Application.loadedLevel;
		checkpointInfo.position = body.transform.position;
		checkpointInfo.rotation = body.transform.rotation;
		checkpointInfo.velocity = body.velocity;
		checkpointInfo.angularVelocity = body.angularVelocity;
        checkpointInfo.time = distanceTime;
        checkpointInfo.bonus = distanceBonus;
		checkpointInfo.checkpointName = checkpoint.gameObject.name;
		print("Save checkpoint");
	}
	
	private bool phoneSlided;
	
	/// <summary>
	/// Runs only on device models containing the listed strings and reads the Android Configuration
	/// of the current activity. The coroutine ends unless bit value 2 is set in navigation.
	/// Otherwise it polls navigationHidden every 2 s and hides the touch UI while that field reads
	/// 1 or the game is paused.
	/// </summary>
	IEnumerator checkForPhoneSlidedStatus(){
		if(SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i")){
			AndroidJavaObject config = null;
			using(AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
				config = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
			}
			
			int navCapabilities = config.Get<int>("navigation");
			if((navCapabilities & 2) == 0){
				yield break;
			}

			while(true){
				int nav = config.Get<int>("navigationHidden");
				
				if(nav == 1){
					phoneSlided = true;
				} else {
					phoneSlided = false;
				}
				
				ui.gameObject.SetActiveRecursively(!paused && !phoneSlided);
				
				yield return new WaitForSeconds(2f);
			}
		}
	}
	
	/// <summary>
	/// Removes the Note children. For Korean this happens at once, and on later levels at the first
	/// loop step. On the first level it happens only after 0.5 s and then a touch, the left, right
	/// or up arrow, or joystick button 3.
	/// </summary>
	IEnumerator hideElements(){
		if(Strings.GetSystemLanguage() == SystemLanguage.Korean){
			foreach(Note note in GetComponentsInChildren<Note>()){
				Destroy(note.gameObject);
			}
			
			yield break;
		}
		
		if(App.CurrentLevelIndex == 0){
			yield return new WaitForSeconds(0.5f);
		}
		
		while(true){
			if(App.CurrentLevelIndex > 0 || Input.touchCount > 0 || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey("joystick button 3")){				
				foreach(Note note in GetComponentsInChildren<Note>()){
					Destroy(note.gameObject);
				}
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	private Collider currentCollider = null;
	
	/// <summary>
	/// Cycles the selection through continue, restart and exit, or the reverse. An unknown or last
	/// item wraps to the first, so going back from continue, which is last in the reversed array,
	/// picks exit.
	/// </summary>
	private void selectNext(bool forward){
		Collider[] colliders = new Collider[3] { continueCollider, restartCollider, exitCollider };
		
		if(!forward){
			colliders  = new Collider[3] { exitCollider, restartCollider, continueCollider};
		}
		int i = Array.IndexOf(colliders, currentCollider);
		if(i == -1 || i == colliders.Length - 1){
			selectCollider(colliders[0]);
		} else {
			selectCollider(colliders[i+1]);
		}
	}
	
	private void pressSelected(){
		if(currentCollider == continueCollider){
			tapSource.Play();
			Continue();
		} else if(currentCollider == restartCollider){
			tapSource.Play();
			Restart();
		} else if (currentCollider == exitCollider){
			tapSource.Play();
			Exit();
		}
	}
	
	/// <summary>
	/// Selection changes only on the listed models. Elsewhere currentCollider stays null, so
	/// pressSelected does nothing.
	/// </summary>
	private void selectCollider(Collider coll){
		if (SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
		{
			if(currentCollider){
				// The previous item gets its fixed colour back, and the new one turns red with the
				// select sound.
				currentCollider.renderer.material.color = new Color(0.8666667f, 0.53333336f, 0.13333334f);
			}
		
			currentCollider = coll;
			
			if(currentCollider){
				currentCollider.renderer.material.color = Color.red;
				Effects.PlayClipAtPoint(selectClip, Vector3.zero);
			}
		}
	}
}
