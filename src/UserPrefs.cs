/*
 * Stores four on/off settings in PlayerPrefs and saves after every write. Effects and MusicEnabled
 * store 0 for on, so a missing key (which GetInt reads as 0) counts as enabled. OpenFeintEnabled
 * and Buttons store 1 for on, so they start disabled.
 */
using UnityEngine;

public static class UserPrefs
{
	private const string effects = "Effects";
	private const string music = "Music";
	private const string buttons = "Buttons";
	
	public static bool Effects 
	{
		get { return PlayerPrefs.GetInt (effects) == 0; }	

		set
		{
			if (value)
			    PlayerPrefs.SetInt (effects, 0);
			else
			    PlayerPrefs.SetInt (effects, 1);
			// Saving straight away keeps the change even if the app quits abruptly.
			PlayerPrefs.Save ();
		}
	}
		
	public static bool MusicEnabled 
	{
		get { return PlayerPrefs.GetInt (music) == 0; }	

		set
		{
			if (value)
			    PlayerPrefs.SetInt (music, 0);
			else
			    PlayerPrefs.SetInt (music, 1);
			PlayerPrefs.Save ();
		}
	}

	public static bool OpenFeintEnabled 
	{
		get { return PlayerPrefs.GetInt ("openFeint") == 1; }	
		
		set 
		{
			if (value)
				PlayerPrefs.SetInt ("openFeint", 1);
			else
				PlayerPrefs.SetInt ("openFeint", 0);
			PlayerPrefs.Save ();
		}
	}
		
	public static bool Buttons 
	{
		get { return PlayerPrefs.GetInt (buttons) == 1; }

		set
		{
			if (value)
			    PlayerPrefs.SetInt (buttons, 1);
			else
			    PlayerPrefs.SetInt (buttons, 0);
			PlayerPrefs.Save ();
		}
	}
}
