using UnityEngine;

// for some reason, need a invisable card collider to handle the left most card drag event,
// which should be the most one in hand card on the two most tile in direction area.
// the invisable will active/deactive when the left most tile in direction or right most one change.
[AddComponentMenu("Investor Wars/Game/ui/3dui/invisibleCollider")]
public class invisibleCollider : MonoBehaviour {

    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onPress;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
        if (onPress != null)
        {
            onPress(this.gameObject);
        }
    }
}
