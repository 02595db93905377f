/*
 * Plays the bike's looping engine sound. A timer rises while throttle is positive and falls
 * otherwise, choosing one of three gear clips. Pitch blends progress within the gear with
 * rear-wheel spin and throttle.
 */
using UnityEngine;
using System.Collections;

public class Engine : MonoBehaviour {
	private const float minTime = 0.5f;

	public Rigidbody wheel;
	public AudioClip[] gears;
	public AudioClip switchGear;

	private AudioSource engineSource;
	public bool throttle;
	private float time;
	private int currentGear = -1;
	
	private Bike bike;
	private float throttleRandom;
	
	protected void Start(){
		engineSource = gameObject.AddComponent<AudioSource>();
		engineSource.loop = true;
		
		bike = GetComponent<Bike>();
	}
	
	protected void Update() {
		
		
		if(Effects.GetEnabled()){
			engineSource.volume = 1f;
		} else {
			engineSource.volume = 0f;
		}
		
		if(Time.frameCount % 20 == 0){
			throttleRandom = Random.Range(0.8f, 1.2f);
		}
		
		float powerValue = Mathf.Min(1f, Mathf.Abs(wheel.angularVelocity.x) / 50f);
		float bikePower = Mathf.Lerp(0.5f, 1.2f, powerValue * bike.throttle) * throttleRandom;
		
		// At zero throttle the timer falls twice as fast as it rises, and four times as fast when
		// throttle is negative. It is kept between 0 and 5.
		if(bike.throttle > 0){
			time += Time.deltaTime;
		} else if (bike.throttle == 0) {
			time -= Time.deltaTime * 2f;
		} else {
			time -= Time.deltaTime * 4f;
		}
		
		if(time < 0){
			time = 0;
		} else if (time > 5){
			time = 5;
		}
		
		int gear = 0;
		float minTime = 0f;
		float maxTime = 1f;
		
		if(time < 0.2f){
			gear = 0;
			minTime = 0f;
			maxTime = 0.2f;
		} else if (time < 2.0f){
			gear = 1;
			minTime = 0.2f;
			maxTime = 2.0f;
		} else {
			gear = 2;
			minTime = 2.0f;
			maxTime = 4.0f;
		}
		
		float pitchControl = (time - minTime) / (maxTime - minTime);
		
		// The mix weights gear progress 1 and power 2. At 1.1 s, in gear 1, progress is (1.1 -
		// 0.2) / 1.8 = 0.5, giving 0.75. At zero throttle power is 0.5 times the random factor, so
		// with a factor of 1 the pitch is (0.75 + 1) / 3 ≈ 0.58.
		float pitch = (Mathf.Lerp(0.5f, 1.0f, pitchControl) + 2f * bikePower) / 3f;
		
		
		// gears needs at least three clips, and a clip restarts only when the gear changes.
		if(currentGear != gear){
			currentGear = gear;
			engineSource.clip = gears[currentGear];
			engineSource.Play();
		}
		
		engineSource.pitch = Mathf.Lerp(engineSource.pitch, pitch, Time.deltaTime * 2f);
	}
	
	IEnumerator checkGear(){
		float currentVelocity = 0f;
		
		float avs = 0f;
		
		while(true){
			float angularVelocity = wheel.angularVelocity.magnitude;
			currentVelocity = Mathf.SmoothDamp(currentVelocity, angularVelocity, ref avs, 0.2f);
			
			yield return new WaitForEndOfFrame();
		}
	}
}
