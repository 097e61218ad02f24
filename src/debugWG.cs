/*
 * Runs an on-screen debug panel: it shows a frame rate counted over windows of about one second,
 * shows or hides a log list when a button is clicked, and lets any code add log lines through the
 * static outPut once Start has found the list.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/global/debugWG")]
public class debugWG : MonoBehaviour {
	private static GameObject m_debugInfo;
	private static UITextList m_debugLabel;
	private UILabel m_fpsInfo;
	// Use this for initialization
	void Start () {
		// The log objects are static, so only the first instance, or one running after the old
		// objects were destroyed, looks them up again.
		if (!m_debugInfo){
			m_debugInfo = transform.FindChild("labDebug").gameObject;
			m_debugLabel = transform.FindChild("labDebug").FindChild("Label").GetComponent<UITextList>();
		}
		
		globalObject.addUIEventListenerOnClick(transform.FindChild("btnDebug").gameObject,onBtnClick);
		m_fpsInfo = transform.FindChild("labFPS").GetComponent<UILabel>();
		
		timeA = Time.timeSinceLevelLoad;
	}
	
	private float timeA;
	private int fps = 0;
	private int lastFPS = 0;
	void Update () {
		if (Time.timeSinceLevelLoad - timeA <= 1){		//一秒鐘內
			fps++;		//紀錄一下fps次
		}else {
			// Adds one for the current frame, which closes the window without being counted; with
			// 59 frames counted, 60 is shown.
			lastFPS = fps+1;
			timeA = Time.timeSinceLevelLoad;		//時間重新塞
			fps = 0;		//fps歸0
		}
		
		m_fpsInfo.text = "FPS: "+lastFPS.ToString();
	}
	
	private void onBtnClick(GameObject btn){
		if (m_debugInfo.gameObject.activeSelf){
			NGUITools.SetActive (m_debugInfo.gameObject,false);
		}else {
			NGUITools.SetActive (m_debugInfo.gameObject,true);
		}
	}
	
	public static void outPut(string outputStr){
		if ((bool)m_debugInfo){
			m_debugLabel.Add (outputStr);
			m_debugLabel.scrollValue = 1;
		}
	}
}
