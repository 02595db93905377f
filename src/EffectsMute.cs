/*
 * Each frame sets this object's AudioSource volume to 1 or 0 according to the effects setting.
 */
using UnityEngine;

public class EffectsMute : MonoBehaviour
{
	private AudioSource source;
	
	public void Start(){
		source = audio;
	}
	
	public void Update(){
		if(source){
			if(Effects.GetEnabled()){
				source.volume = 1.0f;
			} else {
				source.volume = 0f;
			}
		}
	}
}
