/*
 * Runs the options panel: it finds its child controls by fixed paths, syncs the sound and music
 * sliders with the volumes stored on globalObject.Instance, and drives two on/off switches. initWg
 * must run before Start, because Start writes into the slider references that initWg looks up.
 * Clicking a switch only moves its thumb and resizes its bar sprite; this class stores nothing
 * else about the switch.
 */
using UnityEngine;

/// <summary>
/// option widget
/// </summary>
[AddComponentMenu("Investor Wars/Game/ui/optionSetWg")]
public class optionSetWg : MonoBehaviour
{
    private GameObject m_btnClose;
    private UISlider m_soundVolume;
    private UISlider m_musicVolume;
    private GameObject m_attributeBar;
    private GameObject m_attributeThumb;
    private GameObject m_effectBar;
    private GameObject m_effectThumb;

    /// <summary>
    /// Every lookup uses a fixed child path; if any name is missing, FindChild returns null and the
    /// chained call throws a NullReferenceException.
    /// </summary>
    public void initWg()
    {
        m_btnClose = transform.FindChild("btnClose").gameObject;
        globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);

        m_soundVolume = transform.FindChild("itemGrid").FindChild("item1").FindChild("sliderBar").GetComponent<UISlider>();
        // Only the sound slider gets a drag-finished callback, which plays a click sound; the
        // music slider has none.
        m_soundVolume.onDragFinished = OnSoundVolumeDragFinished;
        m_musicVolume = transform.FindChild("itemGrid").FindChild("item2").FindChild("sliderBar").GetComponent<UISlider>();

        m_attributeBar = transform.FindChild("itemGrid").FindChild("item3").FindChild("bar").FindChild("front").gameObject;
        m_attributeThumb = transform.FindChild("itemGrid").FindChild("item3").FindChild("bar").FindChild("thumb").gameObject;
        globalObject.addUIEventListenerOnClick(transform.FindChild("itemGrid").FindChild("item3").FindChild("att_off").gameObject, onBtnClick);
        globalObject.addUIEventListenerOnClick(transform.FindChild("itemGrid").FindChild("item3").FindChild("att_on").gameObject, onBtnClick);
        m_effectBar = transform.FindChild("itemGrid").FindChild("item4").FindChild("bar").FindChild("front").gameObject;
        m_effectThumb = transform.FindChild("itemGrid").FindChild("item4").FindChild("bar").FindChild("thumb").gameObject;
        globalObject.addUIEventListenerOnClick(transform.FindChild("itemGrid").FindChild("item4").FindChild("eff_off").gameObject, onBtnClick);
        globalObject.addUIEventListenerOnClick(transform.FindChild("itemGrid").FindChild("item4").FindChild("eff_on").gameObject, onBtnClick);

    }

    void Awake()
    {
        
    }

	// Use this for initialization
	void Start ()
    {
        // Shows the stored volumes on the sliders, using the references that initWg set.
        m_musicVolume.value = globalObject.Instance.musicVolume;
        m_soundVolume.value = globalObject.Instance.sndVolume;
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    /// <summary>
    /// Picks the action by the clicked object's name, so button names in the scene must match these
    /// strings exactly; any other name does nothing.
    /// </summary>
    void onBtnClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "btnClose":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                NGUITools.SetActive(this.gameObject, false);
                break;
            case "att_off":
                // Off puts the thumb at x=7 with a zero-width bar; on puts it at x=57 with a
                // 60-wide bar.
                m_attributeThumb.transform.localPosition = new Vector3(7, 0, 0);
                m_attributeBar.GetComponent<UISprite>().width = 0;
                break;
            case "att_on":
                m_attributeThumb.transform.localPosition = new Vector3(57, 0, 0);
                m_attributeBar.GetComponent<UISprite>().width = 60;
                break;
            case "eff_off":
                m_effectThumb.transform.localPosition = new Vector3(7, 0, 0);
                m_effectBar.GetComponent<UISprite>().width = 0;
                break;
            case "eff_on":
                m_effectThumb.transform.localPosition = new Vector3(57, 0, 0);
                m_effectBar.GetComponent<UISprite>().width = 60;
                break;
        }
    }

   /// <summary>
   /// Copies the sound slider's current value into the global sound volume.
   /// </summary>
   public void onSoundVolumeChange()
   {
       globalObject.Instance.sndVolume = m_soundVolume.value;
   }

    void OnSoundVolumeDragFinished()
   {
       globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);                      
   }

   /// <summary>
   /// Copies the music slider's value into the global music volume, the same way the sound handler
   /// does.
   /// </summary>
   public void onMusicVolumeChange()
   {
       globalObject.Instance.musicVolume = m_musicVolume.value;
   }       
}
