// The main menu scene: panels, controls and the scripts that the menu jobs need.
using UnityEngine;

public static class MenuScene
{
	public static void Build()
	{
	}
}
