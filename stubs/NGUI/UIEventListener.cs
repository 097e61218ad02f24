// Stand-in for NGUI's UIEventListener (NGUI is not available here): delegates called by the NGUI
// event messages (OnClick, OnPress ...) that reach its GameObject.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (enabled && onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (enabled && onPress != null) onPress(gameObject, isPressed); }

    /// <summary>The listener on go, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
