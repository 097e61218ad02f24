/*
 * Controls one achievement row. It shows the title, text and reward of an entry in clItems.infos,
 * and lets the player claim the reward by clicking the reward icon. The owner calls
 * initChildObject first, then sets index and state, and can supply afterRewardGet to hear about
 * claims.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/completeItem")]
public class completeItem : MonoBehaviour
{
    private UILabel m_title;
    private UILabel m_content;
    private UILabel m_rewardCnt;
    private GameObject m_check;
    private GameObject m_rewardIcon;
    private GameObject m_newGetIcon;

    private GameObject m_currencyIcon;

    /// <summary>
    /// Index into clItems.infos, written through the index property.
    /// </summary>
    private int m_index;
    private int m_state;

    private achievementItemInfo m_itemInfo;

    //call back;
    public delegate void VoidDelegate();
    /// <summary>
    /// Called after a reward is taken; may stay null.
    /// </summary>
    public VoidDelegate afterRewardGet;

    /// <summary>
    /// Looks up the child widgets and registers onItemClick on the reward icon. The index and state
    /// setters throw if used before this runs.
    /// </summary>
    public void initChildObject()
    {
        m_title = transform.FindChild("title").GetComponent<UILabel>();
        m_content = transform.FindChild("content").GetComponent<UILabel>();
        m_check = transform.FindChild("check").gameObject;
        m_rewardIcon = transform.FindChild("rewardIcon").gameObject;
        m_newGetIcon = m_rewardIcon.transform.FindChild("stateNewGet").gameObject;
        m_rewardCnt = m_rewardIcon.transform.FindChild("medal_pearl/num").GetComponent<UILabel>();
        m_currencyIcon = transform.FindChild("rewardIcon/medal_pearl").gameObject;

        globalObject.addUIEventListenerOnClick(m_rewardIcon.gameObject, onItemClick);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void onItemClick(GameObject go)
    {
        // Only state 0 claims. The reward is taken through clItems.infos at m_index, then the
        // owner is called back. This method does not change m_state itself.
        if (state == 0)
        {
            //sfx
            globalObject.Instance.playSnd(GAME_SOUND.GET_ITEM, 0);
            //遮罩
            globalObject.Instance.mainLobbyLogic.attachGetItemAniOn(go);

            // In the tutorial, a claim moves the lobby to TEACH_STEP_11.
            if (globalObject.isTeachMode)
                globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_11);

            clItems.infos[m_index].rewardTake();
            
            if(afterRewardGet != null)
                afterRewardGet();
        }
    }

    public int index
    {
        // Loads title, content and reward count from clItems.infos. The sprite changes only for
        // MEDAL or PEARL, so any other reward type keeps the previous sprite. MakePixelPerfect
        // then sizes the icon to the sprite.
        set
        {
            m_index = value;
            m_itemInfo = clItems.infos[m_index];
            m_title.text = m_itemInfo.title;
            m_content.text = m_itemInfo.content;

            if (m_itemInfo.rewardType == CURRENCY_TYPE.MEDAL)
                m_currencyIcon.GetComponent<UISprite>().spriteName = "lobby_icon_medal";
            else if (m_itemInfo.rewardType == CURRENCY_TYPE.PEARL)
                m_currencyIcon.GetComponent<UISprite>().spriteName = "lobby_icon_pearl";

            m_currencyIcon.GetComponent<UISprite>().MakePixelPerfect();
            m_rewardCnt.text = m_itemInfo.rewardCnt.ToString();
        }

        get { return m_index; }
    }

    public int state
    {
        // State -1 shows no check and no new badge, with the toggle off. State 0 shows the check
        // and the new badge, with the toggle off. State 1 shows the check with the toggle on.
        // Other values are stored but leave the visuals unchanged.
        set
        {
            m_state = value;
            switch (m_state)
            {
                case -1:
                    NGUITools.SetActive(m_check, false);
                    NGUITools.SetActive(m_newGetIcon, false);
                    m_rewardIcon.GetComponent<UIToggle>().value = false;
                    break;

                case 0:
                    NGUITools.SetActive(m_check, true);
                    NGUITools.SetActive(m_newGetIcon, true);
                    m_rewardIcon.GetComponent<UIToggle>().value = false;
                    break;

                case 1:
                    NGUITools.SetActive(m_check, true);
                    NGUITools.SetActive(m_newGetIcon, false);
                    m_rewardIcon.GetComponent<UIToggle>().value = true;
                    break;
            }
        }

        get { return m_state; }
    }

    public GameObject getRewardIcon()
    {
        return m_rewardIcon;
    }
}
