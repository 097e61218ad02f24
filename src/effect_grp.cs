/*
 * Runs one screen effect at a time as a per-frame state machine. beginEffect picks the effect and
 * resets its step counter, Update drives the matching run method each frame, and endEffect
 * switches to NONE and hides the thunder and boom objects. The stage-clear effect waits briefly,
 * spawns sparkle and firework prefabs, then lights fireworks one by one at random intervals; the
 * number lit depends on the stage's star count. The blue thunder replays in a loop, the red
 * thunder is simply shown, and the gold boom plays its particle tree once.
 */
using System;
using UnityEngine;



[AddComponentMenu("Investor Wars/Game/effect/effect_grp")]
public class effect_grp : MonoBehaviour {

    public GameObject		m_fireworkGrpTmp;				// 煙火特效
    private GameObject		m_grpClear;						// 過關
    private GameObject		m_sparkParticlesTmp;			// 金色小粒子
    private GameObject[]	m_fireWorks;
    private GameObject		m_thunderBlue;					// 技安一擊
    private GameObject		m_thunderRed;					// 驚天一擊
    private GameObject      m_boomGold;                     // 超級一擊
    private Camera			m_fireWorkCamera;       		// 大砲攝影機

    private EFFECTS			m_curEffect;					// 目前效果ID
    private int				m_step;							// 執行步驟
    private float			m_delayTimer;					// 延遲ＴＩＭＥＲ

    private int[]			m_fireworkIdx = {0,1,2,3,4,5};	// 煙火特效

    /// <summary>
    /// All child lookups are cached here, so the named children and "gameUIRoot/UIComboEffect" must
    /// exist when the object wakes; a missing one makes .gameObject or GetComponent throw.
    /// </summary>
    void Awake() {
        m_grpClear = transform.FindChild("grpClear").gameObject;

        m_sparkParticlesTmp = Resources.Load("effect/SparkleParticles") as GameObject;

        m_thunderBlue = transform.FindChild("comboEffectCamera").FindChild("combo_blue_Thunder").gameObject;
        m_thunderBlue.GetComponent<ParticleSystem>().playbackSpeed = 3.0f;

        m_thunderRed = GameObject.Find("gameUIRoot/UIComboEffect").transform.FindChild("effectThunder").gameObject;
       
        m_fireWorkCamera = transform.FindChild("frontEffectCamera").GetComponent<Camera>();

        m_boomGold = transform.FindChild("comboEffectCamera").FindChild("combo_gold_Boom").gameObject;
        m_boomGold.GetComponent<ParticleSystem>().playbackSpeed = 8.0f;
        m_boomGold.transform.FindChild("Explode").GetComponent<ParticleSystem>().playbackSpeed = 6.0f;
        m_boomGold.transform.FindChild("Ray1").GetComponent<ParticleSystem>().playbackSpeed = 2.0f;
        m_boomGold.transform.FindChild("Ray1").GetComponent<ParticleSystem>().playbackSpeed = 2.0f;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // With NONE, or any value not listed here, nothing runs, so an effect stops advancing as
        // soon as m_curEffect changes.
        switch(m_curEffect) {
            case EFFECTS.EFF_CLEAR:
                runEffct_Clear();
                break;
            case EFFECTS.EFF_COMBO_THUNDER_BLUE:
                runEffect_ThunderBlue();
                break;
            case EFFECTS.EFF_COMBO_THUNDER_RED:
                runEffect_ThunderRed();
                break;
            case EFFECTS.EFF_COMBO_BOOM_GOLD:       // 超級一擊
                runEffect_BoomGold();
                break;
        }
    }

    /// <summary>
    /// Only the clear effect needs a start delay; it sets 0.2 s so the first spawn happens a little
    /// after the call.
    /// </summary>
    public void beginEffect(EFFECTS effect) {
        m_curEffect = effect;

        switch(effect) {
            case EFFECTS.EFF_CLEAR:
                m_step = 0;
                m_delayTimer = Time.time + 0.2f;
                break;
            case EFFECTS.EFF_COMBO_THUNDER_BLUE:
                m_step = 0;
                break;
            case EFFECTS.EFF_COMBO_THUNDER_RED:
                m_step = 0;
                break;
            case EFFECTS.EFF_COMBO_BOOM_GOLD:
                m_step = 0;
                break;
        }
    }


    /// <summary>
    /// The clear effect's spawned objects are not touched here; they stay under grpClear.
    /// </summary>
    public void endEffect() {
        m_curEffect = EFFECTS.NONE;

        m_thunderBlue.GetComponent<ParticleSystem>().Stop();
        NGUITools.SetActive(m_thunderBlue, false);

        m_boomGold.GetComponent<ParticleSystem>().Stop();
        NGUITools.SetActive(m_boomGold, false);

        NGUITools.SetActive(m_thunderRed, false);
    }


