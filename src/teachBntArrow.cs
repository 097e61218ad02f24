/*
 * Moves this object onto another object's position, then shifts it in local space by half a given
 * height.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/global/ui/teachBntArrow")]
public class teachBntArrow : MonoBehaviour {

	void Start () {
        
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Below the target it turns 180 degrees about z; integer division makes height 101 shift by 50
    /// + 40 = 90.
    /// </summary>
    public void attachon(GameObject attachGO, int height, bool isOnTop = true) {
        transform.position = attachGO.transform.position;
        if (isOnTop) {
            transform.localRotation = Quaternion.Euler(Vector3.zero);
            transform.localPosition += new Vector3(0f, height / 2 + 40, 0f);
        } else {
            transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
            transform.localPosition -= new Vector3(0f, height / 2 + 40, 0f);
        }
    }

    /// <summary>
    /// Keeps the current rotation and adds no 40 margin.
    /// </summary>
    public void attachon(GameObject attachGO, int height, Vector3 offset) {
        transform.position = attachGO.transform.position;
        transform.localPosition += new Vector3(0f, height / 2, 0f) + offset;
    }
}
