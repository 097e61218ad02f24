/*
 * Shows a sell dialog for one building. showWg fills in the building icon, its cost at the current
 * level and the land cost, with the land ticked. Clicking the land icon toggles whether the land
 * is sold too and updates the total. OK sends the choice to the main game logic, and Cancel
 * returns to the previous control panel. initWg must run before showWg so the children are cached
 * and the three clicks are hooked.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/buildingSellSelectWg")] 
public class buildingSellSelectWg : MonoBehaviour {
    GameObject m_landSelect;
    GameObject m_buildingIcon;
    UILabel m_buildingPrice;
    UILabel m_landPrice;
    UILabel m_totalPrice;
    buildingCtrl m_curBdCtrl;
    PL_CTRL_TYPE m_plCtrlType;

    public void initWg()
    {
        globalObject.addUIEventListenerOnClick(transform.FindChild("landicon").gameObject, onBtnClick);
        globalObject.addUIEventListenerOnClick(transform.FindChild("btnOK").gameObject, onBtnClick);
        globalObject.addUIEventListenerOnClick(transform.FindChild("btnCancel").gameObject, onBtnClick);

        m_buildingIcon = transform.FindChild("buildicon").gameObject;
        m_buildingPrice = transform.FindChild("buildicon").FindChild("cost").GetComponent<UILabel>();
        m_landPrice = transform.FindChild("landicon").FindChild("cost").GetComponent<UILabel>();
        m_totalPrice = transform.FindChild("totalPrice").GetComponent<UILabel>();
        m_landSelect = transform.FindChild("landicon").FindChild("select").gameObject;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Dispatches on the clicked object's name, which matches the three children hooked in initWg.
    /// </summary>
    void onBtnClick(GameObject btn)
    {
        switch (btn.name) 
        {
            case "landicon":
                NGUITools.SetActive(m_landSelect, !m_landSelect.activeSelf);
                if (m_landSelect.activeSelf)
                {
                    // The total includes the land when it is ticked: a building cost of 300 plus
                    // land at 200 gives 500, and without the land it is 300.
                    m_totalPrice.text = (m_curBdCtrl.info.cost[m_curBdCtrl.curLevel] + m_curBdCtrl.blockOn.landCost).ToString();
                }
                else 
                {
                    m_totalPrice.text = m_curBdCtrl.info.cost[m_curBdCtrl.curLevel].ToString();
                }
                break;
            case "btnOK":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);
                // Passes whether the land is ticked; DontRequireReceiver means no error is raised
                // if nothing handles onSellCurBuilding.
                globalObject.Instance.mainGameLogic.SendMessage("onSellCurBuilding", m_landSelect.activeSelf,SendMessageOptions.DontRequireReceiver);
                NGUITools.SetActive(gameObject, false);
                break;
            case "btnCancel":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL, 0);
                // The control type stored by showWg decides which panel comes back.
                globalObject.Instance.mainGameLogic.showPlCtrlActAfterWg(m_plCtrlType);
                NGUITools.SetActive(gameObject, false);
                break;
        
        }
    }

    public void showWg(buildingCtrl bdCtrl, PL_CTRL_TYPE curPlCtrlType) 
    {
        m_curBdCtrl = bdCtrl;
        m_plCtrlType = curPlCtrlType;
        m_buildingIcon.GetComponent<UISprite>().spriteName = bdCtrl.info.icon;
        m_buildingPrice.text = bdCtrl.info.cost[bdCtrl.curLevel].ToString();
        m_landPrice.text = bdCtrl.blockOn.landCost.ToString();
        m_totalPrice.text = (bdCtrl.info.cost[bdCtrl.curLevel] + bdCtrl.blockOn.landCost).ToString();
        NGUITools.SetActive(gameObject, true);
        // The land starts ticked, matching the total above, which already includes the land cost.
        NGUITools.SetActive(m_landSelect, true);
    }
}