    /// <summary>
    /// Step 0 spawns the prefabs; each later step lights one firework. With curStarCnts 3, m_step
    /// runs from 1 to 6 and lights m_fireWorks[0] to [4]. The wait before [4] is 1.2 s, and
    /// reaching 6 sets NONE.
    /// </summary>
    private void runEffct_Clear() {
        if ( m_step == 0 ) {
            if ( Time.time > m_delayTimer ) {
                GameObject lo_sparkParticles = GameObject.Instantiate(m_sparkParticlesTmp) as GameObject;
                lo_sparkParticles.transform.parent = m_grpClear.transform;
                lo_sparkParticles.transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);

                GameObject lo_fireworkGrp = GameObject.Instantiate(m_fireworkGrpTmp) as GameObject;
                lo_fireworkGrp.transform.parent = m_grpClear.transform;
                lo_fireworkGrp.transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);
                lo_fireworkGrp.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                // The firework group must contain children named "Fireworks1" up to twice the star
                // count, or the lookup throws.
                m_fireWorks = new GameObject[globalObject.Instance.mapStageInfo.curStarCnts * 2];
                for ( int ii=0 ; ii<m_fireWorks.Length ; ii++ ) {
                    m_fireWorks[ii] = lo_fireworkGrp.transform.FindChild( "Fireworks" + (ii+1).ToString() ).gameObject;
                }
                
                NGUITools.SetActive(lo_sparkParticles, true);

                // 隨機化顯示煙火順序
                for ( int ii=0 ; ii<11 ; ii++ ) {
                    utilityFunc.randomIntArray(m_fireworkIdx);
                }

                m_step ++;
                m_delayTimer = Time.time + 0.7f;
            }
        }
        else {
            if ( Time.time > m_delayTimer ) {
                NGUITools.SetActive(m_fireWorks[m_step-1], true);
                // Between fireworks the gap is a random 0.4 to 0.6 s.
                m_delayTimer = Time.time + UnityEngine.Random.Range(0.4f, 0.6f);

                m_step ++;

                if ( m_step==globalObject.Instance.mapStageInfo.curStarCnts * 2-1 ) {
                    m_delayTimer = Time.time + 1.2f;
                }

                if ( m_step==globalObject.Instance.mapStageInfo.curStarCnts * 2 ) {
                    m_curEffect = EFFECTS.NONE;
                }
            }
        }
    }

    /// <summary>
    /// Steps 0, 1 and 2 play the burst, wait until the particles die out, then pause 1.6 s and go
    /// back to 0, so the thunder repeats until endEffect or another beginEffect.
    /// </summary>
    private void runEffect_ThunderBlue() {
        if ( m_step == 0 ) {
            globalObject.Instance.playSnd(19);									        // 播放 技安一擊音效
            NGUITools.SetActive(m_thunderBlue, true);
            m_thunderBlue.GetComponent<ParticleSystem>().Play();

            m_step ++;
        }

        if ( m_step == 1 ) {
            if ( !m_thunderBlue.GetComponent<ParticleSystem>().IsAlive() ) {
                NGUITools.SetActive(m_thunderBlue, false);

                m_step = 2;
                m_delayTimer = Time.time + 1.6f;
            }
        }
        
        if ( m_step == 2 ) {
            if ( Time.time > m_delayTimer ) {
                m_step = 0;
            }
        }
    }

    /// <summary>
    /// Step 0 shows the object once; it then stays visible until endEffect hides it.
    /// </summary>
    private void runEffect_ThunderRed() {
        if ( m_step == 0 ) {
            globalObject.Instance.playSnd(20);									// 播放 驚天一擊音效
            NGUITools.SetActive(m_thunderRed, true);

            m_step ++;
        }
    }


    private void runEffect_BoomGold() {
        if ( m_step == 0 ) {
            globalObject.Instance.playSnd(43);									// 播放 超級一擊音效
            NGUITools.SetActive(m_boomGold, true);
            m_boomGold.GetComponent<ParticleSystem>().Play();

            // Iterating a Transform visits its direct children, and each one must have a
            // ParticleSystem.
            foreach ( Transform ii in m_boomGold.transform ) {
                ii.GetComponent<ParticleSystem>().Play();
            }

            m_step ++;
        }

        // m_curEffect is still EFF_COMBO_BOOM_GOLD, so this check runs every frame and keeps
        // hiding the object once its particles are gone.
        if ( !m_boomGold.GetComponent<ParticleSystem>().IsAlive() ) {
            NGUITools.SetActive(m_boomGold, false);
        }
    }
}
