/*
 * Frame-driven sequences of gameScnLogic that deal trick cards at match start, give three cards to
 * a role, play trick and destiny cards, and route control after a card takes effect. Each run
 * method is a small state machine advanced on repeated calls. It is keyed by the shared m_subStep,
 * and m_delayTimer holds the Time.time after which the current sub-step may act. The sub-step
 * blocks are separate ifs rather than else-ifs, so a block that advances m_subStep lets the next
 * block be tested in the same call. Sequences end by calling setGameStep: often to a camera zoom
 * step with the follow-up stored in m_nextStepAfterZoomInOut, or to GAME_STEP_MAX, after which
 * these methods advance nothing. Card flows share the card in play, the affected role, the cash
 * amount and m_roleWhoUseCard through m_trickCardLogic and m_destinyLogic, and afterCardUseOnRole
 * reads these to decide where play resumes.
 */
using UnityEngine;

#pragma warning disable
public partial class gameScnLogic : MonoBehaviour
{
    /// <summary>
    /// Adds the opening popularity bonus to flagged tiles, then after two seconds hands off to a
    /// camera zoom-in whose follow-up step is GAME_START. runInitGetCard sets
    /// GAME_STEP.INIT_ADD_POPULAR on maps 3, 4, 5 and 102.
    /// </summary>
    private void runInitAddPopular()
    {
        if (m_subStep == 0)
        {
            if (Time.time > m_delayTimer)
            {
                // Only normal tiles with isInitAddPopular set get the bonus of 25; other block
                // types are skipped even if they are flagged.
                foreach (Transform tile in tileBlock.allTileList)
                {
                    if (tile.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_NORMAL)
                    {
                        if (tile.GetComponent<tileBlock>().isInitAddPopular)
                        {
                            tile.GetComponent<tileBlock>().addPopular(25);
                        }
                    }
                }
                // The sound plays once for the whole batch, not once per tile.
                globalObject.Instance.playSnd(GAME_SOUND.POPULAR_ADD, 0.0f);
                // The two-second hold keeps the popularity change on screen before the camera step
                // starts.
                m_delayTimer = Time.time + 2.0f;
                m_subStep++;
            }
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                // The follow-up step is stored before switching to the zoom-in step, the same
                // hand-off order every zoom transition here uses.
                m_nextStepAfterZoomInOut = GAME_STEP.GAME_START;
                setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
            }
        }
    }
    //////////////////////////////
    public void get3Cards(int[] cardArr)
    {
        if (cardArr == null || cardArr.Length != 3)
            return;
        m_get3CardsArr = new int[3];
        for (int i = 0; i < cardArr.Length; ++i)
        {
            m_get3CardsArr[i] = cardArr[i];
        }
        setGameStep(GAME_STEP.ROLE_GET_3CARD);
    }
    /// <summary>
    /// Animates three face-down trick cards dropping in, fans them out, then slides them toward the
    /// acting role's side of the screen. The cards are added to the role's hand in the very first
    /// sub-step, before any animation plays.
    /// </summary>
    private void runGet3Cards()
    {
        // Without a valid array from get3Cards the method does nothing on every call.
        if (m_get3CardsArr == null || m_get3CardsArr.Length != 3)
            return;
        if (m_subStep == 0)
        {
            if (Time.time > m_delayTimer)
            {
                NGUITools.SetActive(m_initCardsGrp, true);
                // The loop indexes m_get3CardsArr by position in m_initGetCards, so it relies on
                // there being no more than three card objects.
                for (int i = 0; i < m_initGetCards.Length; ++i)
                {
                    NGUITools.SetActive(m_initGetCards[i], true);
                    m_initGetCards[i].transform.localPosition = Vector3.zero;
                    // With the title hidden and front set to false, the cards travel face down.
                    m_initGetCards[i].GetComponent<card>().showTitle = false;
                    m_initGetCards[i].GetComponent<card>().type = CARD_TYPE.TRICK;
                    m_initGetCards[i].GetComponent<card>().sno = m_get3CardsArr[i];
                    m_initGetCards[i].GetComponent<card>().front = false;
                    // The card joins the role's hand here, so the hand data is already updated
                    // while the deal is still animating.
                    roleAddCard(roleBase.curActRole, m_get3CardsArr[i]);
                }
                m_situationTips.setAndShowTipText("《{0}》獲得 3 張卡片", roleBase.curActRole.nickname, 1.8f, 1, 0);
                // The group slides from y 6 down to 0 in 0.7 s, and the 1 s wait lets it settle
                // before the fan-out.
                m_initCardsGrp.GetComponent<TweenPosition>().from[0] = 0;
                m_initCardsGrp.GetComponent<TweenPosition>().from[1] =6;
                m_initCardsGrp.GetComponent<TweenPosition>().to[0] = 0;
                m_initCardsGrp.GetComponent<TweenPosition>().to[1] = 0;
                m_initCardsGrp.GetComponent<TweenPosition>().delay = 0;
                m_initCardsGrp.GetComponent<TweenPosition>().duration = 0.7f;
                m_initCardsGrp.GetComponent<TweenPosition>().Reset();
                m_initCardsGrp.GetComponent<TweenPosition>().PlayForward();
                m_delayTimer = Time.time + 1.0f;
                m_subStep++;
            }
        }
        // The fan-out places each card at x = -1 + its index, so three cards end at -1, 0 and 1,
        // all at y 0, after 0.2 s.
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer && Time.time > m_delayTimer)
            {
                int idxDelay = 0;
                globalObject.Instance.playSnd(GAME_SOUND.MOVECARD, 0.0f);
                foreach (GameObject go in m_initGetCards)
                {
                    go.GetComponent<TweenPosition>().from = Vector3.zero;
                    go.GetComponent<TweenPosition>().to = Vector3.zero;
                    go.GetComponent<TweenPosition>().to[0] = -1 + idxDelay;
                    go.GetComponent<TweenPosition>().delay = 0;
                    go.GetComponent<TweenPosition>().duration = 0.2f;
                    go.GetComponent<TweenPosition>().enabled = true;
                    go.GetComponent<TweenPosition>().Reset();
                    go.GetComponent<TweenPosition>().PlayForward();
                    idxDelay++;
                }
                // The 0.7 s wait outlasts the 0.2 s fan-out tweens before the cards move on.
                m_delayTimer = Time.time + 0.7f;
                m_subStep++;
            }
        }
        if (m_subStep == 2)
        {
            if (Time.time > m_delayTimer)
            {
                foreach (GameObject go in m_initGetCards)
                {
                    // Each card starts from where the fan-out left it. Only x and y are set, so z
                    // keeps whatever value the tween already held.
                    go.GetComponent<TweenPosition>().from[0] = go.transform.localPosition[0];
                    go.GetComponent<TweenPosition>().from[1] = go.transform.localPosition[1];
                    // The leading role's cards head to (-1.5, -1.4) and any other role's cards to
                    // the mirrored (1.5, 1.4), while a scale tween runs at the same time.
                    if (roleBase.curActRole == globalObject.Instance.leadingRole)
                    {
                        go.GetComponent<TweenPosition>().to[0] = -1.5f;
                        go.GetComponent<TweenPosition>().to[1] = -1.4f;
                    }
                    else
                    {
                        go.GetComponent<TweenPosition>().to[0] = 1.5f;
                        go.GetComponent<TweenPosition>().to[1] = 1.4f;
                    }
                    go.GetComponent<TweenPosition>().delay = 0;
                    go.GetComponent<TweenPosition>().duration = 0.3f;
                    go.GetComponent<TweenScale>().enabled = true;
                    go.GetComponent<TweenScale>().Reset();
                    go.GetComponent<TweenScale>().PlayForward();
                    go.GetComponent<TweenPosition>().Reset();
                    go.GetComponent<TweenPosition>().PlayForward();
                }
                m_delayTimer = Time.time + 0.6f;
                m_subStep++;
            }
        }
        if (m_subStep == 3)
        {
            if (Time.time > m_delayTimer)
            {
                // After the slide, the cards are laid out in the acting role's hand.
                arrangeCardsInHand(roleBase.curActRole);
                // On the player's turn the hand is shown and a flip is scheduled 0.8 s later. The
                // m_isCardFlip check stops an already pending flip from having its timer pushed
                // back.
                if (globalObject.Instance.isPlayerTurn)
                {
                    runCardInOut(true);
                    if (!m_isCardFlip)
                    {
                        m_readyFlipCardTimer = Time.time + 0.8f;
                        m_isCardFlip = true;
                    }
                }
                // Roles playing EVIL_MOLEY or EVIL_SELF get four special dice and are put into
                // ROLE_WAIT_SELECT_BEFORE right after receiving the cards.
                if (roleBase.curActRole.selCharacterInfo.idx == CHARACTER_IDX.EVIL_MOLEY || 
                    roleBase.curActRole.selCharacterInfo.idx == CHARACTER_IDX.EVIL_SELF)
                {
                    roleBase.curActRole.specDiceCnts = 4;
                    roleBase.curActRole.setActStep(ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE);
                }
                // GAME_STEP_MAX parks the game-step machine, so nothing in this method runs again.
                setGameStep( GAME_STEP.GAME_STEP_MAX);
            }
        }
    }
    /// <summary>
    /// Opens each purchased card package in turn, reveals its trick cards and sends them to the
    /// player's hand. It loops on m_initGetCardLoop until m_cardPackageCnts packages are done.
    /// Package k supplies entries k*3 to k*3+2 of m_initTrickCardsArr; for example, package 1 uses
    /// entries 3, 4 and 5.
    /// </summary>
    private void runInitGetCard()
    {
        if (m_subStep == 0)
        {
            if (Time.time > m_delayTimer)
            {
                // The texture comes from the packageType of the purchased package at the current
                // loop index, so cardPackageBuyed needs at least m_cardPackageCnts entries.
                m_initCardsPackage.transform.FindChild("cardpackage").GetComponent<Renderer>().material.SetTexture("_MainTex", cardpackageTextures.cardPackageTextur((int)globalObject.Instance.plInfo.cardPackageBuyed[m_initGetCardLoop].packageType));
                NGUITools.SetActive(m_initCardsPackage, true);
                m_initCardsPackage.GetComponent<TweenPosition>().enabled = true;
                // The package drops in along z from -3 to 0 in 0.1 s, and the 0.6 s wait lets it
                // settle.
                m_initCardsPackage.GetComponent<TweenPosition>().from[2] = -3;
                m_initCardsPackage.GetComponent<TweenPosition>().to[2] = 0;
                m_initCardsPackage.GetComponent<TweenPosition>().delay = 0;
                m_initCardsPackage.GetComponent<TweenPosition>().duration = 0.1f;
                m_initCardsPackage.GetComponent<TweenPosition>().Reset();
                m_initCardsPackage.GetComponent<TweenPosition>().PlayForward();
                m_subStep++;
                m_delayTimer = Time.time + 0.6f;
            }
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                // The package moves on from z 0 to 3 after a 0.3 s delay, while the open animation
                // restarts from normalized time 0.
                globalObject.Instance.playSnd(GAME_SOUND.HITWALL, 0.0f);
                m_initCardsPackage.GetComponent<TweenPosition>().from[2] = 0;
                m_initCardsPackage.GetComponent<TweenPosition>().to[2] = 3;
                m_initCardsPackage.GetComponent<TweenPosition>().delay = 0.3f;
                m_initCardsPackage.GetComponent<TweenPosition>().duration = 0.2f;
                m_initCardsPackage.GetComponent<TweenPosition>().Reset();
                m_initCardsPackage.GetComponent<TweenPosition>().PlayForward();
                m_initCardsPackage.GetComponent<Animator>().Play("open", -1, 0);
                m_subStep++;
            }
        }
        if (m_subStep == 2)
        {
            // Sub-step 2 has no timer check, so it runs in the same call as sub-step 1. The i < 3
            // bound and the Count bound together stop a last package with fewer than three entries
            // from reading past the list.
            for (int i = 0; i < 3 && m_initGetCardLoop * 3 + i < m_initTrickCardsArr.Count; ++i)
            {
                NGUITools.SetActive(m_initGetCards[i], true);
                // The looked-up info is wrapped in a new trickCardInfo and given to the card, and
                // sno and title are then copied from that object.
                trickCardInfo tmpInfo = new trickCardInfo(trickCardLogic.getTrickCardInfo(m_initTrickCardsArr[m_initGetCardLoop * 3 + i]));
                m_initGetCards[i].GetComponent<card>().trickCardInfo = tmpInfo;
                // Rotation 180° about y, origin position and unit scale give each reused card
                // object the same starting pose for every package.
                m_initGetCards[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                m_initGetCards[i].transform.localPosition = Vector3.zero;
                m_initGetCards[i].transform.localScale = Vector3.one;
                m_initGetCards[i].GetComponent<card>().type = CARD_TYPE.TRICK;
                m_initGetCards[i].GetComponent<card>().sno = tmpInfo.serNum;
                m_initGetCards[i].GetComponent<card>().showTitle = false;
                m_initGetCards[i].GetComponent<card>().title = tmpInfo.title;
            }
            m_delayTimer = Time.time + 0.6f;
            m_subStep++;
        }
        if (m_subStep == 3)
        {
            if (Time.time > m_delayTimer)
            {
                int idxDelay = 0;
                globalObject.Instance.playSnd(GAME_SOUND.MOVECARD, 0.0f);
                foreach (GameObject go in m_initGetCards)
                {
                    go.GetComponent<TweenPosition>().from = Vector3.zero;
                    go.GetComponent<TweenPosition>().to = Vector3.zero;
                    // This is the same fan-out as in runGet3Cards: x = -1, 0 and 1 for the three
                    // cards.
                    go.GetComponent<TweenPosition>().to[0] = -1 + idxDelay;
                    go.GetComponent<TweenPosition>().delay = 0;
                    go.GetComponent<TweenPosition>().duration = 0.2f;
                    go.GetComponent<TweenPosition>().enabled = true;
                    go.GetComponent<TweenPosition>().Reset();
                    go.GetComponent<TweenPosition>().PlayForward();
                    idxDelay++;
                }
                m_delayTimer = Time.time + 0.4f;
                m_subStep++;
            }
        }
        if (m_subStep == 4) //旋转三张牌
        {
            if (Time.time > m_delayTimer)
            {
                int idxDelay = 0;
                foreach (GameObject go in m_initGetCards)
                {
                    // The flip sounds are staggered by 0.3 s per card (0, 0.3 and 0.6 s), while
                    // all rotation tweens start at once.
                    globalObject.Instance.playSnd(GAME_SOUND.FLIPTRICKCARD, idxDelay * 0.3f);
                    go.GetComponent<TweenRotation>().enabled = true;
                    go.GetComponent<TweenRotation>().Reset();
                    go.GetComponent<TweenRotation>().PlayForward();
                    idxDelay++;
                }
                m_subStep++;
                // The 0.9 s wait covers the last staggered sound at 0.6 s before the cards are
                // flipped.
                m_delayTimer = Time.time + 0.9f;
            }
        }
        if (m_subStep == 5)
        {
            if (Time.time > m_delayTimer)
            {
                foreach (GameObject go in m_initGetCards)
                {
                    // Every card is flipped to its front, then the package is hidden and the OK
                    // button is shown with argument 1.
                    go.GetComponent<card>().flip(true);
                }
                showOKBtn(true, 1);
                NGUITools.SetActive(m_initCardsPackage, false);
                // This parks at GAME_STEP_MAX. No increment in this method leads from sub-step 5
                // to sub-step 6.
                setGameStep(GAME_STEP.GAME_STEP_MAX);
            }
        }
        if (m_subStep == 6)//分配卡牌到各个角色
        {
            if (Time.time > m_delayTimer)
            {
                foreach (GameObject go in m_initGetCards)
                {
                    // Every card goes to (-1.5, -1.4), the same target runGet3Cards uses for the
                    // leading role; the hand laid out afterwards belongs to PLAYER_MOLEY.
                    go.GetComponent<TweenPosition>().from[0] = go.transform.localPosition[0];
                    go.GetComponent<TweenPosition>().from[1] = go.transform.localPosition[1];
                    go.GetComponent<TweenPosition>().to[0] = -1.5f;
                    go.GetComponent<TweenPosition>().to[1] = -1.4f;
                    go.GetComponent<TweenPosition>().delay = 0;
                    go.GetComponent<TweenPosition>().duration = 0.3f;
                    go.GetComponent<TweenScale>().enabled = true;
                    go.GetComponent<TweenScale>().Reset();
                    go.GetComponent<TweenScale>().PlayForward();
                    go.GetComponent<TweenPosition>().Reset();
                    go.GetComponent<TweenPosition>().PlayForward();
                }
                m_delayTimer = Time.time + 0.41f;
                m_subStep++;
            }
        }
        if (m_subStep == 7)
        {
            if (Time.time > m_delayTimer)
            {
                // The loop counter advances only after the cards have left, so the texture lookup
                // in sub-step 0 reads the next package.
                m_initGetCardLoop++;
                if (m_initGetCardLoop < m_cardPackageCnts)//分配下一组卡牌
                {
                    // The package is set back to z -2, and the next package restarts at sub-step 0
                    // after 0.4 s.
                    m_initCardsPackage.transform.localPosition = new Vector3(0, 0, -2);
                    m_subStep = 0;
                    m_delayTimer = Time.time + 0.4f;
                }
                else
                {
                    // Once every package is done, the player's hand is laid out and the black mask
                    // is hidden.
                    arrangeCardsInHand(m_rolesArr[(int)ROLE_TYPE.PLAYER_MOLEY]);
                    NGUITools.SetActive(m_blackMaskBack3D, false);
                    // Maps 3, 4, 5 and 102 first run the popularity bonus, which itself ends in
                    // the zoom-in to GAME_START; all other maps go straight to that zoom-in.
                    switch (globalObject.Instance.mapStageInfo.mapId)
                    {
                        case 3:
                        case 4:
                        case 5:
                        case 102:
                            setGameStep(GAME_STEP.INIT_ADD_POPULAR);
                            break;
                        default:
                            m_nextStepAfterZoomInOut = GAME_STEP.GAME_START;
                            setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
                            break;
                    }
                    
                }
            }
        }
    }
    /// <summary>
    /// Slides a named info widget in, holds it, slides it out, then picks the next game step from
    /// the widget name. Hold times depend on the current game step. Before the slide-out the hold
    /// is 1.6 s for GAME_SET, 0.8 s for TURN_OVER and 1.1 s otherwise. After it the wait is 0.6 s
    /// for TURN_OVER and 1.1 s otherwise.
    /// </summary>
    private void runSlideWord(string widget)
    {
        if (m_subStep == 0)
        {
            if (Time.time > m_delayTimer)
            {
                m_uiGameInfoWg.GetComponent<gameInfoWg>().runSlideWords(widget, true);
                if (m_gameStep == GAME_STEP.GAME_SET)
                    m_delayTimer = Time.time + 1.6f;
                else if (m_gameStep == GAME_STEP.TURN_OVER)
                    m_delayTimer = Time.time + 0.8f;
                else
                    m_delayTimer = Time.time + 1.1f;
                m_subStep++;
            }
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                m_uiGameInfoWg.GetComponent<gameInfoWg>().runSlideWords(widget, false);
                if (m_gameStep == GAME_STEP.TURN_OVER)
                    m_delayTimer = Time.time + 0.6f;
                else
                    m_delayTimer = Time.time + 1.1f;
                m_subStep++;
            }
        }
        // Only "gameStart_wg" and "turnOver_wg" lead anywhere. Any other name leaves the method at
        // sub-step 2 with no step change.
        if (m_subStep == 2) //开始游戏滑动出现特殊NPC boss
        {
            if (Time.time > m_delayTimer)
            {
                switch (widget)
                {
                    case "gameStart_wg":
                        // On boss maps 1004, 1005 and 1006, the role at ROLE_TYPE.AI1 runs
                        // runBossAIByTurn(0) and the step machine parks. Because of the as cast,
                        // that slot must hold a roleEnemy, or the call throws on null.
                        switch (globalObject.Instance.mapStageInfo.mapId)
                        {
                            case SELECTMAP_ID.BOSS_1004:
                                (m_rolesArr[(int)ROLE_TYPE.AI1] as roleEnemy).runBossAIByTurn(0);
                                setGameStep(GAME_STEP.GAME_STEP_MAX);
                                break;
                            case SELECTMAP_ID.BOSS_1005:
                                (m_rolesArr[(int)ROLE_TYPE.AI1] as roleEnemy).runBossAIByTurn(0);
                                setGameStep(GAME_STEP.GAME_STEP_MAX);
                                break;
                            case SELECTMAP_ID.BOSS_1006:
                                (m_rolesArr[(int)ROLE_TYPE.AI1] as roleEnemy).runBossAIByTurn(0);
                                setGameStep(GAME_STEP.GAME_STEP_MAX);
                                break;
                            default:
                                // All other maps go to ENTRY_ROLE_ROUND without a camera step.
                                setGameStep(GAME_STEP.ENTRY_ROLE_ROUND);
                                break;
                        }
                        break;
                    case "turnOver_wg":
                         // m_curSumRoleIdx is reset to 0 before the camera zooms out, after which
                         // ROLE_INCOME_GET runs.
                         m_curSumRoleIdx = 0;
                         m_nextStepAfterZoomInOut = GAME_STEP.ROLE_INCOME_GET;
                         setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMOUT);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Updates popularity on every tile, holds for 2 s, then zooms the camera in and continues with
    /// ENTRY_ROLE_ROUND.
    /// </summary>
    private void runPopularValueUpdate()
    {
        if (m_subStep == 0)
        {
            if (Time.time > m_delayTimer)
            {
                foreach (Transform tile in tileBlock.allTileList)
                {
                    tile.GetComponent<tileBlock>().onPopularValueUpdate();
                }
                // The follow-up step is stored in sub-step 0 but only read after the zoom that
                // sub-step 1 starts.
                m_nextStepAfterZoomInOut = GAME_STEP.ENTRY_ROLE_ROUND;
                m_delayTimer = Time.time + 2.0f;
                m_subStep++;
            }
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
            }
        }
    }
    /// <summary>
    /// Chooses where play resumes after a card's effect. If a role other than the acting role used
    /// the card, the acting role carries on. It goes to AFTER_ROLE_MOVE, with the camera on it, if
    /// it has already moved, and to RUN_ROLE_ROUND otherwise. If the acting role used the card, a
    /// non-defence card resumes the same way. A defence card, or no current trick card, moves play
    /// to the next role instead.
    /// </summary>
    private void afterCardUseOnRole()
    {
        if (roleBase.curActRole != m_roleWhoUseCard)
        {
            if (roleBase.curActRole.isAfterMove)
            {
                roleBase.curActRole.cameraFocusOn();
                setGameStep(GAME_STEP.AFTER_ROLE_MOVE);
            }
            else
                setGameStep(GAME_STEP.RUN_ROLE_ROUND);
        }
        else
        {
            // Example: the acting role plays an ATTACK card before moving, so RUN_ROLE_ROUND
            // resumes its round; had it played a DEFENCE card, changeToNextRole would run instead.
            if (m_trickCardLogic.curTrickCard != null && m_trickCardLogic.curTrickCard.type != TRICK_CARD_TYPE.DEFENCE)
            {
                if (roleBase.curActRole.isAfterMove)
                {
                    roleBase.curActRole.cameraFocusOn();
                    setGameStep(GAME_STEP.AFTER_ROLE_MOVE);
                }
                else
                    setGameStep(GAME_STEP.RUN_ROLE_ROUND);
            }
            else
                changeToNextRole();
        }
    }
    /// <summary>
    /// Plays out a trick card's effect on m_trickCardLogic.curEffectRole in order: camera focus, an
    /// optional tip, effect visuals, cash changes chosen by serial number, then rest or a chain of
    /// indemnity re-buys. Serials without a rest or re-buy branch end in afterCardUseOnRole.
    /// </summary>
    private void runCardUseOnRole()
    {
        if (m_subStep == 0)
        {
            // Sub-step 0 only arms a 0.3 s wait. Sub-step 1 tests it in the same call but cannot
            // pass yet.
            m_delayTimer =Time.time + 0.3f;
            m_subStep++;
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                m_trickCardLogic.curEffectRole.cameraFocusOn();
                m_delayTimer = Time.time + 0.1f;
                m_subStep++;
            }
        }
        if (m_subStep == 2)
        {
            if (Time.time > m_delayTimer)
            {
                // The tip is shown only once, because isShowTip is cleared. Its 2 s wait replaces
                // the normal 0.6 s.
                if (m_trickCardLogic.isShowTip)
                {
                    m_situationTips.showTipText(1.8f, 0, true);
                    m_trickCardLogic.isShowTip = false;
                    m_delayTimer = Time.time + 2.0f;
                }
                else
                {
                    m_delayTimer = Time.time + 0.6f;
                }
                // Effect visuals play on the affected role for every ATTACK card, but for DEFENCE
                // cards only for serials 3008 and 3009.
                if (m_trickCardLogic.curTrickCard.type == TRICK_CARD_TYPE.ATTACK)//卡牌作用于其他角色
                {
                    m_trickCardLogic.curEffectRole.playCardEffectOn(0);
                    globalObject.Instance.playSnd(GAME_SOUND.CARD_RUN, 0.0f);
                }
                else if(m_trickCardLogic.curTrickCard.type == TRICK_CARD_TYPE.DEFENCE)
                {
                    if (m_trickCardLogic.curTrickCard.serNum == 3008 || m_trickCardLogic.curTrickCard.serNum == 3009)
                    {
                        m_trickCardLogic.curEffectRole.playCardEffectOn(0);
                        globalObject.Instance.playSnd(GAME_SOUND.CARD_RUN, 0.0f);
                    }
                }
                m_subStep++;
            }
        }
        if (m_subStep == 3)
        {
            if (Time.time > m_delayTimer)
            {
                m_trickCardLogic.curEffectRole.setCardEffectOnFinish(0);
                m_subStep++;
                // Serials 2009, 2010, 2011, 2015, 2018 and 3007 take cashPayByTrickCard from the
                // affected role, and 3010 and 3001 give that amount to it. Any other serial leaves
                // m_delayTimer in the past, so sub-step 4 proceeds on the next call.
                switch (m_trickCardLogic.curTrickCard.serNum)
                {
                    case 2009:
                    case 2010:
                    case 2011:
                    case 2015:
                    case 2018:
                    case 3007:
                        roleCashAdd(m_trickCardLogic.curEffectRole, -m_trickCardLogic.cashPayByTrickCard);
                        m_delayTimer = Time.time + 1.0f;
                        break;
                    case 3010:
                    case 3001:
                        roleCashAdd(m_trickCardLogic.curEffectRole, m_trickCardLogic.cashPayByTrickCard); 
                        m_delayTimer = Time.time + 1.0f;
                        break;
                }
            }
        }
        if (m_subStep == 4)
        {
            if (Time.time > m_delayTimer)
            {
                // Serials 2009, 2011 and 2015 pass the same amount to the affected role's
                // otherRole, making a transfer. For example, with cashPayByTrickCard 500 the
                // affected role loses 500 and otherRole gains 500. Serial 2018 pays otherRole only
                // when dicePt is above 2, and 2010 never pays a receiver.
                switch (m_trickCardLogic.curTrickCard.serNum)
                {
                    case 2015:
                    case 2009:
                    case 2011:
                        m_trickCardLogic.curEffectRole.otherRole.cameraFocusOn();
                        roleCashAdd(m_trickCardLogic.curEffectRole.otherRole, m_trickCardLogic.cashPayByTrickCard); 
                        m_delayTimer = Time.time + 1.0f;
                        break;
                        case 2018:
                        if (m_trickCardLogic.dicePt > 2)
                        {
                            m_trickCardLogic.curEffectRole.otherRole.cameraFocusOn();
                            roleCashAdd(m_trickCardLogic.curEffectRole.otherRole, m_trickCardLogic.cashPayByTrickCard); 
                            m_delayTimer = Time.time + 1.0f;
                        }
                        break;
                    case 2010:
                        break;
                }
                // The step advances whatever the serial; serials that set no wait reach sub-step 5
                // on the next call.
                m_subStep++;
            }
        }
        if (m_subStep == 5)
        {
            if (Time.time > m_delayTimer)
            {
                // Serial 2005 rests the affected role, while 3008 rests the otherRole of the
                // card's user rather than the affected role.
                if(m_trickCardLogic.curTrickCard.serNum == 2005)
                {
                    setRoleRest(m_trickCardLogic.curEffectRole);
                }
                else if (m_trickCardLogic.curTrickCard.serNum == 3008)
                {
                    setRoleRest(m_roleWhoUseCard.otherRole);
                }
                else if (m_trickCardLogic.curTrickCard.serNum == TRICK_EFFECT_TYPE.SNO_REBUY)
                {
                    // For SNO_REBUY, the first later role still flagged isIndemnity becomes both
                    // the effect role and the card user, has its flag cleared, and is offered the
                    // defence card. When no such role exists, play resumes through
                    // afterCardUseOnRole.
                    if (m_trickCardLogic.curEffectRole.order == allRolesArr.Count - 1)
                    {
                        afterCardUseOnRole();
                    }
                    else
                    {
                        // The search starts at order + 1, so order is used as an index into
                        // allRolesArr and earlier roles are not revisited. For example, with four
                        // roles and the effect role at order 1, indexes 2 and 3 are checked.
                        int idxOther = m_trickCardLogic.curEffectRole.order + 1;
                        bool isFindOther = false;
                        // The loop runs through the last index, so every later role in
                        // allRolesArr is checked for isIndemnity here; an effect role at the
                        // last order skips the search entirely.
                        for (; idxOther < allRolesArr.Count; ++idxOther)
                        {
                            roleBase role = allRolesArr[idxOther];
                            if (role.isIndemnity)
                            {
                                m_trickCardLogic.curEffectRole = role;
                                m_roleWhoUseCard = role;
                                isFindOther = true;
                                role.isIndemnity = false;
                                break;
                            }
                        }
                        if (isFindOther)
                        {
                            // useDefenceCard takes no arguments, so the card number and the new
                            // user must be stored in these fields first.
                            m_trickCardIdxAfterOK = TRICK_EFFECT_TYPE.SNO_REBUY;
                            m_roleWhoUseCard.cameraFocusOn();
                            useDefenceCard();
                        }
                        else
                            afterCardUseOnRole();
                    }
                }
                else
                    afterCardUseOnRole();
            }
        }
    }
    /// <summary>
    /// After a 0.2 s pause, offers the defence card named by m_destinyLogic to the role the destiny
    /// card affected.
    /// </summary>
    private void runDefenceCardUseCauseDestiny()
    {
        if (m_subStep == 0)
        {
            m_delayTimer =Time.time + 0.2f;
            m_subStep++;
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                // useDefenceCard takes no arguments, so the card number and the user are stored in
                // these fields before the call.
                m_trickCardIdxAfterOK = m_destinyLogic.curDefenceCardSno;
                m_roleWhoUseCard = m_destinyLogic.curEffectRole;
                useDefenceCard();
            }
        }
    }
    /// <summary>
    /// Scans allRolesArr from index 0 for the first role flagged isIndemnity and offers it the
    /// SNO_REBUY defence card, clearing its flag. If no role is flagged, play resumes through
    /// afterCardUseOnRole. Unlike the chain in runCardUseOnRole, this scan does not start after the
    /// current effect role.
    /// </summary>
    private void runAfterDisaster()
    {
        if (m_subStep == 0)
        {
            if (Time.time > m_delayTimer)
            {
                bool isFindOther = false;
                foreach (roleBase role in allRolesArr)
                {
                    if (role.isIndemnity)
                    {
                        m_trickCardLogic.curEffectRole = role;
                        m_trickCardIdxAfterOK = TRICK_EFFECT_TYPE.SNO_REBUY;
                        m_roleWhoUseCard = role;
                        m_roleWhoUseCard.cameraFocusOn();
                        useDefenceCard();
                        isFindOther = true;
                        // Clearing the flag means a role found here is not offered the re-buy
                        // again by a later scan.
                        role.isIndemnity = false;
                        break;
                    }
                }
                if (!isFindOther)
                {
                    afterCardUseOnRole();
                }
                // The increment comes after the call, so sub-step 0 acts only once.
                m_subStep++;
            }
        }
    }
    /// <summary>
    /// After 0.3 s, focuses the camera on the role the trick card targets and offers it the defence
    /// card that m_trickCardLogic names. Sub-step 2 has no timer check, so the offer happens in the
    /// same call as the camera focus.
    /// </summary>
    private void runDefenceCardUseCauseTrick()
    {
        if (m_subStep == 0)
        {
            m_delayTimer =Time.time + 0.3f;
            m_subStep++;
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                m_trickCardLogic.curEffectRole.cameraFocusOn();
                m_subStep++;
            }
        }
        if (m_subStep == 2)
        {
            {
                // As elsewhere, the card number and user go into these fields because
                // useDefenceCard takes no arguments.
                m_trickCardIdxAfterOK = m_trickCardLogic.curDefenceCardSno;
                m_roleWhoUseCard = m_trickCardLogic.curEffectRole;
                useDefenceCard();
            }
        }
    }
    /// <summary>
    /// Shows the played card large, plays its effects, sends it off screen, then runs the trick
    /// logic. Teach mode can stop the sequence at two points.
    /// </summary>
    private void runRoleUseCard()
    {
        if (m_subStep == 0)
        {
            m_subStep++;
            m_cardBig.transform.localScale = new Vector3(2.4f,2.4f,1);
            NGUITools.SetActive(m_cardBig, true);
            m_cardBig.GetComponent<TweenPosition>().from[0] = 0;
            m_cardBig.GetComponent<TweenPosition>().to[0] = 0;
            // The big card always tweens to y 2.4. The leading role's card starts at 2.2 when
            // dragged, just below the target, and at -5 when played without dragging; any other
            // role's card starts at 8.
            if (m_roleWhoUseCard == globalObject.Instance.leadingRole)
            {
                if(m_isUseCardByDrag)
                    m_cardBig.GetComponent<TweenPosition>().from[1] = 2.2f;
                else
                    m_cardBig.GetComponent<TweenPosition>().from[1] = -5f;
                m_cardBig.GetComponent<TweenPosition>().to[1] = 2.4f;
            }
            else
            {
                m_cardBig.GetComponent<TweenPosition>().from[1] = 8;
                m_cardBig.GetComponent<TweenPosition>().to[1] = 2.4f;
            }
            if (m_trickCardLogic.curTrickCard.type == TRICK_CARD_TYPE.DEFENCE)
            {
                // Defence cards other than 3001 and SNO_REBUY play the user's effect with a
                // special sound here, and those same cards skip the general particle effect in
                // sub-step 1.
                if (m_trickCardLogic.curTrickCard.serNum != 3001 && m_trickCardLogic.curTrickCard.serNum != TRICK_EFFECT_TYPE.SNO_REBUY)//重地抵消特殊处理
                {
                    m_roleWhoUseCard.playCardEffectOn(1);
                    globalObject.Instance.playSnd(GAME_SOUND.CARD_USESPECCARD, 0.0f);
                }
                // Defence cards wait 0.4 s before the card moves and then hold for 0.7 s; all
                // other types move at once and hold for 0.3 s.
                m_cardBig.GetComponent<TweenPosition>().delay = 0.4f;
                m_delayTimer = Time.time + 0.7f;
            }
            else
            {
                m_cardBig.GetComponent<TweenPosition>().delay = 0;
                m_delayTimer = Time.time + 0.3f;
            } 
            m_cardBig.GetComponent<TweenPosition>().duration = 0.1f;
            m_cardBig.GetComponent<TweenPosition>().Reset();
            m_cardBig.GetComponent<TweenPosition>().PlayForward();
            // On the player's turn, each used card is counted by type: indexes 0 to 4 stand for
            // ATTACK, MANAGE, MOVE, DEFENCE and SPEC. An achievement fires when its count equals
            // the goal exactly, so it fires once as the count reaches the goal and not on later
            // uses. SPEC is counted but has no goal.
            if (globalObject.Instance.isPlayerTurn)
            {
                switch (m_trickCardLogic.curTrickCard.type)
                {
                    case TRICK_CARD_TYPE.ATTACK:
                        ++m_eachTypeCardsUseCnts[0];
                        break;
                    case TRICK_CARD_TYPE.MANAGE:
                        ++m_eachTypeCardsUseCnts[1];
                        break;
                    case TRICK_CARD_TYPE.MOVE:
                        ++m_eachTypeCardsUseCnts[2];
                        break;
                    case TRICK_CARD_TYPE.DEFENCE:
                        ++m_eachTypeCardsUseCnts[3];
                        break;
                    case TRICK_CARD_TYPE.SPEC:
                        ++m_eachTypeCardsUseCnts[4];
                        break;
                }
                if (m_eachTypeCardsUseCnts[0] == GOALS_CNTS.NICE_TRICKS_GOAL)
                {
                    clItems.infos[ACHIEVELISTID.NICE_TRICKS_CLID].onConditionFinish();
                }
                if(m_eachTypeCardsUseCnts[1] == GOALS_CNTS.MANAGE_TRICKS_GOAL)
                {
                    clItems.infos[ACHIEVELISTID.MANAGE_TRICKS_CLID].onConditionFinish();
                }
                if (m_eachTypeCardsUseCnts[2] == GOALS_CNTS.MOVE_TRICKS_GOAL)
                {
                    clItems.infos[ACHIEVELISTID.MOVE_TRICKS_CLID].onConditionFinish();
                }
                if (m_eachTypeCardsUseCnts[3] == GOALS_CNTS.DEFENCE_TRICKS_GOAL)
                {
                    clItems.infos[ACHIEVELISTID.DEFENCE_TRICKS_CLID].onConditionFinish();
                }
            }
        }
        if(m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                m_subStep++;
                bool moveTrick = false;
                if (m_trickCardLogic.curTrickCard.type == TRICK_CARD_TYPE.DEFENCE)
                {
                    if (m_trickCardLogic.curTrickCard.serNum != 3001 && m_trickCardLogic.curTrickCard.serNum != TRICK_EFFECT_TYPE.SNO_REBUY)//重地抵消特殊处理
                        moveTrick = true;
                }
                if (!moveTrick)
                {
                    globalObject.Instance.playSnd(GAME_SOUND.CARD_SPEC, 0.0f);
                    NGUITools.SetActive(m_cardUseEffect, true);
                    m_cardUseEffect.GetComponent<ParticleSystem>().Play();
                }
                // Setting the timer to the current time lets sub-step 2 run on the next call, once
                // Time.time has advanced.
                m_delayTimer = Time.time;
                // In teach mode at TEACH_PLAYCARD, the tutorial step advances and m_subStep 999
                // stops every block here. m_subStep was already incremented, so this overwrite is
                // what halts the sequence.
                if (globalObject.isTeachMode)
                {
                    switch (teachStep)
                    {
                        case TEACH_UI_CTRL.TEACH_PLAYCARD:
                            teachStep++;
                            m_subStep = 999;
                            return;
                    }
                }
            }
        }
        if (m_subStep == 2)
        {
            if (Time.time > m_delayTimer)
            {
                m_subStep++;
                // After a 0.8 s delay, the card leaves upward to y 8 over 0.1 s.
                m_cardBig.GetComponent<TweenPosition>().from[1] = 2.4f;
                m_cardBig.GetComponent<TweenPosition>().to[1] = 8;
                m_cardBig.GetComponent<TweenPosition>().delay = 0.8f;
                m_cardBig.GetComponent<TweenPosition>().duration = 0.1f;
                m_cardBig.GetComponent<TweenPosition>().Reset();
                m_cardBig.GetComponent<TweenPosition>().PlayForward();
                // For the leading role's non-defence cards, the remaining hand is rearranged using
                // the current count of owned cards.
                if (m_roleWhoUseCard == globalObject.Instance.leadingRole)
                {
                    if(m_trickCardLogic.curTrickCard.type != TRICK_CARD_TYPE.DEFENCE)
                        card.arrangePosCardBigInHand(m_cardsInRoleHand[(int)ROLE_TYPE.PLAYER_MOLEY], globalObject.Instance.leadingRole.cardsOwn.Count);
                }
                // The wait is 0.8 + 0.1 + 0.4 = 1.3 s, so the card has left the screen before
                // sub-step 3.
                m_delayTimer = Time.time + m_cardBig.GetComponent<TweenPosition>().delay + m_cardBig.GetComponent<TweenPosition>().duration + 0.4f;
            }
        }
        if (m_subStep == 3)
        {
            if (Time.time > m_delayTimer)
            {
                NGUITools.SetActive(m_cardUseEffect, false); 
                // Teach mode at TEACH_CARDRUN stops here too, before the trick logic runs.
                if (globalObject.isTeachMode)
                {
                    switch (teachStep)
                    {
                        case TEACH_UI_CTRL.TEACH_CARDRUN:
                            teachStep++;
                            m_subStep = 999;
                            return;
                    }
                }
                // The trick logic runs first, and only then does cancelCardUseState clear the
                // card-use state.
                m_trickCardLogic.runCurTrickLogic();
                cancelCardUseState();
            }
        }
    }
    /// <summary>
    /// Sends the destiny card upward off screen, hides its description, and after 0.2 s hands over
    /// to runCurDestinyLogic.
    /// </summary>
    private void runCurDestiny()
    {
        if (m_subStep == 0)
        {
            m_subStep++;
            m_cardBig.GetComponent<TweenPosition>().from[1] = 2.4f;
            m_cardBig.GetComponent<TweenPosition>().to[1] = 8;
            m_cardBig.GetComponent<TweenPosition>().delay = 0.0f;
            m_cardBig.GetComponent<TweenPosition>().duration = 0.1f;
            m_cardBig.GetComponent<TweenPosition>().Reset();
            m_cardBig.GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = Time.time + 0.2f;
            globalObject.Instance.playSnd(GAME_SOUND.MOVECARD, 0.0f);
            showCardDesc(false, string.Empty, string.Empty,0, string.Empty);
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                m_destinyLogic.runCurDestinyLogic();
            }
        }
    }
    /// <summary>
    /// Drops a face-down destiny card from y 6 to 2.2 over 0.7 s, starting at once without a timer
    /// check. After 1 s it flips the card, then plays a sound chosen by the card's kind and shows
    /// its description with an OK button.
    /// </summary>
    private void runRoleOpenDestiny()
    {
        if (m_subStep == 0)
        {
            m_cardBig.transform.localScale = new Vector3(2.4f,2.4f,1);
            NGUITools.SetActive(m_cardBig, true);
            m_cardBig.GetComponent<card>().showTitle = false;
            m_cardBig.GetComponent<card>().type = CARD_TYPE.DESTINY;
            m_cardBig.GetComponent<card>().sno = m_destinyLogic.curDestinyCard.serNum;
            m_cardBig.GetComponent<card>().front = false;
            m_cardBig.GetComponent<card>().title = m_destinyLogic.curDestinyCard.title;
            m_cardBig.GetComponent<TweenPosition>().from[0] = 0;
            m_cardBig.GetComponent<TweenPosition>().from[1] = 6;
            m_cardBig.GetComponent<TweenPosition>().to[0] = 0;
            m_cardBig.GetComponent<TweenPosition>().to[1] = 2.2f;
            m_cardBig.GetComponent<TweenPosition>().delay = 0;
            m_cardBig.GetComponent<TweenPosition>().duration = 0.7f;
            m_cardBig.GetComponent<TweenPosition>().Reset();
            m_cardBig.GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = Time.time + 1.0f;
            m_subStep++;
        }
        if (m_subStep == 1)
        {
            if (Time.time > m_delayTimer)
            {
                globalObject.Instance.playSnd(GAME_SOUND.FLIPTRICKCARD, 0.0f);
                m_cardBig.GetComponent<TweenRotation>().Reset();
                m_cardBig.GetComponent<TweenRotation>().PlayForward();
                m_delayTimer = Time.time + 0.3f;
                m_subStep++;
            }
        }
        if (m_subStep == 2)
        {
            if (Time.time > m_delayTimer)
            {
                // A serial in badCardsSno plays DESTINY_BAD and one in neutralCardsSno plays
                // DESTINY_NORMAL; any serial in neither set plays DESTINY_GOOD. Bad is checked
                // first, so a serial in both sets counts as bad.
                if (destinyCards.badCardsSno.Contains(m_destinyLogic.curDestinyCard.serNum))
                {
                    globalObject.Instance.playSnd(GAME_SOUND.DESTINY_BAD, 0.0f);
                }
                else if (destinyCards.neutralCardsSno.Contains(m_destinyLogic.curDestinyCard.serNum))
                {
                    globalObject.Instance.playSnd(GAME_SOUND.DESTINY_NORMAL, 0.0f);
                }
                else globalObject.Instance.playSnd(GAME_SOUND.DESTINY_GOOD, 0.0f);
                showCardDesc(true, m_destinyLogic.curDestinyCard.title, m_destinyLogic.curDestinyCard.desc, 0, string.Empty);
                // The OK button gets argument 0 here, against 1 after the package deal; the step
                // machine then parks at GAME_STEP_MAX.
                showOKBtn(true, 0);
                setGameStep(GAME_STEP.GAME_STEP_MAX);
            }
        }

    }

}
