/*
 * Removes its game object when ads are disabled for the product.
 */
using UnityEngine;

public class DemoContainer : MonoBehaviour
{
	protected void Start()
	{
        if (!ProductInfo.Instance.isAd)
        {
            Destroy(gameObject);
        }
	}
}
