/*
 * Holds inspector-editable settings with their defaults and defines no behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class combinechildren : MonoBehaviour {
	public bool generateTriangleStrips = true;	
	public int frameToWait;
	public bool destroyAfterOptimized;
	public bool combineOnStart = true;
	public bool castShadow = true;
	public bool receiveShadow = true;
	public bool addMeshCollider;
	public bool keepLayer = true;
}
