/*
 * Gives each shared material of this renderer the shader that Shader.Find returns for that
 * shader's own name, collecting every name in a first pass before any assignment in the second.
 */
using UnityEngine;

[AddComponentMenu("utility/ApplyShader")]
public class ApplyShader : MonoBehaviour {

    Material[] thisMaterial;
    string[] shaders;

	// Use this for initialization
	void Start () {
        thisMaterial = gameObject.GetComponent<Renderer>().sharedMaterials;
        shaders = new string[thisMaterial.Length];

        for (int i = 0; i < thisMaterial.Length; i++) {
            shaders[i] = thisMaterial[i].shader.name;
        }

        for (int i = 0; i < thisMaterial.Length; i++) {
            thisMaterial[i].shader = Shader.Find(shaders[i]);
        }
	}
}
