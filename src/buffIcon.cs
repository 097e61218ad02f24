/*
 * Holds what a single buff icon shows and keeps its UISprite in step. Assigning a trick card or
 * destiny info switches the sprite to that info's icon name, and setting the type to SPECIIALSKILL
 * switches it to a fixed special sprite.
 */
using UnityEngine;

/// 單一技能buff顯示
[UnityEngine.AddComponentMenu("Investor Wars/Game/ui/buffIcon")] 
public class buffIcon : MonoBehaviour {

    //標記當前使用那個類型
    ICON_TYPE m_buffType;
    public trickCardInfo cardinfo 
    {
        set 
        {
            m_cardinfo = value;
            // Assigning null clears the stored info but leaves the current sprite unchanged.
            if (m_cardinfo != null)
            {
                this.gameObject.GetComponent<UISprite>().spriteName = m_cardinfo.bufIconName;
            }
        }
        get
        {
            return m_cardinfo;
        }
    }

    trickCardInfo m_cardinfo;
    destinyInfo m_destinyinfo;
    public destinyInfo destinyinfo 
    {
        set
        {
            m_destinyinfo = value;
            if (m_destinyinfo != null)
            {
                this.gameObject.GetComponent<UISprite>().spriteName = m_destinyinfo.bufIconName;
            }
        }
        get 
        {
            return m_destinyinfo;
        }
    }

    public ICON_TYPE buffType 
    {
        set 
        {
            m_buffType = value;
            if (m_buffType == ICON_TYPE.SPECIIALSKILL) 
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "bufficon_special";
            }
        }
        get 
        {
            return m_buffType;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void init() 
    {
        // TYPE_MAX marks the icon as an empty slot that buffIconGridWg may fill.
        buffType = ICON_TYPE.TYPE_MAX;
    }
}
