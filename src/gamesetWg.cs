/*
 * Plays the end-of-game banner. Letters appear one at a time with a jump animation, the banner
 * holds, then shrinks away, and the main game logic is told to move to GAME_FINAL. initWg must run
 * before runGamesetWordsAni.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/gamesetWg")]
public class gamesetWg : MonoBehaviour
{
    GameObject[] m_gamesetWord;

    enum STEP { IDLE, RUN, MAX }
    STEP m_mainStep;
    int m_subStep;
    float m_delayTimer;
  
    public void initWg()
    {
        // Seven letters, each found at wgN/charN for N from 1 to 7.
        m_gamesetWord = new GameObject[7];
        for (int i = 0; i < m_gamesetWord.Length; i++ ) {
            m_gamesetWord[i] = transform.FindChild("wg" + (i+1) ).FindChild("char" + (i + 1)).gameObject;
        }
    }

	// Use this for initialization
	void Start () { }
    // Update is called once per frame
	void Update () {

        // subStep 1 resets the banner. Steps 2 to 8 reveal letter subStep-2 at 0.15 s gaps, and
        // reaching 9 waits 1.5 s before finishing.
        if (m_mainStep == STEP.RUN)
        {
            if (m_subStep == 1) {
                transform.localScale = Vector3.one;
                foreach (GameObject x in m_gamesetWord) {
                    NGUITools.SetActive(x, false);
                }
                m_delayTimer = Time.time;

                m_subStep++;
            }

            if (m_subStep > 1 && m_subStep < 2 + m_gamesetWord.Length &&
                Time.time > m_delayTimer) {
                    NGUITools.SetActive(m_gamesetWord[m_subStep-2], true);
                    m_gamesetWord[m_subStep - 2].GetComponent<Animator>().Play("jump", -1, 0.0f);

                    m_subStep++;
                    if (m_subStep == 2 + m_gamesetWord.Length) {
                        m_delayTimer = Time.time + 1.5f;
                    } else {
                        m_delayTimer = Time.time + 0.15f;
                    }
            }

            // Returning to IDLE makes this run once per runGamesetWordsAni call.
            if (m_subStep == 2 + m_gamesetWord.Length && Time.time > m_delayTimer) {
                m_mainStep = STEP.IDLE;

                gameObject.GetComponent<TweenScale>().Reset();
                gameObject.GetComponent<TweenScale>().PlayForward();

                globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.GAME_FINAL, 0.4f);
            }
        }

	}

    public void runGamesetWordsAni() {
        m_mainStep = STEP.RUN;
        m_subStep = 1;
    }
}
