// Stand-in for NGUI's UIEventListener (NGUI is not available here): delegates called by the NGUI
// event messages (OnClick, OnPress ...) that reach its GameObject.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public object parameter;

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;
    public VoidDelegate onDragEnd;
    public ObjectDelegate onDrop;

    void OnSubmit() { if (enabled && onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (enabled && onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (enabled && onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (enabled && onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (enabled && onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (enabled && onSelect != null) onSelect(gameObject, selected); }
    void OnScroll(float delta) { if (enabled && onScroll != null) onScroll(gameObject, delta); }
    void OnDragStart() { if (enabled && onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (enabled && onDrag != null) onDrag(gameObject, delta); }
    void OnDragOver() { if (enabled && onDragOver != null) onDragOver(gameObject); }
    void OnDragOut() { if (enabled && onDragOut != null) onDragOut(gameObject); }
    void OnDragEnd() { if (enabled && onDragEnd != null) onDragEnd(gameObject); }
    void OnDrop(GameObject go) { if (enabled && onDrop != null) onDrop(gameObject, go); }

    /// <summary>The listener on go, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
