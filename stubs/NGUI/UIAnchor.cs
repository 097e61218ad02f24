// Stand-in for NGUI's UIAnchor (NGUI is not available here): keeps the anchor settings scripts
// change. With no screen to lay out against it moves nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public GameObject container;
    public Vector2 pixelOffset = Vector2.zero;
}
