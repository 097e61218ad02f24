/*
 * Builds static name-keyed tables of building meshes and textures from the inspector arrays in
 * Start, then serves them through static getters so other code can dress any building object by
 * model name. Only assets whose names contain "build_" are indexed. A duplicate texture name is
 * logged, while a duplicate mesh name is skipped silently. Unknown names fall back to the
 * "build_1001" entry. The static fields stay null until Start runs, so the getters must not be
 * called before then.
 */
using UnityEngine;
using System.Collections.Generic;

public class buildingTextures : MonoBehaviour {
    private static GameObject		    m_buildingTmp;											// 場景中的 建物的模板物件
	public Texture[]					buildTextureBox;								// 建物在場景裡的貼圖箱子
	public Mesh[]						buildMeshBox;									// 建物在場景裡的模型箱子
	private static Dictionary<string, Texture>		m_buildingTextureDictionary;		// 建物的貼圖
	private static Dictionary<string, Mesh>			m_buildingMeshDictionary;			// 建物的模型



	// Use this for initialization
	void Start () {
		// The template is a child named "build_tmp"; if it is missing, reading .gameObject from
		// the null result throws and neither table is built.
		m_buildingTmp					= transform.FindChild("build_tmp").gameObject;

    	m_buildingTextureDictionary 	= new Dictionary<string, Texture>();
        foreach ( Texture script in buildTextureBox ) {
			// IndexOf only tests whether the name contains "build_" anywhere, so "build_1001"
			// qualifies and so would "old_build_2"; other textures are ignored.
			if ( script.name.IndexOf("build_") != -1 ) {
				// The first texture with a given name wins; later ones are only reported.
				if ( !m_buildingTextureDictionary.ContainsKey(script.name) ) {
	        		m_buildingTextureDictionary.Add(script.name, script);
				}
				else Debug.LogError("建物貼圖中的 "+script.name+" 重複");
			}
        }
		
    	m_buildingMeshDictionary 		= new Dictionary<string, Mesh>();
        foreach ( Mesh script in buildMeshBox ) {
			// Same filter as for textures, but here a later duplicate is dropped without any log.
			if ( script.name.IndexOf("build_") != -1 ) {
				if ( !m_buildingMeshDictionary.ContainsKey(script.name) ) {
	        		m_buildingMeshDictionary.Add(script.name, script);
				}
			}
        }
	}

	// Update is called once per frame
	void Update () {
	
	}

    public static GameObject getBuildingTemplate() {
        return m_buildingTmp;
    }

    /// <summary>
    /// The mesh and the texture are looked up with the same name, so a model and its texture must
    /// share one asset name; Renderer.material gives this object its own material instance, so the
    /// texture change does not spread to other buildings.
    /// </summary>
    public static void setBuildMeshTexture(GameObject building, string modalName) {
		building.GetComponent<MeshFilter>().mesh = gameBuildingMesh(modalName);
		building.GetComponent<Renderer>().material.SetTexture("_MainTex", gameBuildingTexture(modalName));
    }

    public static Mesh gameBuildingMesh(string modalName) {
		if ( m_buildingMeshDictionary.ContainsKey(modalName) ) {
            return m_buildingMeshDictionary[modalName];
        }
        // Names not found fall back to the entry keyed "build_1001".
        return m_buildingMeshDictionary["build_1001"];
     }

    public static Texture gameBuildingTexture(string modalName) {
		if ( m_buildingTextureDictionary.ContainsKey(modalName) ) {
            return m_buildingTextureDictionary[modalName];
        }
        // If "build_1001" is absent too, the indexer throws KeyNotFoundException.
        return m_buildingTextureDictionary["build_1001"];
     }



}
