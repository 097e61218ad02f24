/*
 * Runs the first-time nickname entry. The panel slides in and shows the platform user name as the
 * ID. On confirm, the typed name is cleaned, and if anything but spaces remains, it is stored on
 * the player info and the lobby is asked for role selection. Like the role picker, it moves by
 * tweens and lets m_step block clicks until the move-in ends.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/initSetNickNameWg")]
public class initSetNickNameWg : MonoBehaviour
{
    GameObject m_btnConfirm;
    UIInput m_input;

    private enum STEP
    {
        ON_MOVE,
        IDLE,
        MAX,
    }

    private STEP m_step;

    public void initChildObject()
    {
        m_input = transform.FindChild("bg").FindChild("nickName").FindChild("Input").GetComponent<UIInput>();
        m_btnConfirm = transform.FindChild("bg").FindChild("btnConfirm").gameObject;
        UIEventListener.Get(m_btnConfirm).onClick = onBtnClick;

        // Displays Social.localUser.userName from the platform's local user.
        transform.FindChild("bg/ID/num").GetComponent<UILabel>().text = Social.localUser.userName;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// Moves along x only: in from 960 to 0, or out from 0 to -960. The finish handlers are found
    /// by name through callWhenFinished, so they must keep these names.
    /// </summary>
    public void initShow(bool moveIn)
    {
        if (moveIn)
        {
            transform.localPosition = new Vector3(960, 0, 0);
            NGUITools.SetActive(this.gameObject, true);
            gameObject.GetComponent<TweenPosition>().from[0] = 960;
            gameObject.GetComponent<TweenPosition>().to[0] = 0;
            gameObject.GetComponent<TweenPosition>().Reset();
            gameObject.GetComponent<TweenPosition>().PlayForward();
            gameObject.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
            gameObject.GetComponent<TweenPosition>().callWhenFinished = "onMoveInFinished";
            m_step = STEP.ON_MOVE;
        }
        else
        {
            gameObject.GetComponent<TweenPosition>().from[0] = 0;
            gameObject.GetComponent<TweenPosition>().to[0] = -960;
            gameObject.GetComponent<TweenPosition>().Reset();
            gameObject.GetComponent<TweenPosition>().PlayForward();
            gameObject.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
            gameObject.GetComponent<TweenPosition>().callWhenFinished = "onMoveOutFinished";
            m_step = STEP.ON_MOVE;
        }
    }

    private void onBtnClick(GameObject btn)
    {
        if (m_step == STEP.IDLE)
        {
            //apple reject: 7.19.8 Nickname Restriction
            m_input.value = m_input.value.Replace(";", string.Empty);
            // Together with the line above and those below, this removes every ; , : \ and /
            // character, so "a/b;c" becomes "abc".
            m_input.value = m_input.value.Replace(",", string.Empty);
            m_input.value = m_input.value.Replace(":", string.Empty);
            m_input.value = m_input.value.Replace("\\", string.Empty);
            m_input.value = m_input.value.Replace("/", string.Empty);
            // An empty or all-space result clears the field and refocuses it, with nothing stored.
            // For example, " ; " cleans to " " and is rejected.
            if (string.IsNullOrEmpty(m_input.value) || m_input.value.Trim().Length == 0)
            {
                m_input.value = string.Empty;
                m_input.isSelected = true;
            }
            else
            {
                // Only a name with visible characters reaches this point. The lobby logic is then
                // asked for the INIT_ROLE_SELECT step.
                globalObject.Instance.plInfo.nickname = m_input.value;

                //進入"選擇起始角色"
                globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.INIT_ROLE_SELECT);
            }
        }
    }

    private void onMoveInFinished(TweenPosition twPos)
    {
        m_step = STEP.IDLE;
    }

    /// <summary>
    /// Only hides the panel; unlike the role picker, it starts no scene change.
    /// </summary>
    private void onMoveOutFinished(TweenPosition twPos)
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
