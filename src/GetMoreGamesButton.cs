/*
 * Removes itself in demo builds, so the button shows only in full builds.
 */
using UnityEngine;

public class GetMoreGamesButton : MonoBehaviour
{
   	protected void Start()
	{
        useGUILayout = false;
        if (ProductInfo.Instance.isDemo)
        {
            Destroy(gameObject);
        }
	}
}
