using UnityEngine;

// Attach this script to shader-less Text objects to disable lighting on them.
[AddComponentMenu("Investor Wars/Game/ui/3dui/textShader")]
public class textShader : MonoBehaviour
{
    void Start()
    {
        // Shader.Find can only find shaders that are included in the build.
        GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Text");
    }
}
