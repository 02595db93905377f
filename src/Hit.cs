/*
 * Plays a random hit sound at the first contact point when a collision is hard enough.
 */
using System;
using UnityEngine;

/// <summary>
/// Проигрывание звуков, при столкновениях
/// </summary>
public class Hit : MonoBehaviour
{
	public AudioClip[] hit;
    public Collider[] ignores;

	// Use this for initialization
	protected void Start()
    {
        useGUILayout = false;
	}
	
    protected void OnCollisionEnter(Collision coll)
    {
        // Skips bodies on the rider layer and colliders listed in ignores. The squared-force test
        // means a magnitude above 3: a force of (2, 2, 1) gives 9 and stays silent.
        if (coll.gameObject.layer != Const.Rider && coll.impactForceSum.sqrMagnitude > 9 && (ignores == null || Array.IndexOf(ignores, coll.contacts[0].thisCollider) == -1))
        {
            // Picks any clip index from hit; an empty array would make this index throw.
            SoundQueue.PlayClipAtPoint(hit[UnityEngine.Random.Range(0, hit.Length)], coll.contacts[0].point);
        }
	}
}
