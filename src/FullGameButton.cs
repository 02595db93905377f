/*
 * Exists only in demo builds, where Execute opens the full-version link; isDemo is true exactly
 * when that link is set.
 */
using UnityEngine;

public class FullGameButton : MonoBehaviour
{
    protected void Start()
    {
        useGUILayout = false;
        if (!ProductInfo.Instance.isDemo)
        {
            Destroy(gameObject);
        }
    }

    protected void Execute()
    {
        Application.OpenURL(ProductInfo.Instance.fullVersionLink);
    }
}
