// Stand-in for NGUI's UICamera (NGUI is not available here). Taps are delivered by UIDriver; this
// keeps only the selected object (the focused input).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
}
