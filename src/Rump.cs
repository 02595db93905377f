/*
 * Holds serialized tube and pylon materials, a ground collider and a width, and has no behavior.
 */
using UnityEngine;

public class Rump : MonoBehaviour
{
	public Material tubeMaterial;
	public Material pylonMaterial;
	public Collider ground;
	public float width = 2.0f;
}
