/*
 * Plays one-shot sounds at world points through a pool of at most five AudioSources on a
 * persistent object. Nothing plays when effects are disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundQueue : MonoBehaviour
{
	const int queueSize = 5;
	
	static SoundQueue instance;
	public static SoundQueue Instance
	{
		get
		{
			if (!instance)
			{
				var go = new GameObject("SoundQueue");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SoundQueue>();
			}
			return instance;
		}
	}
	public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
	{
		if (Effects.GetEnabled())
		{
			Instance.Play(clip, point);
		}
	}
	
	public Queue<AudioSource> sources = new Queue<AudioSource>();
	
	/// <summary>
	/// The first five calls each create a source. After that the oldest source is taken from the
	/// front of the queue, given the new clip and put back at the end. This cuts off any sound it
	/// was still playing.
	/// </summary>
	protected void Play(AudioClip clip, Vector3 point)
	{
		AudioSource source = null;
		if (sources.Count < queueSize)
		{
			var go = new GameObject("Source");
			source = go.AddComponent<AudioSource>();
			source.transform.parent = gameObject.transform;
		}
		else
		{
			source = sources.Dequeue();
		}
		
		source.clip = clip;
		source.transform.position = point;
		source.playOnAwake = false;
		source.Play();
		sources.Enqueue(source);
	}

}
