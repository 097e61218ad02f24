/*
 * Holds a lightmap index and a scale-and-offset vector as per-object values.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/map/lightmapParam")]
public class lightmapParam : MonoBehaviour {
	public int lightmapIndex;
	public Vector4 lightmapScaleOffset;
}
