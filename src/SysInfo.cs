using UnityEngine;

/// <summary>
/// Debug overlay that lists device, graphics and processor details from SystemInfo in a full-screen
/// GUILayout area on each GUI pass.
/// </summary>
public class SysInfo : MonoBehaviour {
	public void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.Label(string.Format("Device model:{0}", SystemInfo.deviceModel));
		GUILayout.Label(string.Format("Device name:{0}", SystemInfo.deviceName));
		GUILayout.Label(string.Format("Graphics device ID:{0}", SystemInfo.graphicsDeviceID));
		GUILayout.Label(string.Format("Graphics memory size:{0}", SystemInfo.graphicsMemorySize));
		GUILayout.Label(string.Format("Graphics Pixel Fillrate:{0}", SystemInfo.graphicsPixelFillrate));
		GUILayout.Label(string.Format("Processor type:{0}", SystemInfo.processorType));
		GUILayout.Label(string.Format("Pixels count:{0}", Screen.width * Screen.height));
		// Fill rate per pixel: a fillrate of 1000 on a 100 by 100 screen gives 0.1; the float
		// factor stops integer truncation.
		GUILayout.Label(string.Format("Full rate / rixels:{0}", 1.0f * SystemInfo.graphicsPixelFillrate / (Screen.width * Screen.height)));
		GUILayout.Label(string.Format("Device model:{0}", SystemInfo.deviceModel));
		GUILayout.Label(string.Format("Device model:{0}", SystemInfo.deviceModel));
		GUILayout.EndArea();
	}
}
