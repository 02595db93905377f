/*
 * Stores a level's best result in PlayerPrefs under keys made of openFeintID plus a field suffix,
 * and its getters read straight from storage. Pass records a run: it keeps the fastest time
 * together with that run's points, keeps the best bonus tally separately, and then saves.
 */
using System;
using UnityEngine;

/// <summary>
/// Информация об завершении уровня
/// </summary>
[Serializable]
public class LevelInfo
{
	public string name;

	public string openFeintID;

	public float Time
	{
		get { return PlayerPrefs.GetFloat(openFeintID + "Time"); }
	}

	public bool Passed
	{
		get { return PlayerPrefs.GetInt(openFeintID + "Passed") == 1; }
	}

	public int Points
	{
		get { return PlayerPrefs.GetInt(openFeintID + "Points"); }
	}

    public int BonusCount
    {
        get { return PlayerPrefs.GetInt(openFeintID + "BonusCount"); }
    }

    public int TakedBonusCount
    {
        get { return PlayerPrefs.GetInt(openFeintID + "TakedBonusCount"); }
    }

	/// <summary>
	/// A level with no name counts as a placeholder.
	/// </summary>
	public bool IsFake()
	{
		return string.IsNullOrEmpty(name);
	}

	public void Clear()
	{
		PlayerPrefs.SetFloat(openFeintID + "Time", 0.0f);
		PlayerPrefs.SetInt(openFeintID + "Passed", 0);
		PlayerPrefs.SetInt(openFeintID + "Points", 0);
        PlayerPrefs.SetInt(openFeintID + "BonusCount", 0);
        PlayerPrefs.SetInt(openFeintID + "TakedBonusCount", 0);
	}

	public void Pass(float time, int points, int bonusCount, int takedBonusCount)
	{
		// A first pass or a strictly faster time wins, and the points are stored with that time
		// rather than as a separate best.
		if (!Passed || time < Time)
		{
			PlayerPrefs.SetFloat(openFeintID + "Time", time);
			PlayerPrefs.SetInt(openFeintID + "Passed", 1);
			PlayerPrefs.SetInt(openFeintID + "Points", points);
		}

        // A higher bonus count wins, or the same count with more taken: a stored 5 with 3 taken
        // loses to 5 with 4.
        if (bonusCount > BonusCount || (bonusCount == BonusCount && takedBonusCount > TakedBonusCount))
        {
            PlayerPrefs.SetInt(openFeintID + "BonusCount", bonusCount);
            PlayerPrefs.SetInt(openFeintID + "TakedBonusCount", takedBonusCount);
        }

		PlayerPrefs.Save();
	}
}
