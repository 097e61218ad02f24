/*
 * Plays a character's special-skill cutscene: the portrait and three shadows slide and fade in,
 * speed lines loop, particles burst, then the widget fades out and control returns to the game
 * logic. initWg must run once first; it caches children and wires the NGUI tween callbacks by
 * method name. showAndPlay starts a run. From there the chain goes: onImgMoveFinished starts the
 * particles and arms a 0.4-second timer, Update starts the fade-out when the timer expires, and
 * onFadeOut hides everything and sets the PLAY_ROLE_SPECIAL_SKILL game step.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------------------

/// <summary>
/// 角色立绘。
/// </summary>
[AddComponentMenu("Investor Wars/Game/ui/roleSpecialSkillWidget")]
public class roleSpecialSkillWidget : MonoBehaviour {
    private GameObject m_specialSkillEffect = null;
    //角色立绘图片对象。
    private GameObject m_roleImage = null;
    //角色影子图片对象。
    private GameObject[] m_backShadow = null;
    /// <summary>
    /// Children of bgLine/speedlineGrid. Each one loops its position tween until Update disables
    /// it.
    /// </summary>
    private GameObject[] m_speedLines = null;

    //结束计时器。
    private float m_allFinishTimer = 0f;

    //角色情报。
    private characterInfo m_characterInfo = null;

    //--------------------------------------------------------------
	public void initWg () {
        GameObject commonGO = GameObject.Find("gameMain/commonGO");
        m_specialSkillEffect = commonGO.transform.FindChild("effect_grp").FindChild("specialSkillEffect").gameObject;
        // Particles run 5.5 times faster, on the root system and on each direct child. Deeper
        // descendants keep their normal speed.
        m_specialSkillEffect.GetComponent<ParticleSystem>().playbackSpeed = 5.5f;
        foreach (Transform _t in m_specialSkillEffect.transform) {
            _t.GetComponent<ParticleSystem>().playbackSpeed = 5.5f;
        }
        NGUITools.SetActive(m_specialSkillEffect, false);
        // The root's own alpha tween is the fade-out. When it finishes it calls onFadeOut by name,
        // so renaming that method breaks the chain.
        gameObject.GetComponent<TweenAlpha>().eventReceiver = this.gameObject;
        gameObject.GetComponent<TweenAlpha>().callWhenFinished = "onFadeOut";

        m_roleImage = transform.FindChild("roleImg").gameObject;
        m_roleImage.GetComponent<TweenAlpha>().eventReceiver = this.gameObject;
        m_roleImage.GetComponent<TweenAlpha>().callWhenFinished = "onFadeIn";

        m_backShadow = new GameObject[3];
        for (int _i = 0; _i < m_backShadow.Length; _i ++) {
            m_backShadow[_i] = transform.FindChild("backShadow" + (_i + 1).ToString()).gameObject;
        }
        UISprite bgLine_uiSpr = transform.FindChild("bgLine").GetComponent<UISprite>();
        // The background sprite name is built from plSelRoleIdx, e.g. index 2 gives
        // "player_specialeffect_backcolor02". It is set once here, not on each showAndPlay.
        bgLine_uiSpr.spriteName = "player_specialeffect_backcolor0" + (globalObject.Instance.plSelRoleIdx).ToString();

        Transform _gridTrans = transform.FindChild("bgLine").FindChild("speedlineGrid");
        m_speedLines = new GameObject[_gridTrans.childCount];
        int _i_ = 0;
        foreach (Transform _lineTrans in _gridTrans) {
            m_speedLines[_i_] = _lineTrans.gameObject;
            m_speedLines[_i_].GetComponent<TweenPosition>().eventReceiver = gameObject;
            m_speedLines[_i_].GetComponent<TweenPosition>().callWhenFinished = "onSpeedLineMoveFinished";
            // Random start delays of 0.01 to 0.1 seconds stagger the lines so they don't move in
            // lockstep.
            m_speedLines[_i_].GetComponent<TweenPosition>().delay = Random.Range(0.01f, 0.1f);
            m_speedLines[_i_].SetActive(false);
            _i_ ++;
        }

        // On scaled layouts the effect shrinks to 0.8, and its position moves toward the origin by
        // the same factor.
        if (globalObject.Instance.isScale) {
            m_specialSkillEffect.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            m_specialSkillEffect.transform.localPosition *= 0.8f;
        }
	}

    //--------------------------------------------------------------
	void Start () {
        
	}
	
	//--------------------------------------------------------------
	// Update is called once per frame
	void Update () {
        // Fires once after the timer expires: it stops the speed lines from looping, starts the
        // fade-out, and clears the timer so it does not fire again.
        if (m_allFinishTimer != 0f && Time.time > m_allFinishTimer) {
            for (int _i = 0; _i < m_speedLines.Length; _i ++) {
                m_speedLines[_i].GetComponent<TweenPosition>().enabled = false;
            }
            gameObject.GetComponent<TweenAlpha>().Reset();
            gameObject.GetComponent<TweenAlpha>().PlayForward();
            m_allFinishTimer = 0f;
        }
	}

    private void onSpeedLineMoveFinished(TweenPosition twPos) {
        // Each finished line restarts with a new delay of 0.01 to 0.2 seconds, so the lines keep
        // cycling until Update disables their tweens.
        twPos.delay = Random.Range(0.01f, 0.2f);
        twPos.Reset();
        twPos.PlayForward();
    }

    //--------------------------------------------------------------
    /// <summary>
    /// 图像移动结束。
    /// </summary>
    public void onImgMoveFinished() {
        // The shadows disappear as the particles start, and the fade-out is scheduled 0.4 seconds
        // later.
        NGUITools.SetActive(m_specialSkillEffect, true);
        //开始技能效果。
        globalObject.Instance.playSnd(34);
        m_specialSkillEffect.GetComponent<ParticleSystem>().Play();
        for (int _i = 0; _i < m_backShadow.Length; _i ++) {
            NGUITools.SetActive(m_backShadow[_i], false);
        }
        m_allFinishTimer = Time.time + 0.4f;
    }

    //--------------------------------------------------------------
    private void onFadeIn(TweenAlpha twAlpha) {
        
    }

    //--------------------------------------------------------------
    private void onFadeOut(TweenAlpha twAlpha) {
        // Full alpha is restored after hiding, so the next showAndPlay starts opaque. The game
        // step is then advanced with no delay.
        NGUITools.SetActive(gameObject, false);
        gameObject.GetComponent<UIWidget>().alpha = 1f;
        NGUITools.SetActive(m_specialSkillEffect, false);
        globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.PLAY_ROLE_SPECIAL_SKILL, 0f);
    }

    //--------------------------------------------------------------
    /// <summary>
    /// 显示并开始播放动画。
    /// </summary>
    public void showAndPlay(characterInfo curCharacterInfo) {
        m_characterInfo = curCharacterInfo;

        // The effect's side depends on whether the character is the player: x = -4 for the player,
        // 4 otherwise. When isScale is set it is then scaled by 0.8, e.g. (4, -0.5) becomes (3.2,
        // -0.4).
        if (m_characterInfo.isPlayer) {
            m_specialSkillEffect.transform.localPosition = new Vector3(-4f, -0.5f, 0);
        }
        else {
            m_specialSkillEffect.transform.localPosition = new Vector3(4f, -0.5f, 0);
        }
        if (globalObject.Instance.isScale) {
            m_specialSkillEffect.transform.localPosition *= 0.8f;
        }

        //加载图像
        if (m_roleImage.GetComponent<UISprite>().spriteName != m_characterInfo.imgSpriteName) {
            m_roleImage.GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[m_characterInfo.atlasIdx];
            m_roleImage.GetComponent<UISprite>().spriteName = m_characterInfo.imgSpriteName;
            m_roleImage.GetComponent<UISprite>().MakePixelPerfect();
            for (int _i = 0; _i < m_backShadow.Length; _i ++) {
                m_backShadow[_i].GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[m_characterInfo.atlasIdx];
                m_backShadow[_i].GetComponent<UISprite>().spriteName = m_characterInfo.imgSpriteName;
                m_backShadow[_i].GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        // Clears any fade still pending from an earlier run, so Update waits for this run's
        // onImgMoveFinished.
        m_allFinishTimer = 0f;

        gameObject.SetActive(true);
        // Reset before PlayForward restarts each tween from its start values, because the same
        // objects are reused on every run.
        m_roleImage.GetComponent<TweenAlpha>().Reset();
        m_roleImage.GetComponent<TweenAlpha>().PlayForward();
        for (int _i = 0; _i < m_backShadow.Length; _i ++) {
            NGUITools.SetActive(m_backShadow[_i], true);
            m_backShadow[_i].GetComponent<TweenAlpha>().Reset();
            m_backShadow[_i].GetComponent<TweenAlpha>().PlayForward();
        }

        m_roleImage.GetComponent<TweenPosition>().Reset();
        m_roleImage.GetComponent<TweenPosition>().PlayForward();
        for (int _i = 0; _i < m_backShadow.Length; _i ++) {
            m_backShadow[_i].GetComponent<TweenPosition>().Reset();
            m_backShadow[_i].GetComponent<TweenPosition>().PlayForward();
        }

        // initWg switched the speed lines off; each run switches them back on and restarts their
        // movement.
        for (int _i = 0; _i < m_speedLines.Length; _i ++) {
            m_speedLines[_i].SetActive(true);
            m_speedLines[_i].GetComponent<TweenPosition>().Reset();
            m_speedLines[_i].GetComponent<TweenPosition>().PlayForward();
        }

        // {0} is the acting role's nickname, {1} the skill name and {2} its description. The tip
        // stays up for 2.8 seconds.
        ArrayList arrStr = new ArrayList();
        arrStr.Add(roleBase.curActRole.nickname);
        arrStr.Add(m_characterInfo.skillName);
        arrStr.Add(m_characterInfo.skillDesc);
        globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("《{0}》使用技能【{1}】。\n{2}", arrStr, 2.8f);
        globalObject.Instance.playSnd(33);
	}
}
