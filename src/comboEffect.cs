/*
 * Plays a combo word animation in one of two layouts, chosen in Awake by which children exist: a
 * store layout with upper and lower background copies, or a pickup layout with a small word and a
 * light. playComboEffect stores the effect object, picks sprite names for its flag, then resets
 * and replays the matching tweens. The finishing alpha tween calls onComboEffectPlayFinished by
 * name, which may show a tip and then reports to the main game logic. For store effects, Update
 * also fires a game effect about one second after the start. The effect type passed in must match
 * the layout, since the other layout's children stay null.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/comboEffect")]
public class comboEffect : MonoBehaviour {
    GameObject m_wordBgU;
    GameObject m_wordBgD;
    GameObject m_wordSmall;
    GameObject m_light;

    /// <summary>
    /// Game time at which the store effect fires; 0 means nothing is pending.
    /// </summary>
    float m_effectPlayTimer = 0;

    /// <summary>
    /// Null until the first play, so Update does nothing before then.
    /// </summary>
    COMBO_EFFECT_OBJECT m_curComboEffectObject;

    void Awake()
    {
        // Only one layout's children are found; the other pair of fields stays null.
        if (transform.FindChild("wordBgU") != null)
        {
            m_wordBgU = transform.FindChild("wordBgU").gameObject;
            m_wordBgD = transform.FindChild("wordBgD").gameObject;
        }
        else if (transform.FindChild("word") != null)
        {
            m_wordSmall = transform.FindChild("word").gameObject;
            m_light = transform.FindChild("light").gameObject;
        }
    }
	void Start () {
	
	}
	
	void Update () {
        // Pickup plays no timed effect, so it returns at once.
        if (m_curComboEffectObject != null)
        {
            //pickup bonus
            if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP)
            {
                return;
            }
            //store stock/estate effect
            if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE)
            {
                // The timer is zeroed before the effect plays, so it fires once per
                // playComboEffect; FLAG_MONOPOLY_OPP and any other flag not listed play nothing.
                if (m_effectPlayTimer != 0 && Time.time > m_effectPlayTimer)
                {
                    m_effectPlayTimer = 0;

                    if (m_curComboEffectObject != null)
                    {
                        switch (m_curComboEffectObject.effectWordFlag)
                        {
                            case PROFIT_COMBO_FLAG.FLAG_MONOPOLY:
                            case PROFIT_COMBO_FLAG.FLAG_CHAINS:
                            case PROFIT_COMBO_FLAG.FLAG_AFFILIATES:
                            case PROFIT_COMBO_FLAG.FLAG_MAX:
                                globalObject.Instance.mainGameLogic.playGameEffect(EFFECTS.EFF_COMBO_BOOM_GOLD);
                                break;
                            case PROFIT_COMBO_FLAG.FLAG_SUPPORT:
                            case PROFIT_COMBO_FLAG.FLAG_PREDOMINANT:
                                globalObject.Instance.mainGameLogic.playGameEffect(EFFECTS.EFF_COMBO_THUNDER_BLUE);
                                break;
                            case PROFIT_COMBO_FLAG.FLAG_CONTEND:
                                globalObject.Instance.mainGameLogic.playGameEffect(EFFECTS.EFF_COMBO_THUNDER_RED);
                                break;
                        }

                    }
                }
            }
        }      
	}


    /// <summary>
    /// Invoked through the tween's callWhenFinished string, so renaming this method silently stops
    /// the callback; a tip is shown only for store effects with a non-empty tipString.
    /// </summary>
    void onComboEffectPlayFinished(TweenAlpha twAlpha)
    {
        if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE)
        {
            if (m_curComboEffectObject.tipString.Length > 0)
            {
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(m_curComboEffectObject.tipString, -1f, 0, 0);
            }            
        }

        //do not hide comboEffects here , fading out may have probem
        globalObject.Instance.mainGameLogic.onWordComboEffectFinish(m_curComboEffectObject.wordEffectType);
    }

    /// <summary>
    /// Flags not listed leave the sprite name empty; store sets the same sprite on itself and both
    /// background copies, and MakePixelPerfect resizes each to the sprite's native size.
    /// </summary>
    void setCurComboType(COMBO_EFFECT_OBJECT curCEObj)
    {
        m_curComboEffectObject = curCEObj;
        string spriteName=string.Empty;
        if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP)
        {
            switch (m_curComboEffectObject.effectWordFlag)
            {
                case PROFIT_COMBO_FLAG.FLAG_CHAINS: spriteName = "comboeffect_after_chains"; break;
                case PROFIT_COMBO_FLAG.FLAG_CONTEND: spriteName = "comboeffect_after_contend"; break;
                case PROFIT_COMBO_FLAG.FLAG_MONOPOLY: spriteName = "comboeffect_after_monopoly"; break;
                case PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP: spriteName = "comboeffect_after_be_monopoly"; break;
                case PROFIT_COMBO_FLAG.FLAG_AFFILIATES: spriteName = "comboeffect_after_affiliates"; break;
                case PROFIT_COMBO_FLAG.FLAG_SUPPORT: spriteName = "comboeffect_after_support"; break;
                case PROFIT_COMBO_FLAG.FLAG_PREDOMINANT: spriteName = "comboeffect_after_predominant"; break;
            }
            m_wordSmall.GetComponent<UISprite>().spriteName = spriteName;
        }
        else if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE)
        {
            switch (m_curComboEffectObject.effectWordFlag)
            {
                case PROFIT_COMBO_FLAG.FLAG_CHAINS: spriteName = "comboeffect_chains"; break;
                case PROFIT_COMBO_FLAG.FLAG_CONTEND: spriteName = "comboeffect_contend"; break;
                case PROFIT_COMBO_FLAG.FLAG_MONOPOLY: spriteName = "comboeffect_monopoly"; break;
                case PROFIT_COMBO_FLAG.FLAG_AFFILIATES: spriteName = "comboeffect_affiliates"; break;
                case PROFIT_COMBO_FLAG.FLAG_SUPPORT: spriteName = "comboeffect_support"; break;
                case PROFIT_COMBO_FLAG.FLAG_PREDOMINANT: spriteName = "comboeffect_predominant"; break;
                case PROFIT_COMBO_FLAG.FLAG_MAX: spriteName = "gameclear_complete"; break;
            }

            gameObject.GetComponent<UISprite>().spriteName = spriteName;
            m_wordBgU.GetComponent<UISprite>().spriteName = spriteName;
            m_wordBgD.GetComponent<UISprite>().spriteName = spriteName;

            gameObject.GetComponent<UISprite>().MakePixelPerfect();
            m_wordBgU.GetComponent<UISprite>().MakePixelPerfect();
            m_wordBgD.GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    public void playComboEffect(COMBO_EFFECT_OBJECT curCEObj)
    {
        setCurComboType(curCEObj);
        NGUITools.SetActive(gameObject, true);
        if (curCEObj.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP)
        {
            // After the tween reset the height is forced to 0, so the height tween grows the word
            // from nothing while the alpha tween, on finishing, triggers the callback.
            gameObject.GetComponent<UISprite>().alpha = 1f;
            gameObject.GetComponent<TweenHeight>().Reset();
            gameObject.GetComponent<UISprite>().height = 0;
            gameObject.GetComponent<TweenHeight>().PlayForward();
            gameObject.GetComponent<TweenAlpha>().Reset();
            gameObject.GetComponent<TweenAlpha>().PlayForward();
            gameObject.GetComponent<TweenAlpha>().eventReceiver = gameObject;
            gameObject.GetComponent<TweenAlpha>().callWhenFinished = "onComboEffectPlayFinished";
            
            //light
            m_light.GetComponent<TweenAlpha>().Reset();
            // The light starts fully transparent before its fade and slide replay.
            m_light.GetComponent<UISprite>().alpha = 0;
            m_light.GetComponent<TweenAlpha>().PlayForward();
            m_light.GetComponent<TweenPosition>().Reset();
            m_light.GetComponent<TweenPosition>().PlayForward();
        }
        else if (curCEObj.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE)
        {
            gameObject.GetComponent<TweenScale>().Reset();
            gameObject.GetComponent<TweenScale>().PlayForward();

            m_wordBgU.GetComponent<TweenScale>().Reset();
            m_wordBgU.GetComponent<TweenPosition>().Reset();
            m_wordBgU.GetComponent<TweenAlpha>().Reset();
            m_wordBgU.GetComponent<TweenScale>().PlayForward();
            m_wordBgU.GetComponent<TweenPosition>().PlayForward();
            m_wordBgU.GetComponent<TweenAlpha>().PlayForward();

            // For store effects the finish callback hangs on the lower background's alpha tween,
            // set before its reset and replay.
            m_wordBgD.GetComponent<TweenAlpha>().eventReceiver = gameObject;
            m_wordBgD.GetComponent<TweenAlpha>().callWhenFinished = "onComboEffectPlayFinished";
            m_wordBgD.GetComponent<TweenScale>().Reset();
            m_wordBgD.GetComponent<TweenPosition>().Reset();
            m_wordBgD.GetComponent<TweenAlpha>().Reset();
            m_wordBgD.GetComponent<TweenScale>().PlayForward();
            m_wordBgD.GetComponent<TweenPosition>().PlayForward();
            m_wordBgD.GetComponent<TweenAlpha>().PlayForward();

            // Arms the timer Update checks, so the game effect follows one second after the
            // animation and sound start.
            m_effectPlayTimer = Time.time + 1f;
            globalObject.Instance.playSnd(18, 0f);
        }

    }

}
