/*
 * Plays looping background music on a persistent singleton created on first use. Each new clip
 * gets its own AudioSource starting at zero volume. Update fades the current source up to 0.5
 * while music is enabled and fades every other source down, removing it once silent. Stopping or
 * toggling the preference only sets flags, and the fade does the rest.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
	public static Music Instance
	{
		get 
		{
			if (!instance)
			{
				var go = new GameObject("Music");
				instance = go.AddComponent<Music>();
			}
			return instance;
		}
	}
	
	const float maxVolume = 0.5f;
	static Music instance;

	AudioSource current;
	
	public static void PlayMusic(AudioClip clip)
	{
		Instance.playMusic(clip);
	}
	
	public static void StopMusic()
	{
		Instance.stopMusic();
	}
	
	static bool play = true;
	
	public static void NeedUpdate()
	{
		Instance.updateMusic();
	}
	
	void Awake()
	{
       
        if (!instance)
        {
			instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
        }
        useGUILayout = false;
		
		play = UserPrefs.MusicEnabled;
	}
	
	bool needUpdate;
	
	
	void Update()
	{
		if (needUpdate)
		{
			needUpdate = false;
			
			foreach (var source in gameObject.GetComponents<AudioSource>())
			{
				if (play && source == current)
				{
					// Volume changes by 0.5 per second, so a full fade takes about a second. The
					// loop runs again next frame while any source is still changing.
					source.volume += Time.deltaTime * maxVolume;
					if (source.volume < maxVolume)
					{
						needUpdate = true;
					}
				}
				else
				{
					source.volume -= Time.deltaTime * maxVolume;
					if (source.volume > 0)
					{
						needUpdate = true;
					}
					else if (source != current)
					{
						Destroy(source);
					}
				}
			}
		}
	}

	void playMusic(AudioClip clip)
	{
		var source = gameObject.AddComponent<AudioSource>();
		source.volume = 0;
		
		source.clip = clip;
		source.loop = true;
		source.Play();
		
		current = source;
		needUpdate = true;
	}
	
	void stopMusic()
	{
		current = null;
		needUpdate = true;
	}
	
	void updateMusic()
	{
		play = UserPrefs.MusicEnabled;
		needUpdate = true;
	}
}
