/*
 * Plays the girl's animations, each crossfading into its clip and queueing the stay clip after it.
 * Waved also plays a random clip from clips, and OnCheat dances only when danceClip is set.
 */
using UnityEngine;

public class Girl : MonoBehaviour
{
	public string danceClip;
	public AudioClip[] clips;
	
	public string stayClip = "stand";
	public string startClip = "start";
	public string gladeClip = "glade";
	
	public void Start(){
		useGUILayout = false;
	}
	
	public void Waved() {
		animation.CrossFade(startClip, 0.1f);
		animation.CrossFadeQueued(stayClip);
		
		Effects.PlayClipAtPoint(clips, transform.position);
	}
	
	public void Glade() {
		animation.CrossFade(gladeClip, 0.1f);
		animation.CrossFadeQueued(stayClip);
	}
	
	protected void OnCheat() {
		if(!string.IsNullOrEmpty(danceClip)){
			animation.CrossFade(danceClip, 0.1f);
			animation.CrossFadeQueued(stayClip);
		}
	}
}
