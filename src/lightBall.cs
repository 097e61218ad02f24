/*
 * Flies a ball to a target after a short random delay, then reports the money it carries through
 * onHit and deactivates itself. begin starts the flight, and Update runs its phases.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/lightBall")]
public class lightBall : MonoBehaviour {
    int m_moveStep;
    int m_caryMoney;

    Vector3 m_targetPos;

    float m_rndDelayTimer;

    public delegate void HitDelegate(int m_caryMoney);
    public HitDelegate onHit;

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // A zero timer means no launch is pending. Once the timer passes, the sound plays and the
        // Animation is enabled.
        if (m_rndDelayTimer != 0 && Time.time > m_rndDelayTimer) {
            m_rndDelayTimer = 0;
            m_moveStep = 1;
            
            globalObject.Instance.playSnd( GAME_SOUND.LIGHTING_SHOOT, 0.0f);
            gameObject.GetComponent<Animation>().enabled = true;
        }

        // Phase 1 moves only in x and z at 24 units/s, keeping the height, while the animation
        // plays. Phase 2 moves in all axes until the target is reached, then hides the ball and
        // calls onHit.
        if (m_moveStep > 0) {
            if (m_moveStep == 1) {
                Vector3 newPos =
                    Vector3.MoveTowards(transform.position, m_targetPos, 24 * Time.deltaTime);
                transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);

                if (!gameObject.GetComponent<Animation>().isPlaying) {
                    m_moveStep = 2;

                    gameObject.GetComponent<Animation>().enabled = false;
                } 
            }

            if (m_moveStep == 2) {
                transform.position = Vector3.MoveTowards(transform.position, m_targetPos, 24 * Time.deltaTime);
                
                if (utilityFunc.V3Equal(transform.position, m_targetPos)) {
                    m_moveStep = 3;

                    NGUITools.SetActive(gameObject, false);

                    if (onHit != null) {
                        onHit(m_caryMoney);
                    }
                }
            }
        }

    }

    public int caryMoney{get {
        return m_caryMoney;    
    } set {
        m_caryMoney = value; }
    }

    public void begin(Vector3 targetPos) {
        m_targetPos = targetPos;
        // Each ball waits a random 0.01 to 0.199 s, so several launched together do not fire at
        // the same moment.
        m_rndDelayTimer = Time.time +Random.Range(0.01f, 0.199f);
    }    
}
