/*
 * Removes its game object when billing is turned off for the product.
 */
using UnityEngine;

public class BillingObject : MonoBehaviour
{
    protected void Start()
    {
        if (!ProductInfo.Instance.isBilling)
        {
            Destroy(gameObject);
            return;
        }
    }
}
