/*
 * Runs one game scene frame by frame. Update dispatches on m_gameStep to a handler for the current
 * step, then checks four timers that hold an absolute Time.time deadline, with 0 meaning disarmed.
 * In teach mode, onTeachSpeakFinish turns each finished tutorial speech into an action: it points
 * the teach arrow at a button, scripts a dice result, or moves the step along. setGameSaveData
 * keeps three static dictionaries of tile, building and role records, and saveGameData writes them
 * as JSON save entries. The file also sets up lightmaps and handles the login reward widget.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class gameScnLogic : MonoBehaviour 
{
    void Update()
    {
        // Escape opens the exit widget only outside teach mode, so the tutorial cannot be left
        // this way.
        if (!globalObject.isTeachMode && Input.GetKeyDown("escape"))
        {
            m_exitGameWg.showWidget(1);
        }
        // Hides the item-pickup animation once it has stopped playing; attachGetItemAniOn shows it
        // and restarts it.
        if (m_getItemAni.activeSelf && !(m_getItemAni.GetComponent<UISpriteAnimation>().isPlaying))
        {
            m_getItemAni.SetActive(false);
        }

        // Exactly one handler runs per frame. GAME_STEP_MAX is the idle state: nothing runs here
        // until a timer below, a callback or another handler sets a new step.
        switch (m_gameStep)
        {
            case GAME_STEP.LOGIN_REWARD:
                runLoginRewardWgShow();
				break;
            case GAME_STEP.INIT_LOAD:
                initLoadMap();
                break;
            case GAME_STEP.INIT_GET_CARD:
				runInitGetCard();
                break;
            case GAME_STEP.INIT_ADD_POPULAR:
				runInitAddPopular();
                break;
            case GAME_STEP.GAME_START:
                runSlideWord("gameStart_wg");
                break;
            case GAME_STEP.ROLE_GET_3CARD:
				runGet3Cards();
                break;
            case GAME_STEP.POPULAR_VALUE_UPDATE:
				runPopularValueUpdate();
                break;
            case GAME_STEP.ENTRY_ROLE_ROUND:
                // Waits until Time.time passes m_delayTimer, then clears the timer so it does not
                // carry into a later round.
                if (Time.time > m_delayTimer)
                {
                    m_delayTimer = 0f;
                    // Resets the acting role's saved actStep to "0" and saves its order as
                    // curActRoleIdx, so the save records which role's round has started.
                    roleBase.curActRole.setRoleSaveData("actStep", "0");
                    globalObject.setSaveData("curActRoleIdx", roleBase.curActRole.order);
                    globalObject.Instance.playSnd(28, 0f);
                    if (globalObject.Instance.isPlayerTurn)
                    {
                        // The turn animation takes 0 on the player's turn and 1 on any other
                        // role's turn.
                        m_uiGameInfoWg.GetComponent<gameInfoWg>().playRoleRoundTurnAni(0);
                    }
                    else
                    {
                        m_uiGameInfoWg.GetComponent<gameInfoWg>().playRoleRoundTurnAni(1);
                    }
					// Parks in the idle step so this entry block runs once per round; the next
					// step has to be set from somewhere else.
					setGameStep(GAME_STEP.GAME_STEP_MAX);
                }
                break;
            case GAME_STEP.RUN_ROLE_ROUND:
                runRoleRound();
                break;
            case GAME_STEP.RUN_ROLE_REST:
                runRoleRest();
                break;
            case GAME_STEP.WAIT_CAMERA_ZOOMIN:
				runCameraZoomin();
                break;
            case GAME_STEP.WAIT_CAMERA_ZOOMOUT:
				runCameraZoomout();
                break;
            case GAME_STEP.ROLE_USE_CARD:
				runRoleUseCard();
                break;
            case GAME_STEP.CARD_USE_ON_ROLE:
				runCardUseOnRole();
                break;
            case GAME_STEP.DEFENCE_CARD_USE_CAUSE_DESTINY:
				runDefenceCardUseCauseDestiny();
                break;
            case GAME_STEP.AFTER_DISASTER:
				runAfterDisaster();
                break;
            case GAME_STEP.DEFENCE_CARD_USE_CAUSE_TRICK:
				runDefenceCardUseCauseTrick();
                break;
            case GAME_STEP.ROLE_GET_CARD:
				runRoleGetCard();
                break;
            case GAME_STEP.ROLE_DROP_CARD:
				runRoleDropCard();
                break;
            case GAME_STEP.ROLE_OPEN_DESTINY:
				runRoleOpenDestiny();
                break;
            case GAME_STEP.RUN_CUR_DESTINY:
				runCurDestiny();
                break;
            case GAME_STEP.ON_ROLE_MOVE_FINISH:
				onCurRoleMoveFinish();
                break;
            case GAME_STEP.AFTER_ROLE_MOVE:
				afterRoleMove();
                break;
            case GAME_STEP.MISSION_COMPLATE:
                runWordMissionComplateEffect();
                break;
            case GAME_STEP.COMBOEFFECT_WORD:
                runWordComboEffect();
                break;
            case GAME_STEP.COMBOEFFECT_BUILDING:
                runBuildingComboEffect();
                break;
            case GAME_STEP.DESTINY_EFFECT_ITEM:
                runDestinyEffectOnItems();
                break;
            case GAME_STEP.TRICK_EFFECT_ITEM:
                runTrickEffectOnItems();
                break;
            case GAME_STEP.TURN_OVER:
                runSlideWord("turnOver_wg");
                break;
            case GAME_STEP.ASSET_WEEK_SUMMARY:
				runAssetWeekSummary();
                break;
            case GAME_STEP.ROLE_INCOME_GET:
				runRoleIcomeGet();
                break;
            case GAME_STEP.ASSET_MONTH_SUMMARY:
				runAssetMonthSummary();
                break;
            case GAME_STEP.NEXT_TURN:
				nextTurn();
                break;
            case GAME_STEP.NEXT_ROLE:
				nextRole();
                break;
            case GAME_STEP.PLAY_ROLE_SPECIAL_SKILL:
				runPlayRoleSpecilaSkill();
				break;
            case GAME_STEP.GAME_FINAL:
				runGameFinal();
				break;
            case GAME_STEP.GAME_STEP_MAX:
                break;
        }

        // Each timer is cleared before it acts, so it fires once. For example, cardDelayThrowDice
        // called at Time.time 10.0 arms 11.0, and the first frame after 11.0 throws the dice.
        if (m_readyFlipCardTimer != 0f && Time.time > m_readyFlipCardTimer)
        {
            m_readyFlipCardTimer = 0f;
            // Flips every card in hand 0, including cards that are inactive.
            foreach (GameObject go in m_cardsInRoleHand[0])
            {
                go.GetComponent<card>().flip(true);
            }
        }
        if (m_popupMsgDisappearTimer != 0f && Time.time > m_popupMsgDisappearTimer)
        {
            m_popupMsgDisappearTimer = 0f;
            // Hides the popup, then calls the after-OK delegate if one is set. It is not cleared
            // here, so it stays until it is overwritten.
            showPopupMsg(false, string.Empty, POPUP_MSG_MODE.ONE_BTN, null, null);
            if (m_delegateFuncAfterOK != null)
            {
                m_delegateFuncAfterOK();
            }
        }
        if (m_delaySetStepTimer != 0f && Time.time > m_delaySetStepTimer)
        {
            m_delaySetStepTimer = 0f;
            // Applies the step stored in m_nextStepAfterDelay, which must be set whenever
            // m_delaySetStepTimer is armed.
            setGameStep(m_nextStepAfterDelay);
        }
        if (m_delayThrowDiceTimer != 0f && Time.time > m_delayThrowDiceTimer)
        {
            m_delayThrowDiceTimer = 0f;
            // Throws one die and passes the stored delegate to be called when the dice stop.
            throwDice(1, m_delayDiceDelegate);
        }
    }
    //使用delay卡后安排的再次throw dice
    public void cardDelayThrowDice(dice.diceStopDelegate dsDelegate)
    {
        // Stores the callback and arms the timer that Update checks. Setting the idle step then
        // stops step handlers from running while the delay passes.
        m_delayDiceDelegate = dsDelegate;
        m_delayThrowDiceTimer = Time.time + 1.0f;

        setGameStep(GAME_STEP.GAME_STEP_MAX);
    }
    /// <summary>
    /// Moves the pickup animation onto go's position and restarts it from its first frame. Update
    /// hides it when it finishes.
    /// </summary>
    public void attachGetItemAniOn(GameObject go)
    {
        m_getItemAni.transform.position = go.transform.position;
        m_getItemAni.SetActive(true);
        m_getItemAni.GetComponent<UISpriteAnimation>().Reset();
    }

    /// <summary>
    /// Does nothing outside teach mode. A null btn hides the arrow. Otherwise btn must have a
    /// UISprite, whose height sizes the arrow, and its collider is enabled if present so the
    /// highlighted button can be clicked.
    /// </summary>
    public void attachteachArrowOn(GameObject btn)
    {
        if (globalObject.isTeachMode)
        {
            if (btn == null)
            {
                NGUITools.SetActive(m_teachArrowOnBtn, false);
                return;
            }
            if (btn.GetComponent<BoxCollider>() != null)
            {
                btn.GetComponent<BoxCollider>().enabled = true;
            }
            m_teachArrowOnBtn.GetComponent<teachBntArrow>().attachon(btn, btn.GetComponent<UISprite>().height, true);
            NGUITools.SetActive(m_teachArrowOnBtn, true);
        }
    }
    /// <summary>
    /// Maps a finished tutorial speech index to its next action. Indices 18 and 21, and any not
    /// listed (such as 23 and 24), do nothing. Branches that set obj share the arrow code at the
    /// end.
    /// </summary>
    void onTeachSpeakFinish(int speakIdx)
    {
        GameObject obj = null;
        if (speakIdx == 4) //4
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnAction();
        }
        else if (speakIdx == 5) //5
        {
            // Scripts the tutorial roll: it ends the dice throw, sets the counters to one die
            // thrown and none stopped, and reports a fixed result to onDiceStop. Indices 5, 9, 11,
            // 14, 28 and 31 repeat this pattern with their own values.
            finishDiceThrow();
            diceThrowCnts = 1;
            diceStopCnts = 0;

            onDiceStop(3);
        }
        else if (speakIdx == 6) //6
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuy();
        }
        else if (speakIdx == 7) //7
        {
            // Highlights the up/downstream icons and advances teachStep. Index 8 removes the
            // highlight again.
            m_uiPlControlWg.GetComponent<plCtrlWg>().focusonUpdownStreamIcon(true);
            teachStep++;
        }
        else if (speakIdx == 8) //8
        {
            m_uiPlControlWg.GetComponent<plCtrlWg>().focusonUpdownStreamIcon(false);
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuildingIcon(0);
        }
        else if (speakIdx == 9) //9
        {
            finishDiceThrow();
            diceThrowCnts = 1;
            diceStopCnts = 0;

            onDiceStop(4);
        }
        else if (speakIdx == 10) //10
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnAction();
        }
        else if (speakIdx == 11) //11
        {
            finishDiceThrow();
            diceThrowCnts = 1;
            diceStopCnts = 0;

            onDiceStop(3);
        }
        else if (speakIdx == 12) //12
        {
            // Moves the current step's sub-phase on to 2; index 19 does the same, and index 22
            // sets it to 3.
            m_subStep = 2;
        }
        else if (speakIdx == 13) //13
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuy();
        }
        else if (speakIdx == 14) //14
        {
            finishDiceThrow();
            diceThrowCnts = 1;
            diceStopCnts = 0;
            onDiceStop(2);
        }
        else if (speakIdx == 15) //15
        {
			// Passes play to the next role after 0.4 seconds, using the delayed-step timer.
			delaySetGameStep(GAME_STEP.NEXT_ROLE, 0.4f);
        }
        else if (speakIdx == 16) //16
        {
            // Points the arrow at the small first-card slot in the game info widget.
            obj = m_uiGameInfoWg.transform.FindChild("firstCardPosSmall").gameObject;
        }
        else if (speakIdx == 17) //17
        {
            teachStep++;
        }
        else if (speakIdx == 18) //18
        {
        }
        else if (speakIdx == 19) //19
        {
            m_subStep = 2;
        }
        else if (speakIdx == 20) //20
        {
            obj = m_uiGameInfoWg.transform.FindChild("firstCardPosSmall").gameObject;
            // Re-enables the colliders of the active cards in hand 0 so the player can pick a
            // card; index 26 does the same.
            foreach (GameObject card in m_cardsInRoleHand[0])
            {
                if (card.activeSelf)
                {
                    card.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        else if (speakIdx == 21) //21
        {
        }
        else if (speakIdx == 22) //22
        {
            m_subStep = 3;
        }
        else if (speakIdx == 25) //25
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuy();
        }
        else if (speakIdx == 26) //26
        {
            obj = m_uiGameInfoWg.transform.FindChild("firstCardPosSmall").gameObject;
            foreach (GameObject card in m_cardsInRoleHand[0])
            {
                if (card.activeSelf)
                {
                    card.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        else if (speakIdx == 27) //27
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnAction();
        }
        else if (speakIdx == 28) //28
        {
            finishDiceThrow();
            diceThrowCnts = 1;
            diceStopCnts = 0;
            onDiceStop(6);
        }
        else if (speakIdx == 29) //29
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuy();
        }
        else if (speakIdx == 30) //30
        {
			// Zooms the camera in, then moves to the next role when the zoom sequence ends.
			m_nextStepAfterZoomInOut = GAME_STEP.NEXT_ROLE;
			setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
        }
        else if (speakIdx == 31) //31
        {
            finishDiceThrow();
            diceThrowCnts = 1;
            diceStopCnts = 0;

            onDiceStop(6);
        }
        else if (speakIdx == 32) // 32
        {
            obj = m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuy();
        }
        else if (speakIdx == 33) // 33
        {
            // Opens the system panel and points the arrow at its main menu button. This passes
            // false as the third attachon argument, where every other arrow here passes true.
            NGUITools.SetActive(m_systemPanel, true);
            GameObject menuBtn = m_systemMenuWg.GetComponent<systemMenuWg>().getMainMenuBtn();
            if (menuBtn.GetComponent<BoxCollider>() != null)
            {
                menuBtn.GetComponent<BoxCollider>().enabled = true;
            }
            m_teachArrowOnBtn.GetComponent<teachBntArrow>().attachon(menuBtn, menuBtn.GetComponent<UISprite>().height, false);
            NGUITools.SetActive(m_teachArrowOnBtn, true);
        }
        else if (speakIdx == 34) //34
        {
            // Enters the mission-complete step and sets the flag isBackLbAfterTeach.
            setGameStep(GAME_STEP.MISSION_COMPLATE);
            globalObject.isBackLbAfterTeach = true;
        }

        // Shared ending for branches that chose a target: it enables the target's collider if
        // present and shows the arrow on it, sized by its UISprite height.
        if (obj != null)
        {
            if (obj.GetComponent<BoxCollider>() != null)
            {
                obj.GetComponent<BoxCollider>().enabled = true;
            }
            m_teachArrowOnBtn.GetComponent<teachBntArrow>().attachon(obj, obj.GetComponent<UISprite>().height, true);
            NGUITools.SetActive(m_teachArrowOnBtn, true);
        }
    }


    /// <summary>
    /// 设定游戏存档的key/value，user和server
    /// </summary>
    /// <param name="type"></param>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public static void setGameSaveData(string type, string name, Dictionary<string, string> value)
    {
        // A null value removes name (doing nothing if it is absent); otherwise it adds or replaces
        // the entry. An unknown type changes no dictionary, and saveGameData ignores it as well.
        // For example, ("role", "r1", null) drops r1 and rewrites gameRoleData.
        switch (type)
        {
            case "tile":
                if (value == null)
                {
                    if (m_tileDataDict.ContainsKey(name))
                    {
                        m_tileDataDict.Remove(name);
                    }
                }
                else if (m_tileDataDict.ContainsKey(name))
                {
                    m_tileDataDict[name] = value;
                }
                else
                {
                    m_tileDataDict.Add(name, value);
                }
                break;
            case "building":
                if (value == null)
                {
                    if (m_buildingDataDict.ContainsKey(name))
                    {
                        m_buildingDataDict.Remove(name);
                    }
                }
                else if (m_buildingDataDict.ContainsKey(name))
                {
                    m_buildingDataDict[name] = value;
                }
                else
                {
                    m_buildingDataDict.Add(name, value);
                }
                break;
            case "role":
                if (value == null)
                {
                    if (m_roleDataDict.ContainsKey(name))
                    {
                        m_roleDataDict.Remove(name);
                    }
                }
                else if (m_roleDataDict.ContainsKey(name))
                {
                    m_roleDataDict[name] = value;
                }
                else
                {
                    m_roleDataDict.Add(name, value);
                }
                break;
        }
        // While initial loading runs, each call changes only memory, so restoring many records
        // does not serialize a dictionary once per record. A later saveGameData call must write
        // them.
        if (!globalObject.isOnInitLoading)
        {
            saveGameData(type);
        }
    }
    /// <summary>
    /// 将存档的所有信息存成json格式
    /// </summary>
    public static void saveGameData(string type)
    {
        // "all" writes all three save entries and a single type writes only its own; any other
        // string writes nothing. The whole dictionary is serialized each time, so the cost grows
        // with its size.
        switch (type)
        {
            case "all":
                {
                    string ss = MiniJSON.Json.Serialize(m_tileDataDict);
                    globalObject.setSaveData("gameTileData", ss);
                    ss = MiniJSON.Json.Serialize(m_buildingDataDict);
                    globalObject.setSaveData("gameBuildingData", ss);
                    ss = MiniJSON.Json.Serialize(m_roleDataDict);
                    globalObject.setSaveData("gameRoleData", ss);
                }
                break;
            case "tile":
                {
                    string ss = MiniJSON.Json.Serialize(m_tileDataDict);
                    globalObject.setSaveData("gameTileData", ss);
                }
                break;
            case "building":
                {
                    string ss = MiniJSON.Json.Serialize(m_buildingDataDict);
                    globalObject.setSaveData("gameBuildingData", ss);
                }
                break;
            case "role":
                {
                    string ss = MiniJSON.Json.Serialize(m_roleDataDict);
                    globalObject.setSaveData("gameRoleData", ss);
                }
                break;
        }
    }

    /// <summary>
    /// Returns false and leaves the lightmap settings as they are when no lightmap textures are
    /// loaded. Otherwise it builds one LightmapData per texture, with only the far map set and the
    /// near map null, in non-directional mode. An empty array clears the lightmaps and still
    /// returns true.
    /// </summary>
    bool setLightMaps()
    {
        if (null == globalObject.Instance.curLightmapTexture)
        {
            return false;
        }
        LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
        LightmapData[] pUniformLightmap = new LightmapData[globalObject.Instance.curLightmapTexture.Length];
        for (int i = 0; i < pUniformLightmap.Length; i++)
        {
            LightmapData pLightmapItem = new LightmapData();
            pLightmapItem.lightmapFar = globalObject.Instance.curLightmapTexture[i];
            pLightmapItem.lightmapNear = null;
            pUniformLightmap[i] = pLightmapItem;
        }
        LightmapSettings.lightmaps = pUniformLightmap;
        return true;
    }
    
    /// <summary>
    /// 远程任务完成后执行的内容
    /// </summary>
    public void onRemoteworkFinish(int workIdx)
    {
        // Only WORK_SAVE is handled. The new-login-reward flag is cleared only while the login
        // reward widget is showing, so a save upload that happens at other times leaves the flag
        // alone.
        switch (workIdx)
        {
            case googlePlayManager.WORK_SAVE: // 得到每日奖励后上传
                if (m_loginRewardWg.activeSelf)
                {
                    globalObject.isNewLoginReward = false;
                }
                break;
        }
    }

    /// <summary>
    /// Calls initShow once, on sub-step 0, and then moves to sub-step 1. The LOGIN_REWARD step then
    /// does nothing each frame until something else changes the step.
    /// </summary>
    void runLoginRewardWgShow()
    {
        if (m_subStep == 0)
        {
            m_loginRewardWg.GetComponent<loginRewardWg>().initShow();
            m_subStep++;
        }
    }
}
