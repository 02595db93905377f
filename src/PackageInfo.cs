/*
 * Describes one level pack and keeps its purchase flag and level progress in PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// Информация об одном наборе уровней
/// </summary>
[Serializable]
public class PackageInfo
{
	public string androidID;

    public string iosID;

	public string logiaID;

	public string name;

	public LevelInfo[] levels;

	public int demoLevelCount;

	public int openLevelCount;

    public bool isPrepurchased;

	public bool Purchased
	{
		get 
		{
			// The marker is stored under the pack's name and counts only when it equals this
			// device's unique identifier plus a fixed suffix, so a value from another device reads
			// as false.
			return isPrepurchased || PlayerPrefs.GetString(name) == SystemInfo.deviceUniqueIdentifier + "12DE";
        }
		set
		{
			if (value)
			{
				PlayerPrefs.SetString(name, SystemInfo.deviceUniqueIdentifier + "12DE");
			}
			else
			{
				PlayerPrefs.DeleteKey(name);
			}
			PlayerPrefs.Save();
		}
	}

	public int PassedLevel
	{
		// Never below openLevelCount: with 3 open and 1 stored, it reports 3.
		get { return Mathf.Max(openLevelCount, PlayerPrefs.GetInt(androidID + "PassedLevel")); }
		set
		{
			PlayerPrefs.SetInt(androidID + "PassedLevel", value);
			PlayerPrefs.Save();
		}
	}

	public void Clear()
	{
		foreach (LevelInfo level in levels)
		{
			level.Clear();
		}
		// Because of the getter's floor, resetting to 0 still reads back as openLevelCount.
		PassedLevel = 0;
	}
}
