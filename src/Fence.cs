/*
 * Holds serialized fence settings and has no behavior of its own: pole and planks objects, a road
 * collider, an offset and a length.
 */
using UnityEngine;

public class Fence : MonoBehaviour
{
	public GameObject pole;
	public GameObject planks;
	public Collider road;
	public Vector3 offset = default(Vector3);
    public float length = 2.0f;
}
