/*
 * Runs the first-time starting-role picker. The panel slides in and the player picks one of three
 * role toggles. Confirm stores the choice and slides the panel out, then the loading scene opens
 * with the lobby as the next scene. Tween callbacks switch m_step between ON_MOVE and IDLE, so
 * clicks count only while the panel is at rest.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/initRoleSelectWg")]
public class initRoleSelectWg : MonoBehaviour
{
    private GameObject[] m_toogleBtnRole;

    private GameObject m_btnConfirm;

    private enum STEP
    {
        ON_MOVE,
        IDLE,
        MAX,
    }

    /// <summary>
    /// Starts as ON_MOVE, the enum's first value, so clicks are ignored until a move-in tween
    /// finishes.
    /// </summary>
    private STEP m_step;

    public void initChildObject()
    {
        m_toogleBtnRole = new GameObject[3];
        for (int i = 0; i < m_toogleBtnRole.Length; i++)
        {
            // role1 to role3 under bg/roleGrid. These names matter, because onBtnClick reads the
            // role number from them.
            m_toogleBtnRole[i] = transform.FindChild("bg").FindChild("roleGrid").FindChild("role" + (i + 1)).gameObject;
        }

        m_btnConfirm = transform.FindChild("bg").FindChild("btnConfirm").gameObject;
        UIEventListener.Get(m_btnConfirm).onClick = onBtnClick;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// Moves along x only: in from 960 to 0, or out from 0 to -960. The finish handler is named in
    /// callWhenFinished and sent to eventReceiver, so renaming onMoveInFinished or
    /// onMoveOutFinished breaks the callback.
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
            foreach (GameObject go in m_toogleBtnRole)
            {
                if (go.GetComponent<UIToggle>().value)
                {
                    // Trim strips any of the characters r, o, l, e from both ends, so "role2"
                    // becomes "2" and the stored index is 2.
                    globalObject.Instance.plSelRoleIdx = System.Convert.ToInt32(go.name.Trim("role".ToCharArray()));

                    initShow(false);
                }
            }
        }
    }

    private void onMoveInFinished(TweenPosition twPos)
    {
        m_step = STEP.IDLE;
    }

    /// <summary>
    /// Hides the panel and opens the loading scene, with lobby set as the scene to load after it.
    /// </summary>
    private void onMoveOutFinished(TweenPosition twPos)
    {
        NGUITools.SetActive(this.gameObject, false);

        //進入遊戲場景
        globalObject.curScene = SCENE.INIT_SET_SCN;
        globalObject.sceneAfterLoading = "lobby";
        globalObject.Instance.changeScene("loading", true);
    }
}
