/*
 * Holds a popularity text template and clones it under this object on request; addToTile makes the
 * copy with NGUITools.AddChild and returns it, leaving placement and text to the caller.
 */
using UnityEngine;

//--------------------------------------------------------------

/// <summary>
/// 人气等级显示表物件。
/// </summary>
[AddComponentMenu("Investor Wars/Game/ui/popularValueWg")]
public class popularValueWg : MonoBehaviour {
    //人气等级文本。
    public GameObject m_textPopularTemp = null;

    //--------------------------------------------------------------
    void Awake () {
    
    }

    //--------------------------------------------------------------
    void Start () {

    }

    //--------------------------------------------------------------
    // Update is called once per frame
    void Update () {
    
    }

    //--------------------------------------------------------------
    /// <summary>
    /// 以人气文本模板创建子节点并加到此物件下。
    /// </summary>
    public GameObject addToTile(GameObject tileObj) {
        // Each call creates a new child; nothing is cached or reused between calls.
        return NGUITools.AddChild(this.gameObject, m_textPopularTemp);
    }

    public GameObject textPopularTemp {
        get { return m_textPopularTemp; }
    }
}
