// The level scene, one layout for every level, and the prefabs it loads: "RiderBike" and "Girl".
using UnityEngine;

public static class LevelScene
{
	public static void Build()
	{
	}

	public static void RegisterPrefabs()
	{
	}
}
