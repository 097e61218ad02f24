/*
 * Defines MeshInstance, a value type pairing a mesh, a submesh index and a transform matrix, and a
 * component carrying the same eight settings fields as combinechildren, with no methods.
 */
using UnityEngine;


public class MeshCombineUtility {

	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}


}

[AddComponentMenu("Mesh/Combine Children Extended")]
public class combineChildrenExtended : MonoBehaviour {
	public bool generateTriangleStrips = true;
	public int frameToWait;
	public bool destroyAfterOptimized;
	public bool combineOnStart = true;
	public bool castShadow = true;
	public bool receiveShadow = true;
	public bool addMeshCollider;
	public bool keepLayer = true;

}
