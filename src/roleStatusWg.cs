/*
 * Shows a three-page comparison of the two roles in allRolesArr. Page one holds base cash, income,
 * spending and net profit, page two cash, estate values and score, page three title icons. initWg
 * caches every child widget in m_infoItmDict under built keys such as "tb2_it1_data3" (page, item,
 * field). setCurrentInfo looks them up with the same keys, so both methods must follow one naming
 * scheme and initWg must run first. Item 1 on each page is allRolesArr[0] and item 2 is
 * allRolesArr[1]. onToggleBtnPress shows the page whose tab toggle is on, and the close button
 * hides the whole window.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------

/// <summary>
/// 双方角色情报窗口（三个板）。
/// </summary>
[AddComponentMenu("Investor Wars/Game/ui/roleStatusWg")]
public class roleStatusWg : MonoBehaviour {
    //子物品列表
    private Dictionary<string, GameObject> m_infoItmDict = null;
    //关闭按钮
    private GameObject m_btnClose = null;
    //三个页按钮。
    private GameObject[] m_tabBtns = null;
    //三个页面。
    private GameObject[] m_tables = null; 
	// Use this for initialization
	//--------------------------------------------------------------
    public void initWg () {
        // Every lookup here depends on the prefab's child names. FindChild returns null for a
        // missing name, and reading .gameObject from it throws, so the hierarchy is a
        // precondition.
        m_btnClose = transform.FindChild("btnClose").gameObject;
        globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);

        // Tab buttons and pages are paired by index: tabBtn1 with table1, tabBtn2 with table2,
        // tabBtn3 with table3.
        m_tabBtns = new GameObject[3];
        for (int _i = 0; _i < m_tabBtns.Length; _i ++) {
            m_tabBtns[_i] = transform.FindChild("bg").FindChild("tabBtnGrp").FindChild("tabBtn" + (_i + 1).ToString()).gameObject;
        }

        m_tables = new GameObject[3];
        for (int _i = 0; _i < m_tables.Length; _i ++) {
            m_tables[_i] = transform.FindChild("bg").FindChild("table" + (_i + 1).ToString()).gameObject;
            // Only the first page starts visible, matching the first tab.
            if (_i == 0) {
                NGUITools.SetActive(m_tables[_i], true);
            }
            else {
                NGUITools.SetActive(m_tables[_i], false);
            }
        }

        m_infoItmDict = new Dictionary<string, GameObject>();
        //头像。主公称呼。主公排名。
        for (int _i = 1; _i <= m_tables.Length; _i ++) {
            for (int _i2 = 1; _i2 <= 2; _i2 ++) {
                m_infoItmDict.Add("tb" + _i.ToString() + "_it" + _i2.ToString() + "_head", transform.FindChild("bg").FindChild("table" + _i.ToString()).FindChild("item" + _i2.ToString()).FindChild("roleHead").gameObject);
            }
            for (int _i2 = 1; _i2 <= 2; _i2 ++) {
                m_infoItmDict.Add("tb" + _i.ToString() + "_it" + _i2.ToString() + "_nickname", transform.FindChild("bg").FindChild("table" + _i.ToString()).FindChild("item" + _i2.ToString()).FindChild("roleHead").FindChild("nickname").gameObject);
            }
            for (int _i2 = 1; _i2 <= 2; _i2 ++) {
                m_infoItmDict.Add("tb" + _i.ToString() + "_it" + _i2.ToString() + "_rRank", transform.FindChild("bg").FindChild("table" + _i.ToString()).FindChild("item" + _i2.ToString()).FindChild("roleHead").FindChild("rank").gameObject);
            }
            for (int _i2 = 1; _i2 <= 2; _i2 ++) {
                m_infoItmDict.Add("tb" + _i.ToString() + "_it" + _i2.ToString() + "_gRank", transform.FindChild("bg").FindChild("table" + _i.ToString()).FindChild("item" + _i2.ToString()).FindChild("rankInGame").gameObject);
            }
        }
        //第一页，现金，负债，纯利润。
        for (int _i = 1; _i <= 3; _i ++) {
            // Page one has three rows per item, each with a number label and a bar sprite, e.g.
            // "tb1_it2_ls3_bar".
            m_infoItmDict.Add("tb1_it1_ls" + _i.ToString() + "_num", transform.FindChild("bg").FindChild("table1").FindChild("item1").FindChild("list" + _i.ToString()).FindChild("num").gameObject);
            m_infoItmDict.Add("tb1_it1_ls" + _i.ToString() + "_bar", transform.FindChild("bg").FindChild("table1").FindChild("item1").FindChild("list" + _i.ToString()).FindChild("bar").gameObject);
            m_infoItmDict.Add("tb1_it2_ls" + _i.ToString() + "_num", transform.FindChild("bg").FindChild("table1").FindChild("item2").FindChild("list" + _i.ToString()).FindChild("num").gameObject);
            m_infoItmDict.Add("tb1_it2_ls" + _i.ToString() + "_bar", transform.FindChild("bg").FindChild("table1").FindChild("item2").FindChild("list" + _i.ToString()).FindChild("bar").gameObject);
        }
        // Net profit has only a number label, no bar.
        m_infoItmDict.Add("tb1_it1_np_num", transform.FindChild("bg").FindChild("table1").FindChild("item1").FindChild("netProfit").FindChild("num").gameObject);
        m_infoItmDict.Add("tb1_it2_np_num", transform.FindChild("bg").FindChild("table1").FindChild("item2").FindChild("netProfit").FindChild("num").gameObject);
        //第二页，数据。
        for (int _i = 1; _i <= 4; _i ++) {
            // Page two has four data labels per item. setCurrentInfo fills them with cash,
            // building estate, land estate and score, in that order.
            m_infoItmDict.Add("tb2_it1_data" + _i.ToString(), transform.FindChild("bg").FindChild("table2").FindChild("item1").FindChild("dataGrid").FindChild("data" + _i.ToString()).gameObject);
            m_infoItmDict.Add("tb2_it2_data" + _i.ToString(), transform.FindChild("bg").FindChild("table2").FindChild("item2").FindChild("dataGrid").FindChild("data" + _i.ToString()).gameObject);
        }
        //第三页，称号。
        for (int _i = 1; _i <= 6; _i ++) {
            // Page three has six title icons per item, keyed "tb3_it{item}_title1" to "title6".
            m_infoItmDict.Add("tb3_it1_title" + _i.ToString(), transform.FindChild("bg").FindChild("table3").FindChild("item1").FindChild("titleGrid").FindChild("honoraryTitle" + _i.ToString()).gameObject);
            m_infoItmDict.Add("tb3_it2_title" + _i.ToString(), transform.FindChild("bg").FindChild("table3").FindChild("item2").FindChild("titleGrid").FindChild("honoraryTitle" + _i.ToString()).gameObject);
        }
	}

    //---------------------------------------------------------------
    void Start () {
        // Applies only in the main game scene with isScale set: the window shrinks to 0.8 and
        // shifts 30 units right.
        if (globalObject.Instance.mainGameLogic && globalObject.Instance.isScale) {
            transform.localScale = new Vector3(0.8f, 0.8f, 1);
            transform.localPosition = new Vector3(30f, 0f, 0f);
        }
    }

    //--------------------------------------------------------------
    // Update is called once per frame
    void Update () {
    
    }

    //---------------------------------------------------------------
    //绑定事件。
    private void onBtnClick(GameObject btn) {
        // Dispatches on the button name; only the close button is bound to this handler.
        switch (btn.name) {
            case "btnClose": {
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                NGUITools.SetActive(gameObject, false);
                break;
            }
        }
    }

    /// <summary>
    /// Finds the first tab whose UIToggle is on, shows the page with the same index and hides the
    /// others. The click sound plays only when that page was hidden before, so picking the current
    /// tab again is silent. If no toggle is on, nothing changes.
    /// </summary>
    public void onToggleBtnPress() {
        for (int _i = 0; _i < m_tabBtns.Length; _i ++) {
            if (m_tabBtns[_i].GetComponent<UIToggle>().value ) {
                for (int _i2 = 0; _i2 < m_tables.Length; _i2 ++) {
                    if (_i == _i2) {
                        if (m_tables[_i2].activeSelf == false) {
                            NGUITools.SetActive(m_tables[_i2], true);
                            globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                        }
                    }
                    else {
                        NGUITools.SetActive(m_tables[_i2], false);
                    }
                }
                break;
            }
        }
    }

    //---------------------------------------------------------------
    //设置当前情报。
    public void setCurrentInfo() {
        //page 1,2,3
        for (int _i = 1; _i <= m_tables.Length; _i ++) {
            // The headers are refreshed the same way on all three pages. rb is allRolesArr[0] for
            // item 1 and allRolesArr[1] for item 2.
            for (int _i2 = 1; _i2 <= 2; _i2 ++) {
                roleBase rb = globalObject.Instance.mainGameLogic.allRolesArr[_i2 - 1];
                //头像
                if (rb == globalObject.Instance.leadingRole) {
                    m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_head"].GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[characters.infos[globalObject.Instance.plSelRoleIdx].atlasIdx];
                    m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_head"].GetComponent<UISprite>().spriteName = characters.infos[globalObject.Instance.plSelRoleIdx].faceSpriteName;
                }
                else {
                    m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_head"].GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[enemys.infos[globalObject.Instance.mapStageInfo.enemyIdx].atlasIdx];
                    m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_head"].GetComponent<UISprite>().spriteName = enemys.infos[globalObject.Instance.mapStageInfo.enemyIdx].faceSpriteName;
                }
                //称呼
                m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_nickname"].GetComponent<UILabel>().text = rb.nickname;
                //集团内排名
                if (rb.rankInGame == 0) {
                    NGUITools.SetActive(m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_gRank"], false);
                }
                else if (rb.rankInGame == 1){
                    m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_gRank"].GetComponent<UISprite>().spriteName = "playerrank_1st05";
                    NGUITools.SetActive(m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_gRank"], true);
                }
                else if (rb.rankInGame == 2) {
                    m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_gRank"].GetComponent<UISprite>().spriteName = "playerrank_2nd";
                    NGUITools.SetActive(m_infoItmDict["tb" + _i.ToString() + "_it" + _i2.ToString() + "_gRank"], true);
                }
            }
            //整体排名
            m_infoItmDict["tb" + _i.ToString() + "_it" + 1.ToString() + "_rRank"].GetComponent<UILabel>().text = "RANK" + globalObject.Instance.plInfo.rank.ToString();
            // With the line above: item 1's rank text uses plInfo.rank and item 2's uses
            // mapStageInfo.enemyRank, e.g. "RANK3".
            m_infoItmDict["tb" + _i.ToString() + "_it" + 2.ToString() + "_rRank"].GetComponent<UILabel>().text = "RANK" + globalObject.Instance.mapStageInfo.enemyRank.ToString();
        }

        //第一页。
        //基本资金
        m_infoItmDict["tb1_it" + 1.ToString() + "_ls1_num"].GetComponent<UILabel>().text = globalObject.Instance.mapStageInfo.baseCash.ToString();
        // Bars show only the remainder below 10000, scaled to 380 pixels. A baseCash of 12500
        // gives 2500 / 10000 × 380 = 95, and any exact multiple of 10000 gives width 0.
        m_infoItmDict["tb1_it" + 1.ToString() + "_ls1_bar"].GetComponent<UISprite>().width = (int)((globalObject.Instance.mapStageInfo.baseCash % 10000) / 10000f * 380f);
        // Item 2's base cash comes from the stage's enemy value, not from a role object.
        m_infoItmDict["tb1_it" + 2.ToString() + "_ls1_num"].GetComponent<UILabel>().text = globalObject.Instance.mapStageInfo.enemyBaseCash.ToString();
        m_infoItmDict["tb1_it" + 2.ToString() + "_ls1_bar"].GetComponent<UISprite>().width = (int)((globalObject.Instance.mapStageInfo.enemyBaseCash % 10000) / 10000f * 380f);
        // Rows two and three use each role's accumulated income and spending, with the same
        // 10000-remainder bar scaling.
        for (int _i = 1; _i <= 2; _i ++) {
            roleBase rb = globalObject.Instance.mainGameLogic.allRolesArr[_i - 1];
            //报酬
            m_infoItmDict["tb1_it" + _i.ToString() + "_ls2_num"].GetComponent<UILabel>().text = rb.totalIncomeStack.ToString();
            m_infoItmDict["tb1_it" + _i.ToString() + "_ls2_bar"].GetComponent<UISprite>().width = (int)((rb.totalIncomeStack % 10000) / 10000f * 380f);
            //消费
            m_infoItmDict["tb1_it" + _i.ToString() + "_ls3_num"].GetComponent<UILabel>().text = rb.totalSpendStack.ToString();
            m_infoItmDict["tb1_it" + _i.ToString() + "_ls3_bar"].GetComponent<UISprite>().width = (int)((rb.totalSpendStack % 10000) / 10000f * 380f);
            //纯利润
            if (rb.totalIncomeStack >= rb.totalSpendStack) {
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().gradientBottom = new Color(1f, 1f, 1f);
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().gradientTop = Color.yellow;
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().effectColor = new Color32(173, 133, 0, 255);
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().text = (rb.totalIncomeStack - rb.totalSpendStack).ToString();
            }
            else {
                // The shortfall is negated and cast to int: income 800 and spending 1200 give
                // -(1200 - 800) = -400.
                int np = -(int)(rb.totalSpendStack - rb.totalIncomeStack);
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().gradientBottom = Color.red;
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().gradientTop = Color.red;
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().effectColor = Color.red;
                m_infoItmDict["tb1_it" + _i.ToString() + "_np_num"].GetComponent<UILabel>().text = np.ToString();
            }
        }


        //第二页。
        for (int _i = 1; _i <= 2; _i ++) {
            roleBase rb = globalObject.Instance.mainGameLogic.allRolesArr[_i - 1];
            //资金
            UILabel uiLab = m_infoItmDict["tb2_it" + _i.ToString() + "_data1"].GetComponent<UILabel>();
            // Negative cash shows in red as the loan prefix plus its absolute value, e.g. -3000
            // displays the prefix followed by 3000.
            if (rb.cash < 0) {
                uiLab.color = new Color(1f, 0f, 0f);
                uiLab.text = ("貸款 " + Mathf.Abs(rb.cash).ToString());
            }
            else {
                uiLab.color = new Color(1f, 1f, 1f);
                uiLab.text = rb.cash.ToString();
            }
            //建筑物估价。
            uiLab = m_infoItmDict["tb2_it" + _i.ToString() + "_data2"].GetComponent<UILabel>();
            uiLab.text = rb.buildingEstate.ToString();
            //土地估价。
            uiLab = m_infoItmDict["tb2_it" + _i.ToString() + "_data3"].GetComponent<UILabel>();
            uiLab.text = rb.landEstate.ToString();
            //资产估价。
            uiLab = m_infoItmDict["tb2_it" + _i.ToString() + "_data4"].GetComponent<UILabel>();
            // The fourth figure is gameScore, shown in red when negative and white otherwise.
            int finalValue = rb.gameScore;
            if (finalValue < 0) {
                uiLab.color = new Color(1f, 0f, 0f);
            }
            else {
                uiLab.color = new Color(1f, 1f, 1f);
            }
            uiLab.text = finalValue.ToString();
        }

        //第三页。
        for (int _i = 1; _i <= 2; _i ++) {
            // Every title icon on page three is hidden for both items; nothing here turns any of
            // them on.
            for (int _i2 = 1; _i2 <= 6; _i2 ++) {
                NGUITools.SetActive(m_infoItmDict["tb3_it" + _i.ToString() + "_title" + _i2.ToString()], false);
                NGUITools.SetActive(m_infoItmDict["tb3_it" + _i.ToString() + "_title" + _i2.ToString()], false);
            }
        }
    }
}
