/*
 * Removes its own game object as soon as it starts.
 */
using UnityEngine;

public class AppleStoreKit : MonoBehaviour
{
    protected void Start()
    {
        Destroy(gameObject);
    }
}
