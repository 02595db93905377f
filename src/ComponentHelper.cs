/*
 * Lookup helpers: one walks up the transform tree from a component, the other finds the UI camera
 * by its tag.
 */
using UnityEngine;


public static class ComponentHelper
{
	/// <summary>
	/// Находит ближайший родительский компонент.
	/// </summary>
	/// <returns>Компонент или <c>null</c>, если не найден.</returns>
	/// <param name="comp">Данный компонент.</param>
	/// <typeparam name="T">Тип компонента.</typeparam>	
	public static T GetParentComponent<T> (this Component comp) where T: Component{
		// The search starts on the component's own object, so a match there wins over any parent.
		for (var transform = comp.transform; transform != null; transform = transform.parent)
		{
			T t = transform.GetComponent<T>();
			if (t)
			{
				return t;
			}
		}
		return default(T);
	}

	public static Camera GetUICamera()
	{
		// Camera.allCameras holds only enabled cameras. The first one tagged UICamera is returned,
		// or null if none is.
		foreach (var cam in Camera.allCameras)
		{
			if (cam.gameObject.tag == "UICamera")
			{
				return cam;
			}
		}
		return null;
	}
}
