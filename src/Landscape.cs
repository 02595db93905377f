/*
 * Holds serialized road, off-road and wall materials plus a road width, and has no behavior.
 */
using UnityEngine;

public class Landscape : MonoBehaviour
{
	public Material roadMaterial;
	public Material offroadMaterial;
	public Material wallMaterial;
    public float roadWidth = 5;
}
