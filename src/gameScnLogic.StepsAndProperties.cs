/*
 * Declares the game step enumeration and callback delegate types for the scene logic. Properties
 * expose its camera, logic and widget fields, and a comparer ranks roles by total assets. Most
 * properties just pass through to backing fields, while a few do more work: the camera property
 * picks a field of view from the screen aspect ratio, and the teach step setter restarts the
 * tutorial speech.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class gameScnLogic : MonoBehaviour
{
    /// <summary>
    /// Callback type with no arguments, run after a message button.
    /// </summary>
    public delegate void afterMsgBtnDelegate();
    /// <summary>
    /// Callback type that receives the getTimes count when a role gets cards.
    /// </summary>
    public delegate void afterRoleGetCardDelegate(int getTimes);

    #region game state defines
    public enum GAME_STEP
    {
        LOGIN_REWARD,                   //进入游戏后,第一次获得卡牌
        INIT_LOAD,                      //游戏初始化的动画
        INIT_GET_CARD,                  //初始化每个角色的卡牌表
        GAME_START,                     //游戏初始化完毕,角色互相打招呼
        ON_CARDUSE_SELECT,              //玩家开始选择使用道具卡
        POPULAR_VALUE_UPDATE,           //根据商业街名次,更新角色的人气值
        ENTRY_ROLE_ROUND,               //角色被选中,获取道具还是商品卡
        RUN_ROLE_ROUND,                 //角色进入回合逻辑
        RUN_ROLE_REST,                  //角色跳过回合逻辑
        WAIT_CAMERA_ZOOMIN,             //角色回合,视角拉近,逻辑暂时中止
        WAIT_CAMERA_ZOOMOUT,            //角色回合看资产时,视角拉近,逻辑暂时中止
        RUN_ROLE_MOVE,                  //角色移动开始
        ON_ROLE_MOVE_FINISH,            //角色移动结束,逻辑开始
        ROLE_USE_CARD,                  //角色使用卡牌
        CARD_USE_ON_ROLE,               //角色使用卡牌结束
        DEFENCE_CARD_USE_CAUSE_DESTINY,     //因为前置卡，破坏猛龙事件
        DEFENCE_CARD_USE_CAUSE_TRICK,       //因为前置卡，破坏陷阱事件
        AFTER_DISASTER,                 //无操作屋子内，可弃卡摸房
        ROLE_GET_CARD,                  //角色获得卡牌
        ROLE_GET_3CARD,                 //角色停留待医院或监狱,获得的卡牌数量
        ROLE_DROP_CARD,                 //角色不能过拥有卡牌数量上限,需要丢弃
        ROLE_OPEN_DESTINY,              //角色决定打开命运
        RUN_CUR_DESTINY,                //执行命运
        AFTER_ROLE_MOVE,                //角色移动后，采取的动作
        COMBOEFFECT_WORD,               //turn kanji light on
        COMBOEFFECT_BUILDING,           //turn a group of building light on
        DESTINY_EFFECT_ITEM,            //play destiny effect
        TRICK_EFFECT_ITEM,              //play trick effect
        NEXT_ROLE,                      //轮到下一个角色
        TURN_OVER,                      //新的一周开始
        ASSET_WEEK_SUMMARY,             //一周经过后，资产发生变化
        ROLE_INCOME_GET,                //角色获得收入，时间经过
        ASSET_MONTH_SUMMARY,            //时间经过后，税金的处理
        NEXT_TURN,                      //新的一周，启动逻辑
        ASK_ROLE_SPECIAL_SKILL,         //询问是否使用角色特殊技能
        PLAY_ROLE_SPECIAL_SKILL,
        MISSION_COMPLATE,               //任务达成
        GAME_SET,                       //任务终了、游戏结束
        GAME_FINAL,
        INIT_ADD_POPULAR,               //游戏开始前，玩家加人气
        /// <summary>
        /// Comes after the 40 real steps, so its value is 40 and it can serve as the step count.
        /// </summary>
        GAME_STEP_MAX
    }
    #endregion

    #region Member Properties
    /// <summary>
    /// Plain pass-through with no validation, so any step value can be stored.
    /// </summary>
    public GAME_STEP nextStepAfterZoomInOut
    {
        set { m_nextStepAfterZoomInOut = value; }
        get { return m_nextStepAfterZoomInOut; }
    }

    public float delayTimer
    {
        set { m_delayTimer = value; }
        get { return m_delayTimer; }
    }

    public float cameraFieldView
    {
        get
        {
            // Each read uses the live aspect. A 4:3 screen (about 1.333) gets m_mainCameraFV43,
            // and a 16:9 screen (about 1.778) gets m_mainCameraFV169.
            return Camera.main.aspect <= 1.5f ? m_mainCameraFV43 : m_mainCameraFV169;
        }
    }

    public negotiationWg negotiationWgCtrl
    {
        // Looks up the plCtrlWg component again on every read.
        get { return m_uiPlControlWg.GetComponent<plCtrlWg>().negotiationWgCtrl; }
    }

    public int curTurns
    {
        get { return m_curTurns; }
    }

    public destinyLogic destinylogic
    {
        get { return m_destinyLogic; }
    }

    public trickCardLogic trickcardlogic
    {
        get { return m_trickCardLogic; }
    }

    public roleBase systemRole
    {
        get { return m_systemRole; }
    }

    public bool showMask
    {
        // Write-only. It shows or hides the black mask object directly.
        set { NGUITools.SetActive(m_blackMask, value); }
    }

    public int teachStep
    {
        get { return m_teachStep; }
        set
        {
            // Outside teach mode the assigned value is dropped and m_teachStep stays unchanged.
            if (globalObject.isTeachMode)
            {
                NGUITools.SetActive(m_teachArrowOnBtn, false);
                m_teachStep = value;
                // The speech index is offset from ST_MOVE, so step 2 plays teachInfos entry
                // ST_MOVE + 2.
                m_roleSpeakWg.GetComponent<roleSpeakWg>().setSpeakInfoListIdxArr(speakInfoList.teachInfos, new int []{SPEECH_TEACH.ST_MOVE + m_teachStep});
                m_roleSpeakWg.GetComponent<roleSpeakWg>().begin();
            }
        }
    }

    public static GameObject cardTmp
    {
        get { return m_cardTmp; }
    }

    public roleSpeakWg roleSpkWg
    {
        get { return m_roleSpeakWg.GetComponent<roleSpeakWg>(); }
    }
    #endregion

    #region role compartion
    public class rolesRankComparer : IComparer
    {
        /// <summary>
        /// Sorts in descending order of cash plus land and building estate.
        /// </summary>
        int IComparer.Compare(object r1, object r2)
        {
            roleBase role1 = r1 as roleBase;
            roleBase role2 = r2 as roleBase;

            int cash1 = role1.cash + role1.landEstate + role1.buildingEstate;
            int cash2 = role2.cash + role2.landEstate + role2.buildingEstate;

            // When two distinct roles have equal totals, the first argument is always reported as
            // smaller, so it sorts ahead. Only the same object returns 0.
            if (role1 != role2 && cash2 == cash1)
            {
                return -1;
            }
            else
            {
                // With role1 at 100 and role2 at 250 this returns 150, so role2 ranks first.
                return cash2 - cash1;
            }
        }
    }
    #endregion
};
