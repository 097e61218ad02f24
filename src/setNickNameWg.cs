/*
 * Runs a nickname-entry popup: initWg must run first to find the input field and the confirm and
 * close buttons under the bg child, and to route both clicks to onBtnClick. Confirm strips
 * separator characters and rejects blank names. Otherwise it stores the name on the shared player
 * info, refreshes the lobby, saves and hides the popup. Close only plays a sound and hides it.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/setNickNameWg")]
public class setNickNameWg : MonoBehaviour {

    //private
    GameObject m_btnConfirm;
    GameObject m_btnClose;
    UIInput m_input;

    //public methods
    public void initWg()
    {
        m_input = this.transform.FindChild("bg").FindChild("nickName").FindChild("Input").GetComponent<UIInput>();
        m_btnConfirm = this.transform.FindChild("bg").FindChild("btnConfirm").gameObject;
        m_btnClose = this.transform.FindChild("bg").FindChild("btnClose").gameObject;

        // Both buttons share one handler, which tells them apart by GameObject name, so renaming
        // either scene node breaks its case.
        UIEventListener.Get(m_btnConfirm).onClick = onBtnClick;
        UIEventListener.Get(m_btnClose).onClick = onBtnClick;
    }

    //private methods
    void Start() {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void onBtnClick(GameObject btn)
    {
        switch (btn.name)
        {
            //confirm,submit nickname
            case "btnConfirm":
                //use replace to replace special char to empty
                m_input.value = m_input.value.Replace(";", string.Empty);
                m_input.value = m_input.value.Replace(",", string.Empty);
                m_input.value = m_input.value.Replace(":", string.Empty);
                m_input.value = m_input.value.Replace(@"\", string.Empty);
                m_input.value = m_input.value.Replace(@"/", string.Empty);
                //if input nickname is empty
                if (string.IsNullOrEmpty(m_input.value) || m_input.value.Trim().Length == 0)
                {
                    // Whitespace-only names also count as empty: " ;" becomes " " after the
                    // replacements and trims to length 0, so it is cleared and focus goes back to
                    // the input instead of being saved.
                    m_input.value = string.Empty;
                    m_input.isSelected = true;
                    return;
                }
                else
                {
                    // The nickname is set before the lobby refresh and the save so both read the
                    // new value.
                    globalObject.Instance.plInfo.nickname = m_input.value;
                    globalObject.Instance.mainLobbyLogic.updatePlNickname();
                    globalObject.Instance.plInfo.writePlData();
                    NGUITools.SetActive(gameObject, false);
                }
                break;
            case "btnClose":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                NGUITools.SetActive(gameObject, false);
                break;
        }
    }

}
