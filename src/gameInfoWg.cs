/*
 * Drives the in-game heads-up display for two player slots, index 0 and 1. It shows cash and skill
 * points that count toward new values, plus nicknames, faces, rank badges, card-ban icons, steps
 * and turns left, a date label, a marquee, slide-in word banners and a special-skill button on
 * slot 0's face. initWg must run first, because it looks up every child object and caches the
 * positions the other methods rely on. Setters store a target and start a 0.6 s delay, after which
 * Update steps the shown numbers toward the targets each frame and restarts the first-place badge
 * flash at random intervals.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/gameInfoWg")]
public class gameInfoWg : MonoBehaviour
{
    GameObject[] m_roleRoundTurn;
    GameObject[] m_roleRank;

    GameObject[] m_plInfoWg;
    GameObject[] m_roleFace;

    GameObject m_hudTextAsset;
    GameObject m_hudTextSkill;
    GameObject m_specialskillFire;
    GameObject m_specialskillWord;
    GameObject m_specialskillGoldFrm;

    UILabel[] m_cashPts;
    UILabel[] m_skillPts;
    UILabel[] m_nickName;
    UILabel m_footStepLeftNum;
    UILabel m_turnLeftNum;

    UILabel m_dateTime;

    Vector3[] m_wordGameStartPos;
    Vector3[] m_wordTurnOverPos;

    /// <summary>
    /// Shown cash per slot and the value it is counting toward. Update closes the gap once the
    /// delay timer fires, and setRoleCash with isDirect makes the two equal at once.
    /// </summary>
    int[] m_plAssetCurrent = new int[2];
    int[] m_plAssetTarget = new int[2];

    int[] m_plSkillCurrent = new int[2];
    int[] m_plSkillTarget = new int[2];

    uint m_footStepLeft;
    uint m_turnStepLeft;

    /// <summary>
    /// Time.time after which Update starts counting the shown numbers toward their targets, and 0
    /// means no count is pending. Each timer covers both slots.
    /// </summary>
    float m_assetNumDelayTimer;
    float m_skillNumDelayTimer;

    /// <summary>
    /// Next time the first-place badge animation restarts. It stays 0 until a badge first slides in
    /// showing first place.
    /// </summary>
    float m_rankFlashTimer;

    marquee m_marquee;

    /// <summary>
    /// Caches every child widget by its path under this object and puts each display into its
    /// starting state. Call it once before any other method, because every field it fills is
    /// otherwise null. It reads the selected role from globalObject to set the special-skill
    /// frame's atlas and sprite.
    /// </summary>
    public void initWg()
    {
        int i = 0;

        m_marquee = transform.FindChild("marquee").GetComponent<marquee>();

        m_plInfoWg = new GameObject[2];
        m_roleFace = new GameObject[2];
        for (i = 0; i < m_plInfoWg.Length; i++)
        {
            m_plInfoWg[i] = transform.FindChild("plInfo_wg" + i).gameObject;

            m_roleFace[i] = m_plInfoWg[i].transform.FindChild("head").gameObject;

            // TYPE_MAX hides all four card-ban icons for the slot.
            showCardUseBarred(i, TRICK_CARD_TYPE.TYPE_MAX, false);
        }

        m_footStepLeftNum = transform.FindChild("stepLeft").FindChild("num").GetComponent<UILabel>();
        m_turnLeftNum = transform.FindChild("gameTime_wg").FindChild("bg").FindChild("timeLeftBG").FindChild("num").GetComponent<UILabel>();

        m_dateTime = transform.FindChild("gameTime_wg").FindChild("bg").FindChild("dateTime").GetComponent<UILabel>();

        m_cashPts = new UILabel[2];
        for (i = 0; i < m_cashPts.Length; i++ )
        {
            m_cashPts[i] = m_plInfoWg[i].transform.FindChild("pl_asset").FindChild("num").GetComponent<UILabel>();
        }

        m_skillPts = new UILabel[2];
        for (i = 0; i < m_skillPts.Length; i++)
        {
            m_skillPts[i] = m_plInfoWg[i].transform.FindChild("pl_skillPts").FindChild("num").GetComponent<UILabel>();
        }

        m_nickName = new UILabel[2];
        for (i = 0; i < m_nickName.Length; i++)
        {
            m_nickName[i] = m_plInfoWg[i].transform.FindChild("nickname").GetComponent<UILabel>();
        }

        m_specialskillFire = m_roleFace[0].transform.FindChild("fire").gameObject;
        m_specialskillWord = m_roleFace[0].transform.FindChild("special").gameObject;
        m_specialskillGoldFrm = m_roleFace[0].transform.FindChild("goldFrame").gameObject;
        // Clicking the gold frame casts the special skill. The frame, fire and word all start
        // hidden.
        globalObject.addUIEventListenerOnClick(m_specialskillGoldFrm, onSpecialSkillCast);

        m_specialskillGoldFrm.GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[characters.infos[globalObject.Instance.plSelRoleIdx].atlasIdx];
        m_specialskillGoldFrm.GetComponent<UISprite>().spriteName = characters.infos[globalObject.Instance.plSelRoleIdx].skillFrmSprite;

        activePlayerSpecialSkill(false);

        m_roleRoundTurn = new GameObject[2];
        m_roleRoundTurn[0] = transform.FindChild("roundTurn").FindChild("playerTurns").gameObject;
        m_roleRoundTurn[1] = transform.FindChild("roundTurn").FindChild("enemyTurns").gameObject;

        m_roleRank = new GameObject[2];
        for (i = 0; i < m_roleRank.Length; i++ )
        {
            m_roleRank[i] = m_plInfoWg[i].transform.FindChild("rank").gameObject;
            NGUITools.SetActive(m_roleRank[i], false);
        }

        // Each banner letter's layout position is saved, and the letter is then parked 1280 units
        // to the right, off screen. runSlideWords later tweens it back by child order, so the
        // saved index must match the enumeration order.
        Transform wordsTrans = transform.FindChild("gameStart_wg");
        m_wordGameStartPos = new Vector3[wordsTrans.childCount];
        i = 0;
        foreach (Transform child in wordsTrans) {
            m_wordGameStartPos[i] = child.localPosition;
            child.localPosition = m_wordGameStartPos[i] + new Vector3(1280, 0, 0);
            i++;
        }

        i = 0;
        Transform wordsTrans2 = transform.FindChild("turnOver_wg");
        m_wordTurnOverPos = new Vector3[wordsTrans2.childCount];
        foreach (Transform child in wordsTrans2)
        {
            m_wordTurnOverPos[i] = child.localPosition;
            child.localPosition = m_wordTurnOverPos[i] + new Vector3(1280, 0, 0);
            i++;
        }

        // With enemyIdx 0 the second player's panel is hidden, but its background width is still
        // read below to size the marquee.
        if (globalObject.Instance.mapStageInfo.enemyIdx == 0) {
            NGUITools.SetActive(m_plInfoWg[1], false);
        }

        // The marquee fills the width left between the second panel's background and the game-time
        // box, less 16. For example, UIWidth 1280 with widths 300 and 200 gives 764, a clip region
        // 776 wide and a text area 696 wide.
        int marqueeW = (int)globalObject.UIWidth - m_plInfoWg[1].transform.FindChild("bg").GetComponent<UIWidget>().width -
            transform.FindChild("gameTime_wg/bg").GetComponent<UIWidget>().width - 16;
        m_marquee.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, marqueeW + 12, 50);
        m_marquee.transform.GetComponent<UISprite>().width = marqueeW;
        m_marquee.transform.FindChild("infoText").GetComponent<UIWidget>().width = marqueeW - 68;
        m_marquee.GetComponent<UIPanel>().alpha = 1.0f;

        // When either turn bar finishes growing, its tween calls onPlayRoleRoundTurnAniFinished on
        // the main game logic object.
        foreach (GameObject x in m_roleRoundTurn) {
            x.GetComponent<TweenHeight>().eventReceiver = globalObject.Instance.mainGameLogic.gameObject;
            x.GetComponent<TweenHeight>().callWhenFinished = "onPlayRoleRoundTurnAniFinished";

            NGUITools.SetActive(x, false);
        }

        // This is set through the property so the label also reads 0. The step panel stays fully
        // transparent until showFootStepLeft makes it visible.
        footStepLeft = 0;

        transform.FindChild("stepLeft").GetComponent<UISprite>().alpha = 0;

        // Both counters start at 0 with current equal to target, so Update has nothing to count.
        for (i = 0; i < m_plAssetCurrent.Length; i++) {
            m_plAssetCurrent[i] = 0;
            m_cashPts[i].text = m_plAssetCurrent[i].ToString();
        }
        for (i = 0; i < m_plAssetCurrent.Length; i++) {
            m_plSkillCurrent[i] = 0;
            m_skillPts[i].text = m_plSkillCurrent[i].ToString();
        }
        for (i = 0; i < m_plAssetTarget.Length; i++) {
            m_plAssetTarget[i] = 0;
        }
        for (i = 0; i < m_plSkillTarget.Length; i++) {
            m_plSkillTarget[i] = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Counting runs only after the delay set by setRoleCash has passed. A gap larger than 3
        // shrinks by a third of itself each frame, using integer division, and smaller gaps shrink
        // by 1. Counting from 0 toward 100, the shown values go 33, 55, 70, 80, 86, 90, 93, 95,
        // 96, 97, then one at a time to 100.
        if (m_assetNumDelayTimer != 0 && Time.time > m_assetNumDelayTimer) {
            for (int i = 0; i < m_plAssetCurrent.Length; i++) {
                if (m_plAssetCurrent[i] != m_plAssetTarget[i]) {
                    if (m_plAssetTarget[i] - m_plAssetCurrent[i] > 3 ||
                        m_plAssetTarget[i] - m_plAssetCurrent[i] < -3)
                    {
                        m_plAssetCurrent[i] = (int)Mathf.MoveTowards(m_plAssetCurrent[i], m_plAssetTarget[i],
                            Mathf.Abs((m_plAssetTarget[i] - m_plAssetCurrent[i])/3));
                    }
                    else
                    {
                        m_plAssetCurrent[i] = (int)Mathf.MoveTowards(m_plAssetCurrent[i], m_plAssetTarget[i], 1);
                    }
                    
                    // A negative balance is shown in red as its absolute value after a text
                    // prefix, not with a minus sign.
                    if (m_plAssetCurrent[i] < 0) {
                        m_cashPts[i].color = new Color(1, 0, 0); m_cashPts[i].text = "貸款 " + Mathf.Abs(m_plAssetCurrent[i]).ToString();
                    } else {
                        m_cashPts[i].color = new Color(1, 1, 1); m_cashPts[i].text = m_plAssetCurrent[i].ToString();
                    }
                    // The delay timer is shared, so counting stops only once both players have
                    // reached their targets.
                    if (m_plAssetCurrent[0] == m_plAssetTarget[0] && m_plAssetCurrent[1] == m_plAssetTarget[1]) {
                        m_assetNumDelayTimer = 0;
                    }
                }
            }
        }
        // Skill points count the same way as cash. Negative values turn the label red, and others
        // turn it gold.
        if (m_skillNumDelayTimer != 0 && Time.time > m_skillNumDelayTimer) {
            for (int i = 0; i < m_plSkillCurrent.Length; i++) {
                if (m_plSkillCurrent[i] != m_plSkillTarget[i]) {
                    if (m_plSkillTarget[i] - m_plSkillCurrent[i] > 3 ||
                        m_plSkillTarget[i] - m_plSkillCurrent[i] < -3) {
                        m_plSkillCurrent[i] = (int)Mathf.MoveTowards(m_plSkillCurrent[i], m_plSkillTarget[i],
                            Mathf.Abs((m_plSkillTarget[i] - m_plSkillCurrent[i])/3));
                    }
                    else
                    {
                        m_plSkillCurrent[i] = (int)Mathf.MoveTowards(m_plSkillCurrent[i], m_plSkillTarget[i], 1);
                    }
                    
                    if (m_plSkillCurrent[i] < 0) { m_skillPts[i].color = new Color(1, 0, 0); } else { m_skillPts[i].color = new Color32(255, 192, 2, 255); }
                    m_skillPts[i].text = m_plSkillCurrent[i].ToString();
                    if (m_plSkillCurrent[0] == m_plSkillTarget[0] && m_plSkillCurrent[1] == m_plSkillTarget[1]) {
                        m_skillNumDelayTimer = 0;
                    }
                }
            }
        }

        // Restarts the sprite animation of the first badge that currently shows a first-place
        // sprite. It then re-arms for another 3.3 to 9.5 s, so the flash repeats at random
        // intervals.
        if (m_rankFlashTimer != 0 && Time.time > m_rankFlashTimer) {
            foreach (GameObject x in m_roleRank) {
                if (x.GetComponent<UISprite>().spriteName.IndexOf("playerrank_1st") != -1) {
                    x.GetComponent<UISpriteAnimation>().Reset();
                    break;
                }
            }
            m_rankFlashTimer = Time.time + Random.Range(3.3f, 9.5f);
        }
    }

    /// <summary>
    /// Hides the gold frame first so the skill cannot be clicked twice. It then asks the main logic
    /// to enter ASK_ROLE_SPECIAL_SKILL with no delay.
    /// </summary>
    void onSpecialSkillCast(GameObject obj) {
        enablePlayerSpecialSkill(false);

        globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.ASK_ROLE_SPECIAL_SKILL, 0.0f);
    }
    /// <summary>
    /// Shows the full special-skill display only while the leading role is the one acting, its
    /// restTimes is 0 or less, and it has at least 100 skill points.
    /// </summary>
    public void checkAndActivePlayerSpecialSkill() {
        if (globalObject.Instance.leadingRole == roleBase.curActRole) {
            if (roleBase.curActRole.restTimes > 0)
            {
                return;
            }

            if (roleBase.curActRole.specialSkillPt >= 100) {
                activePlayerSpecialSkill(true);
            }
        }
    }
    public void activePlayerSpecialSkill(bool isActive) {
        NGUITools.SetActive(m_specialskillFire, isActive);
        NGUITools.SetActive(m_specialskillWord, isActive);
        NGUITools.SetActive(m_specialskillGoldFrm, isActive);
    }
    /// <summary>
    /// Unlike the check above, this ignores restTimes and only shows the clickable gold frame
    /// again.
    /// </summary>
    public void checkAndEnablePlayerSpecialSkill() {
        if (globalObject.Instance.leadingRole == roleBase.curActRole &&
            roleBase.curActRole.specialSkillPt >= 100) {
            enablePlayerSpecialSkill(true);
        }
    }
    public void enablePlayerSpecialSkill(bool isEnable) {
        NGUITools.SetActive(m_specialskillGoldFrm, isEnable);
    }

    /// <summary>
    /// The bar is set to height 0 before playing so the TweenHeight always grows it from nothing.
    /// idx 0 is the player bar and idx 1 is the enemy bar.
    /// </summary>
    public void playRoleRoundTurnAni(int idx) {
        NGUITools.SetActive(m_roleRoundTurn[idx], true);
        m_roleRoundTurn[idx].GetComponent<TweenHeight>().Reset();
        m_roleRoundTurn[idx].GetComponent<UISprite>().height = 0;
        m_roleRoundTurn[idx].GetComponent<TweenHeight>().PlayForward();
    }
    /// <summary>
    /// Toggles the ban icon for one card type on slot wgIdx. Any card type not listed leaves the
    /// icons unchanged.
    /// </summary>
    public void showCardUseBarred(int wgIdx, TRICK_CARD_TYPE cdType, bool isShow = true) {
        switch (cdType) {
            case TRICK_CARD_TYPE.ATTACK:
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("attackNO").gameObject, isShow);
                break;
            case TRICK_CARD_TYPE.MANAGE:
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("manageNO").gameObject, isShow);
                break;
            case TRICK_CARD_TYPE.MOVE:
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("moveNO").gameObject, isShow);
                break;
            case TRICK_CARD_TYPE.DEFENCE:
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("defenceNO").gameObject, isShow);
                break;
            case TRICK_CARD_TYPE.TYPE_MAX:
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("attackNO").gameObject, isShow);
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("manageNO").gameObject, isShow);
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("moveNO").gameObject, isShow);
                NGUITools.SetActive(m_plInfoWg[wgIdx].transform.FindChild("cardNoUse").FindChild("defenceNO").gameObject, isShow);
                break;
        }
    
    }
    /// <summary>
    /// Tweens each letter of the named banner by child order, using the positions saved in initWg.
    /// Sliding in moves a letter from 1280 units right of its place to its place, and sliding out
    /// moves it from its place to 1280 units left. A container name other than the two known ones
    /// tweens nothing.
    /// </summary>
    public void runSlideWords(string container, bool slideIn) {
        Transform wordsTrans = transform.FindChild(container);

        int i = 0;

        int containerIdx = -1;
        switch (container) { case "gameStart_wg": containerIdx = 0; break; case "turnOver_wg": containerIdx = 1; break;
        }

        if (slideIn) {
            foreach (Transform child in wordsTrans) {
                if (containerIdx == 0) {
                    child.GetComponent<TweenPosition>().from = m_wordGameStartPos[i] + new Vector3(1280, 0, 0);
                    child.GetComponent<TweenPosition>().to = m_wordGameStartPos[i];
                    child.GetComponent<TweenPosition>().Reset();
                    child.GetComponent<TweenPosition>().Play(true);
                }
                if (containerIdx == 1) {
                    child.GetComponent<TweenPosition>().from = m_wordTurnOverPos[i] + new Vector3(1280, 0, 0);
                    child.GetComponent<TweenPosition>().to = m_wordTurnOverPos[i];
                    child.GetComponent<TweenPosition>().Reset();
                    child.GetComponent<TweenPosition>().Play(true);
                }
                i++;
            }
        } else {
            foreach (Transform child in wordsTrans) {
                if (containerIdx == 0) {
                    child.GetComponent<TweenPosition>().from = m_wordGameStartPos[i];
                    child.GetComponent<TweenPosition>().to = m_wordGameStartPos[i] - new Vector3(1280, 0, 0);
                    child.GetComponent<TweenPosition>().Reset();
                    child.GetComponent<TweenPosition>().Play(true);
                }
                if (containerIdx == 1) {
                    child.GetComponent<TweenPosition>().from = m_wordTurnOverPos[i];
                    child.GetComponent<TweenPosition>().to = m_wordTurnOverPos[i] - new Vector3(1280, 0, 0);
                    child.GetComponent<TweenPosition>().Reset();
                    child.GetComponent<TweenPosition>().Play(true);
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Showing is instant by setting alpha to 1, and hiding replays the TweenAlpha from its start.
    /// </summary>
    public void showFootStepLeft(bool isShow = true) { if (isShow) { transform.FindChild("stepLeft").GetComponent<UISprite>().alpha = 1; } else { transform.FindChild("stepLeft").GetComponent<TweenAlpha>().Reset(); transform.FindChild("stepLeft").GetComponent<TweenAlpha>().Play(true); } }
    /// <summary>
    /// With isDirect the value is set on the spot and the shared timer is cleared, which also halts
    /// any count still running for the other slot. Otherwise only the target changes, a floating
    /// delta is shown and counting starts 0.6 s later. A value equal to the shown one does nothing.
    /// </summary>
    public void setRoleCash(int order, int cash, bool isDirect = false) {
        if (isDirect)
        {
            m_assetNumDelayTimer = 0;
            m_plAssetCurrent[order] = cash;
            m_plAssetTarget[order] = cash;
            if (m_plAssetCurrent[order] < 0) {
                m_cashPts[order].color = new Color(1, 0, 0); m_cashPts[order].text = "貸款 " + Mathf.Abs(m_plAssetCurrent[order]).ToString();
            } else {
                m_cashPts[order].color = new Color(1, 1, 1); m_cashPts[order].text = m_plAssetCurrent[order].ToString();
            }
        } else {
            m_plAssetTarget[order] = cash;
            if (m_plAssetCurrent[order] != m_plAssetTarget[order])
            {
                // Only one floating cash delta exists at a time, so the previous one is destroyed
                // before a new one is added under the cash label.
                if (m_hudTextAsset) { NGUITools.Destroy(m_hudTextAsset);}
                m_hudTextAsset = NGUITools.AddChild(
                    m_cashPts[order].gameObject, globalObject.Instance.hudTextTemp);
                m_hudTextAsset.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
                m_hudTextAsset.GetComponent<UIWidget>().depth = 999;
                // The delta is the target minus the shown value. Shown 500 with a new value of 350
                // gives a red -150, and a new value of 700 gives a cyan +200.
                if (m_plAssetCurrent[order] > m_plAssetTarget[order])
                {
                    m_hudTextAsset.GetComponent<UILabel>().color = Color.red;
                    m_hudTextAsset.GetComponent<UILabel>().text = (m_plAssetTarget[order] - m_plAssetCurrent[order]).ToString();
                }
                else
                {
                    m_hudTextAsset.GetComponent<UILabel>().color = Color.cyan;
                    m_hudTextAsset.GetComponent<UILabel>().text = "+" + (m_plAssetTarget[order] - m_plAssetCurrent[order]).ToString();
                }

                m_assetNumDelayTimer = Time.time + 0.6f;

                //动画淡入淡出
                m_hudTextAsset.GetComponent<TweenScale>().Reset();
                m_hudTextAsset.GetComponent<TweenPosition>().Reset();
                m_hudTextAsset.GetComponent<TweenAlpha>().Reset();
                m_hudTextAsset.GetComponent<TweenScale>().Play(true);
                m_hudTextAsset.GetComponent<TweenPosition>().Play(true);
                m_hudTextAsset.GetComponent<TweenAlpha>().Play(true);
            }
        }
    }
    /// <summary>
    /// Follows the same flow as setRoleCash but for skill points, with its own floating text and
    /// its own timer.
    /// </summary>
    public void setRoleSkill(int order, int skill, bool isDirect = false) {
        if (isDirect) {
            m_skillNumDelayTimer = 0;
            m_plSkillCurrent[order] = skill;
            m_plSkillTarget[order] = skill;
            m_skillPts[order].text = m_plSkillCurrent[order].ToString();
        } else {
            m_plSkillTarget[order] = skill;
            if (m_plSkillCurrent[order] != m_plSkillTarget[order]) {
                if (m_hudTextSkill)
                {
                    NGUITools.Destroy(m_hudTextSkill);
                }
                m_hudTextSkill = NGUITools.AddChild(
                    m_skillPts[order].gameObject, globalObject.Instance.hudTextTemp);
                m_hudTextSkill.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
                if (m_plSkillCurrent[order] > m_plSkillTarget[order]) {
                    m_hudTextSkill.GetComponent<UILabel>().color = Color.red;
                    m_hudTextSkill.GetComponent<UILabel>().text = (m_plSkillTarget[order] - m_plSkillCurrent[order]).ToString();
                } else {
                    m_hudTextSkill.GetComponent<UILabel>().color = Color.cyan;
                    m_hudTextSkill.GetComponent<UILabel>().text = "+" + (m_plSkillTarget[order] - m_plSkillCurrent[order]).ToString();
                }

                m_skillNumDelayTimer = Time.time + 0.6f;

                //动画淡
                m_hudTextSkill.GetComponent<TweenScale>().Reset();
                m_hudTextSkill.GetComponent<TweenPosition>().Reset();
                m_hudTextSkill.GetComponent<TweenAlpha>().Reset();
                m_hudTextSkill.GetComponent<TweenScale>().Play(true);
                m_hudTextSkill.GetComponent<TweenPosition>().Play(true);
                m_hudTextSkill.GetComponent<TweenAlpha>().Play(true);
            }
        }
    }
    public void setRoleNickname(int order, string nickname) { m_nickName[order].text = nickname; }

    /// <summary>
    /// Callback named in changeRoleRank for the slide-in tween. A first-place badge starts its
    /// sprite animation and arms the Update flash 0.6 to 1.0 s later.
    /// </summary>
    void onRankMoveFinish(TweenPosition twPos) {
        twPos.enabled = false;
        if (twPos.gameObject.GetComponent<UISprite>().spriteName.IndexOf("playerrank_1st") != -1) {
            m_rankFlashTimer = Time.time + Random.Range(0.6f, 1.0f);
            twPos.gameObject.GetComponent<UISpriteAnimation>().enabled = true;
        }
    }

    /// <summary>
    /// rankTo 1 or 2 picks the badge sprite, and other values keep the current one. rankFrom 0
    /// marks a badge's first appearance, which slides in and then reports to onRankMoveFinish. A
    /// change between ranks instead plays a scale pop, with the sprite animation running only for
    /// first place.
    /// </summary>
    public void changeRoleRank(int roleOrder, int rankFrom, int rankTo) {
        NGUITools.SetActive(m_roleRank[roleOrder], true);

        if (rankTo == 1) {
            m_roleRank[roleOrder].GetComponent<UISprite>().spriteName = "playerrank_1st01";
        } if (rankTo == 2) {
            m_roleRank[roleOrder].GetComponent<UISprite>().spriteName = "playerrank_2nd";
        }

        if (rankFrom == 0) {
            m_roleRank[roleOrder].GetComponent<TweenPosition>().enabled =true;
            m_roleRank[roleOrder].GetComponent<TweenPosition>().Reset();
            m_roleRank[roleOrder].GetComponent<TweenPosition>().PlayForward();
            m_roleRank[roleOrder].GetComponent<TweenPosition>().callWhenFinished = "onRankMoveFinish";
            m_roleRank[roleOrder].GetComponent<TweenPosition>().eventReceiver = gameObject;
        } else {
            if (rankTo == 1) {
                m_roleRank[roleOrder].GetComponent<UISpriteAnimation>().enabled = true;
            } else {
                m_roleRank[roleOrder].GetComponent<UISpriteAnimation>().enabled = false;
            }
            m_roleRank[roleOrder].GetComponent<TweenScale>().enabled = true;
            m_roleRank[roleOrder].GetComponent<TweenScale>().Reset();
            m_roleRank[roleOrder].GetComponent<TweenScale>().PlayForward();
        }
    }
    public void addMarqueeText(string marqueeText, bool forcePlay) {
        m_marquee.addText(marqueeText, forcePlay);
    }

    /// <summary>
    /// Works depth-first, adding depthAdd to every UIWidget in the subtree, including trans itself.
    /// </summary>
    void changeDepthRecursively(Transform trans, int depthAdd) {
        if (trans.GetComponent<UIWidget>() != null)
        {
            trans.GetComponent<UIWidget>().depth += depthAdd;
        }
        foreach (Transform child in trans)
        {
            changeDepthRecursively(child, depthAdd);
        }
    }
    /// <summary>
    /// Raises all widgets under the slot panel's children by 900 depth, or lowers them by 900.
    /// Calls must be paired so depths return to their originals, for example 5 to 905 and back to
    /// 5. The panel root's own widget is not changed.
    /// </summary>
    public void movePLInfoTopLevel(int order, bool isTop = true) {
        if (isTop) {
            foreach (Transform child in m_plInfoWg[order].transform) {
                changeDepthRecursively(child, 900);
            }
        } else {
            foreach (Transform child in m_plInfoWg[order].transform) {
                changeDepthRecursively(child, -900);
            }
        }
    }

    public void setPlFace(int order, characterInfo cinfo) {
        m_roleFace[order].GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[cinfo.atlasIdx];
        m_roleFace[order].GetComponent<UISprite>().spriteName = cinfo.faceSpriteName;
    }

    /// <summary>
    /// Turns are grouped four per month. Turn 5 gives month 2 week 1, and turn 8 gives month 2 week
    /// 4 because a remainder of 0 maps to week 4. The label then plays its scale pop.
    /// </summary>
    public int curTurn { set {
        int month = Mathf.CeilToInt(value/4f);
        int week = value % 4;
        if (week == 0)
        {
            week = 4;
        }
        m_dateTime.text = month.ToString() + "月" + week.ToString() + "周";
        m_dateTime.gameObject.GetComponent<TweenScale>().Reset();
        m_dateTime.gameObject.GetComponent<TweenScale>().PlayForward();
    } } 
    /// <summary>
    /// Both setters write the label text, and footStepLeft also replays its scale pop.
    /// </summary>
    public uint turnsLeft { get { return m_turnStepLeft; } set { m_turnStepLeft = value; m_turnLeftNum.text = m_turnStepLeft.ToString(); } }
    public uint footStepLeft { get { return m_footStepLeft; } set { m_footStepLeft = value; m_footStepLeftNum.text = m_footStepLeft.ToString(); m_footStepLeftNum.gameObject.GetComponent<TweenScale>().Reset(); m_footStepLeftNum.gameObject.GetComponent<TweenScale>().PlayForward(); } }
}
