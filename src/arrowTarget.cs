using UnityEngine;

[AddComponentMenu("Investor Wars/Game/map/arrowTarget")]
/// <summary>
/// IW--handle click events for arrow Target objects for waypoint path building
/// </summary>
public class arrowTarget : MonoBehaviour {

    public delegate void VoidDelegate(int index);
    public VoidDelegate     onSelectClick;

    private int             m_atPathIdx = 0;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Unity calls this only when the mouse is pressed and released over the same collider, so a
    /// drag off the marker sends no selection.
    /// </summary>
    void OnMouseUpAsButton() {
        // With no listener attached the click is ignored.
        if (onSelectClick != null)
            onSelectClick(m_atPathIdx);
    }

    /// <summary>
    /// Defaults to 0 until set, so an unassigned marker reports the first path step.
    /// </summary>
    public int pathIndex {
        get { return m_atPathIdx; }
        set { m_atPathIdx = value; }
    }
}
