/*
 * Simulates one physical die. goThrow shows it and applies a push and a random torque. Update then
 * waits for the Rigidbody to sleep, reads which face points up, and after the die has stayed still
 * for 0.7 s passes that value once to onDiceStop. m_isNotify gates the reading: goThrow clears it,
 * while a delivered result and initPosRota set it, so Update does nothing until the next throw.
 * initPosRota puts the die at one of four fixed points with a random rotation and hides it.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/map/dice")]
public class dice : MonoBehaviour
{
	/// <summary>
	/// Receives the face value 1 to 6 found by calcUpSide.
	/// </summary>
	public delegate void diceStopDelegate(int dicePt);
	public diceStopDelegate onDiceStop;

	private int m_dicePt;
	private static readonly Vector3[] m_initPos = {new Vector3(-1.9f, 1.2f, 0.6f),
												   new Vector3(-1.9f, 1.2f, 0.8f),
												   new Vector3(-2.1f, 1.2f, 0.6f),
												   new Vector3(-2.1f, 1.2f, 0.8f),
												  };

	/// <summary>
	/// Zero means no wait is running; otherwise it holds the Time.time after which the result may
	/// be sent.
	/// </summary>
	private float m_stopMsgDelay = 0;
	private bool m_isNotify = false;

	void Start ()
	{
		// A higher threshold lets the body sleep sooner, and Update reads the face only while the
		// body sleeps.
		GetComponent<Rigidbody>().sleepThreshold = 0.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!m_isNotify)
		{
			if (m_stopMsgDelay == 0)
			{
				Rigidbody diceRigidbody_ = GetComponent<Rigidbody>();
				if (GetComponent<Rigidbody>().IsSleeping())
				{
					m_dicePt = calcUpSide();
					if (m_dicePt == -1)
					{
						return;
					}
					// A face is found, so the result is held back 0.7 s. If the die wakes and
					// rolls in that time, the wait is dropped and the face is read again later.
					m_stopMsgDelay = Time.time + 0.7f;
				}
			}
			else
			{
				if (!GetComponent<Rigidbody>().IsSleeping())
				{
					// The die moved again during the wait, so the next sleeping frame reads the
					// face anew.
					m_stopMsgDelay = 0;
				}
				else if (Time.time > m_stopMsgDelay)
				{
					m_isNotify = true;
					m_stopMsgDelay = 0;
					if (onDiceStop != null)
					{
						onDiceStop(m_dicePt);
					}
				}
			}
		}
	}

	/// <summary>
	/// An axis counts as up only when its dot product with world up is beyond ±0.99, within about 8
	/// degrees of vertical, so a die leaning on an edge matches no face.
	/// </summary>
	private int calcUpSide()
	{
		float fDot_ = Vector3.Dot(this.transform.forward, Vector3.up);
		if (fDot_ > 0.99f)
		{
			return 6;
		}
		else if (fDot_ < -0.99f)
		{
			return 1;
		}

		fDot_ = Vector3.Dot(this.transform.right, Vector3.up);
		if (fDot_ > 0.99f)
		{
			return 2;
		}
		else if (fDot_ < -0.99f)
		{
			return 5;
		}
		
		fDot_ = Vector3.Dot(this.transform.up, Vector3.up);
		if (fDot_ > 0.99f)
		{
			return 3;
		}
		else if (fDot_ < -0.99f)
		{
			return 4;
		}

		//no face is up: push the dice and return -1 to calc again.
		GetComponent<Rigidbody>().AddForce(new Vector3(0,20,0), ForceMode.Force);
		return -1;
	}

	public void initPosRota(int diceIdx)
	{
		m_dicePt = 0;

		m_stopMsgDelay = 0;
		m_isNotify = true;

		// diceIdx must be 0 to 3, the indices of m_initPos.
		transform.localPosition = m_initPos[diceIdx];
		// Each loop keeps only its last draw, so each angle ends as one value between 11.1 and
		// 359.9 degrees; the integer range gives 11 to 38 draws.
		int ranInt_ = Random.Range(11, 39);
		float ranRotaX = 0;
		float ranRotaY = 0;
		float ranRotaZ = 0;

		for(int i = 0; i < ranInt_; i++)
		{
			ranRotaX = Random.Range(11.1f, 359.9f);
		}

		ranInt_ = Random.Range(11, 39);
		for(int i = 0; i < ranInt_; i++)
		{
			ranRotaY = Random.Range(11.1f, 359.9f);
		}

		ranInt_ = Random.Range(11, 39);
		for(int i = 0; i < ranInt_; i++)
		{
			ranRotaZ = Random.Range(11.1f, 359.9f);
		}
		transform.localRotation = Quaternion.Euler(new Vector3(ranRotaX, ranRotaY, ranRotaZ));

		gameObject.SetActive(false);
	}

	public void goThrow(diceStopDelegate dsDelegate = null)
	{
		globalObject.Instance.playSnd(12, 0);
		// Replaces any earlier callback; calling with no argument leaves the result unreported.
		onDiceStop = dsDelegate;

		m_isNotify = false;
		gameObject.SetActive(true);
		GetComponent<Rigidbody>().AddForce(new Vector3(-143,-40,70), ForceMode.Force);

		int ranInt_ = Random.Range(11, 39);
		float ranRotaX = 0;
		float ranRotaY = 0;
		float ranRotaZ = 0;
		for(int i = 0; i < ranInt_; i++)
		{
			ranRotaX = Random.Range(305.5f, 555.5f);
		}

		ranInt_ = Random.Range(11, 39);
		for(int i = 0; i < ranInt_; i++)
		{
			ranRotaY = Random.Range(305.5f, 555.5f);
		}

		ranInt_ = Random.Range(11, 39);
		for(int i = 0; i < ranInt_; i++)
		{
			ranRotaZ = Random.Range(305.5f, 555.5f);
		}

		// Torque components lie between 305.5 and 555.5, drawn the same way as the angles in
		// initPosRota.
		GetComponent<Rigidbody>().AddTorque(new Vector3(ranRotaX,ranRotaY,ranRotaZ), ForceMode.Force);
	}
	
}
