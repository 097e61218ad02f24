/*
 * Runs one 3D card object, moving it between three modes: spinning on the map, small in the hand,
 * and enlarged in the hand. Each mode sets its own scale, position, tint and textures. Static
 * fields hold layout that all cards share: eight slot positions for enlarged hand cards, the
 * card's on-screen rect and a big-card scale ratio derived from that rect. Set the hand camera
 * first, then call calcuteRectInScreen, calcuteBigCardScaleRatio and arrangePosCardBigInHand
 * before any card enters INHAND_BIG or is selected, because those paths read the statics. Presses
 * go out through onPress only for face-up cards in the hand.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Investor Wars/Game/ui/3dui/card")]
public class card : MonoBehaviour
{
    /// <summary>
    /// Camera for every hand-card screen/world conversion. It must be set before arranging,
    /// measuring or selecting cards.
    /// </summary>
    public static Camera cameHandCards;

    /// <summary>
    /// Called from OnMouseDown with this card's GameObject, once the state and face-up checks pass.
    /// </summary>
    public VoidDelegate onPress;
    public VoidDelegate onDragFinish;

    public delegate void VoidDelegate(GameObject go);

	private Transform m_backTrans;
	private Transform m_surfaceTrans;
	private Transform m_titleText;
    
    /// <summary>
    /// ST_MAX means no state has been set yet. The st setter compares against the previous value,
    /// so the first assignment never saves or restores the small-hand position.
    /// </summary>
    private CARD_ST m_state = CARD_ST.ST_MAX;
    private CARD_TYPE m_type = CARD_TYPE.TYPE_MAX;
    private bool m_isSelected = false;
    private bool m_isOnDrag = false;
    private int m_sno = 0;
    /// <summary>
    /// Index into the sorted big-slot list. It must be below the count last passed to
    /// arrangePosCardBigInHand, or the selected setter reads out of range.
    /// </summary>
    private int m_orderInHand = 0;
    /// <summary>
    /// Slot number 0–7 in m_cardBigInHandPos, which arrangePosCardBigInHand writes back after
    /// sorting.
    /// </summary>
    private int m_posIndex = 0;
    private static Vector3[] m_cardBigInHandPos;
    /// <summary>
    /// Fill order for slots as the hand grows, so the used slots spread outward from the middle.
    /// Three cards use slots 3,4,5, and four cards add slot 2.
    /// </summary>
    private static int[] m_cardBigPosOrder = { 3, 4, 5, 2, 6, 1, 7, 0};
    /// <summary>
    /// Slot positions for the current hand, sorted by x, so list index k is the k-th card from the
    /// left.
    /// </summary>
    private static ArrayList m_cardBigPosInOrderArr;
    private bool m_isShowFront = false;
    /// <summary>
    /// A single rect shared by all cards, taken from whichever card last ran calcuteRectInScreen.
    /// </summary>
    private static Rect m_cardRectInScreen;
    private static float m_bigCardScaleRatio;
    /// <summary>
    /// Zero means not yet captured. The first card to become INHAND_BIG stores its top edge here,
    /// and selection reuses that value for every card.
    /// </summary>
    private static float m_bigCardBoundY = 0.0f;
    private string m_title;
    private bool m_canBeUse = true;
	
	private float dragDist = 3;
	private Vector3 m_dragDefault;
    private float m_defaultY = 0.0f;
    /// <summary>
    /// Local position saved on the small-to-big change and restored on the big-to-small change.
    /// </summary>
    private Vector3 m_posSmallSt;
    private trickCardInfo m_cardInfo;
    private destinyInfo m_destinyInfo;
    /// <summary>
    /// UI-camera world points at the top-left and top-right of the enlarged card. They are
    /// refreshed each time a big card becomes selected.
    /// </summary>
    private Vector3 m_descWgPosLT;
    private Vector3 m_descWgPosRT;


	// Use this for initialization
	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 
    {
        // Cards on the map spin about the down axis at 150 degrees per second.
        if (m_state == CARD_ST.IN_MAP)
        {
            transform.Rotate(Vector3.down * Time.deltaTime * 150);
        }

        // The title starts hidden (see Awake) and appears once the rotation returns to zero, the
        // face-up angle. Nothing here hides it again.
        if (m_titleText != null && !m_titleText.gameObject.activeSelf)
        {
            if (utilityFunc.V3Equal(transform.localRotation.eulerAngles, Vector3.zero))
            {
                showTitle = true;
            }
        }
	}

	void Awake()
	{
        // Children are found by name and are null if missing. type, sno and title check for null,
        // but most other members use m_surfaceTrans directly.
        m_surfaceTrans = transform.FindChild("poker_surface");
        m_backTrans = transform.FindChild("poker_card");
        m_titleText = transform.FindChild("titleText");
        if (m_titleText != null)
        {
            NGUITools.SetActive(m_titleText.gameObject, false);
        }
	}

	void OnMouseDown()
	{
        // Only INHAND_SMALL, INHAND_BIG or the state whose value is 0 accept presses.
        if (m_state != CARD_ST.INHAND_SMALL && m_state != 0 && m_state != CARD_ST.INHAND_BIG)
        {
            return;
        }

        // m_isShowFront is set only by flip, not by the front setter, so a card turned with front
        // stays unpressable until flip(true) is called.
        if (!m_isShowFront)
        {
            return;
        }

        if (onPress != null)
        {
            onPress(this.gameObject);
        }
	}

	void OnMouseDrag()
	{
	}

    void OnMouseUp()
    {
    }

	// base position when card is in state IN_HAND, big
	// cards with order, arr be an points array
	public static void arrangePosCardBigInHand(GameObject[] cardArr, int cnt)
	{
        // A count of zero leaves every card and the previous sorted list unchanged.
        if (cnt == 0)
        {
            return;
        }

        int counter = 0;
        //init pos array, left to right (1-7)
        if (m_cardBigInHandPos == null)
        {
            // The slot table is built only on the first call. It writes cardArr[0] through
            // cardArr[7], so the first call needs at least eight cards.
            m_cardBigInHandPos = new Vector3[8];

            // The anchor is the UI marker firstCardPosBig, converted to pixels through the UI
            // camera.
            Vector3 screenPos = globalObject.uiCamera.WorldToScreenPoint(GameObject.Find("gameUIRoot").transform.FindChild("UIGameInfo").transform.FindChild("firstCardPosBig").position);
            //comp for bg image described in ui screen resolution in main scene ui layout
            if (globalObject.Instance.isScale)
            {
                // When isScale is set, the anchor pixel coordinates are shrunk to 80% before being
                // turned into a world position.
                screenPos *= 0.8f;
            }
            //set the first position, accord to background imput text expected position
            screenPos[2] = 6;
            // The anchor pixel is placed at depth 6 in front of the hand camera, and card 0 is
            // moved there to act as the left slot.
            cardArr[0].transform.position = cameHandCards.ScreenToWorldPoint(screenPos);

            for (int i = 0; i < m_cardBigInHandPos.Length; i++)
            {
                // Slot spacing equals card 0's surface width in world units.
                float boundX = cardArr[0].GetComponent<card>().renderBounds.size.x;

                // Slot i sits i card-widths to the right and 0.1·i lower in z, so cards further
                // right draw in front. Example: x0 = −3 and width 1 puts slot 2 at x = −1, z0 −
                // 0.2.
                m_cardBigInHandPos[i] = new Vector3(cardArr[0].transform.localPosition.x + boundX * i,
                    cardArr[0].transform.localPosition.y,
                    cardArr[0].transform.localPosition.z - 0.1f * i);

                cardArr[i].transform.localPosition = m_cardBigInHandPos[i];
            }
        }

        // Rebuilt on every call, because the hand size can change.
        m_cardBigPosInOrderArr = new ArrayList();

        for (int i = 0; i < cnt; i++)
        {
            // Takes the first cnt entries of the fill order. For cnt = 5 that is slots 3,4,5,2,6.
            m_cardBigPosInOrderArr.Add(m_cardBigInHandPos[m_cardBigPosOrder[i]]);
        }

        // After sorting left to right, cnt = 5 yields slots 2,3,4,5,6 for cardArr[0..4].
        m_cardBigPosInOrderArr.Sort(new cardPosComparer());

        counter = 0;
        foreach (Vector3 pos in m_cardBigPosInOrderArr)
        {
            cardArr[counter].transform.localPosition = pos;
            // The slot index is lost by sorting, so it is recovered by exact equality with the
            // table entries.
            for(int i = 0; i < m_cardBigInHandPos.Length; i++)
            {
                if(cardArr[counter].transform.localPosition == m_cardBigInHandPos[i])
                {
                    cardArr[counter].GetComponent<card>().posIndex = i;
                    break;
                }
            }
            counter++;
        }
	}
	
    public void flip(bool isFront)
    {
        // Face-up is yaw 0 and face-down is yaw 180. OnMouseDown reads the flag set here.
        if (isFront)
        {
            m_isShowFront = true;
            transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.x, 0, transform.localRotation.z));
        }
        else
        {
            m_isShowFront = false;
            transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.x, 180, transform.localRotation.z));
        }
    }

    #region property

    public float curWidthInScreen()
    {
        return m_cardRectInScreen.width;
    }

    public float curHeightInScreen()
    {
        return m_cardRectInScreen.height;
    }

    public static void calcuteBigCardScaleRatio()
    {
        // Scales a card so that eight fit across the screen minus 10 pixels. Example: width 1290
        // and rect width 100 give 1280/8/100 = 1.6.
        m_bigCardScaleRatio = (Screen.width - 10) / 8.0f / m_cardRectInScreen.width;
    }

    public Bounds renderBounds
    {
        get
        {
            // World-space bounds of the face renderer. arrangePosCardBigInHand uses their x size
            // as slot spacing.
            return m_surfaceTrans.GetComponent<Renderer>().bounds;
        }
    }

    public void calcuteRectInScreen()
    {
        // The result goes into the shared static, so the last card measured sets the rect for all
        // cards.
        m_cardRectInScreen = utilityFunc.toScreenSpace(m_surfaceTrans.GetComponent<Renderer>().bounds, cameHandCards);
    }

    public bool selected
    {
        set
        {
            if (!value)
            {
                // Deselecting always clears the drag flag, even when the card was already
                // deselected.
                m_isOnDrag = false;
            }

            // A repeated value does nothing, which keeps the ×1.3 scale below from being applied
            // twice.
            if (m_isSelected == value)
            {
                return;
            }

            m_isSelected = value;

            // Only enlarged cards move or resize. In other states only the flag changes.
            if (m_state == CARD_ST.INHAND_BIG)
            {
                if (m_isSelected)
                {
                    // The rightmost card (order 7 in a hand above 7) shifts 0.2 left, and the
                    // leftmost (order 0 in a hand above 6) shifts 0.2 right. Every selected card
                    // also rises 0.3 and moves 2 along −z.
                    if (globalObject.Instance.leadingRole.cardsOwn.Count > 7 && m_orderInHand == 7)
                    {
                        transform.localPosition = (Vector3)m_cardBigPosInOrderArr[m_orderInHand] + new Vector3(-0.2f, 0.3f, -2.0f);
                    }
                    else if (globalObject.Instance.leadingRole.cardsOwn.Count > 6 && m_orderInHand == 0)
                    {
                        transform.localPosition = (Vector3)m_cardBigPosInOrderArr[m_orderInHand] + new Vector3(0.2f, 0.3f, -2.0f);
                    }
                    else 
                    {
                        transform.localPosition = (Vector3)m_cardBigPosInOrderArr[m_orderInHand] + new Vector3(0, 0.3f, -2.0f);
                    }
                    
                    // Grows 30% from the current x/y scale, with z fixed at 1. Deselecting
                    // restores the big ratio.
                    transform.localScale = new Vector3(transform.localScale[0] * 1.3f, transform.localScale[1] * 1.3f, 1.0f);

                    //custom description in spell card
                    ///prevent screen space recovert to same
                    Vector3 screenPos = new Vector3(m_surfaceTrans.GetComponent<Renderer>().bounds.min.x, m_bigCardBoundY,
                        m_surfaceTrans.GetComponent<Renderer>().bounds.center.z);

                    // The corner height is the shared m_bigCardBoundY, not this enlarged card's
                    // own top. Each corner goes to pixels through the hand camera, then to world
                    // space through the UI camera at depth 0.
                    screenPos = cameHandCards.WorldToScreenPoint(screenPos);

                    m_descWgPosLT = globalObject.uiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0.0f));

                    screenPos = new Vector3(m_surfaceTrans.GetComponent<Renderer>().bounds.max.x, m_bigCardBoundY,
                        m_surfaceTrans.GetComponent<Renderer>().bounds.center.z);

                    screenPos = cameHandCards.WorldToScreenPoint(screenPos);

                    m_descWgPosRT = globalObject.uiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0.0f));
                }
                else
                {
                    // Returns the card to its slot and to the unselected big scale.
                    transform.localPosition = (Vector3)m_cardBigPosInOrderArr[m_orderInHand];
                    transform.localScale = new Vector3(m_bigCardScaleRatio, m_bigCardScaleRatio, 1.0f);
                }
            }
        }

        get
        {
            return m_isSelected;
        }
    }

    public CARD_ST  st
    {
        set
        {
            switch (value)
            {
                case CARD_ST.IN_MAP:
                    // Map cards are half size at a fixed offset, tipped 90° on x, with a random
                    // starting spin of 1–358° because the integer Range excludes its maximum.
                    transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    transform.localPosition = new Vector3(0, -0.1f, 0.3f);
                    transform.localRotation = Quaternion.Euler(new Vector3(90, 25, 0));
                    transform.Rotate(Vector3.down * Random.Range(1, 359));
                    break;
                case CARD_ST.INHAND_SMALL:
                    // The same grey tint that canBeUse(true) applies.
                    m_surfaceTrans.GetComponent<Renderer>().material.SetColor("_Color", new Color32(146, 146, 146, 255));
                    
                    // The small position is restored only when coming from INHAND_BIG, since that
                    // is the only time it was saved.
                    if (m_state == CARD_ST.INHAND_BIG)
                    {
                        transform.localPosition = m_posSmallSt;
                    }
                    
                    transform.localScale = Vector3.one;
                    
                    break;
                case CARD_ST.INHAND_BIG:

                    // Saved only when leaving INHAND_SMALL, so a big-to-big assignment cannot
                    // overwrite it with a big-slot position.
                    if (m_state == CARD_ST.INHAND_SMALL)
                    {
                        m_posSmallSt = transform.localPosition;
                    }

                    transform.localScale = new Vector3(m_bigCardScaleRatio, m_bigCardScaleRatio, 1.0f);

                    if (m_bigCardBoundY == 0)
                    {
                        // Read after the big scale is applied, so it holds the scaled top edge.
                        m_bigCardBoundY = m_surfaceTrans.GetComponent<Renderer>().bounds.max.y;
                    }

                    break;
                default:
                    break;
            }

            // Assigned last so that each case above can test the previous state.
            m_state = value;
        }
        get
        {
            return m_state;
        }
    }

	public CARD_TYPE  type
	{
		set 
		{
            m_type = value;
            // Both faces are needed. On the map both sides get the back texture (0 destiny, 1
            // trick), hiding the face. In the hand only the back changes, and sno sets the face.
            // State should be set before type.
            if (m_backTrans && m_surfaceTrans)
            {
                switch (m_type)
                {
                    case CARD_TYPE.DESTINY:
                        if (m_state == CARD_ST.IN_MAP)
                        {
                            m_backTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.cardBackTexture(0));
                            m_surfaceTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.cardBackTexture(0));
                        }
                        else
                        {
                            m_backTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.cardBackTexture(0));
                        }
                        
						break;
					case CARD_TYPE.TRICK:
                        if (m_state == CARD_ST.IN_MAP)
                        {
                            m_backTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.cardBackTexture(1));
                            m_surfaceTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.cardBackTexture(1));
                        }
                        else
                        {
                            m_backTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.cardBackTexture(1));
                        }
						break;
					default:
						break;
					}
			}
		}
		get
		{
			return m_type;
		}
	}

    public int sno
    {
        set
        {
            m_sno = value;

            // Face textures change only in the hand and depend on m_type already being set. With
            // TYPE_MAX nothing changes.
            if (m_surfaceTrans)
            {
                switch (m_type)
                {
                    case CARD_TYPE.DESTINY:
                        if (m_state != CARD_ST.IN_MAP)
                        {
                            m_surfaceTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.destinyCardTexture(m_sno));
                        }
                        break;
                    case CARD_TYPE.TRICK:
                        if (m_state != CARD_ST.IN_MAP)
                        {
                            m_surfaceTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", cardTextures.trickCardTexture(m_sno));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        get
        {
            return m_sno;
        }
    }

    public int  orderInHand
    {
        set
        {
            m_orderInHand = value;
        }

        get
        {
            return m_orderInHand;
        }
    }

    public int posIndex
    {
        set
        {
            m_posIndex = value;
        }

        get
        {
            return m_posIndex;
        }
    }

    public bool front
    {
        set
        {
            if (!value)
            {
                // Unlike flip, this zeroes x and z and leaves m_isShowFront untouched.
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
            else
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }
    }

    public string title
    {
        set
        {
            m_title = value;
            if (m_titleText != null)
            {
                // The text mesh updates at once if the title child exists.
                m_titleText.GetComponent<TextMesh>().text = m_title;
            }
        }

        get
        {
            return m_title;
        }
    }

    public bool showTitle
    {
        set
        {
            if (m_titleText != null)
            {
                NGUITools.SetActive(m_titleText.gameObject, value);
            }
        }
    }

    public bool canBeUse
    {
        set
        {
            m_canBeUse = value;

            // canBeUse and canBeSelect both write the same colour, so the last call decides the
            // tint.
            if (!m_canBeUse)
            {
                //半透明灰色
                m_surfaceTrans.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.4f, 0.4f, 0.4f, 0.4f));
            }
            else
            {
                //原始色
                m_surfaceTrans.GetComponent<Renderer>().material.SetColor("_Color", new Color32(146, 146, 146, 255));
            }
        }

        get
        {
            return m_canBeUse;
        }
    }

    public bool canBeSelect
    {
        set
        {
            // Without the collider, Unity sends no OnMouseDown, so the card cannot be pressed.
            gameObject.GetComponent<BoxCollider>().enabled = value;

            if (!value)
            {
                //半透明灰色
                m_surfaceTrans.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.2f, 0.2f, 0.2f, 1.0f));
            }
            else
            {
                //原始色
                m_surfaceTrans.GetComponent<Renderer>().material.SetColor("_Color", new Color32(146, 146, 146, 255));
            }
        }
    }

    public trickCardInfo trickCardInfo
    {
        get
        {
            return m_cardInfo;
        }

        set
        {
            m_cardInfo = value;
            if (value != null)
            {
                // Writes the fields directly instead of going through the sno and title setters,
                // so no texture or text mesh changes until those setters are called.
                m_sno = value.serNum;
                m_title = value.title;
            }
        }
    }

    public destinyInfo destinyCardInfo
    {
        get
        {
            return m_destinyInfo;
        }

        set
        {
            m_destinyInfo = value;
            if (value != null)
            {
                // Same as trickCardInfo: the serial number and title are copied without refreshing
                // textures or text.
                m_sno = value.serNum;
                m_title = value.title;
            }
        }
    }

    public Vector3 descWgPosLT
    {
        get
        {
            // Meaningful only after this card has been selected while INHAND_BIG.
            return m_descWgPosLT;
        }
    }

    public Vector3 descWgPosRT
    {
        get
        {
            return m_descWgPosRT;
        }
    }

    public static Rect cardRectInScreen
    {
        get
        {
            return m_cardRectInScreen;
        }
    }
    #endregion

    #region compare
    public class cardPosComparer : IComparer
    {
        int IComparer.Compare(object p1, object p2)
        {
            Vector3 v1 = (Vector3)p1;
            Vector3 v2 = (Vector3)p2;

            // Sorts by ascending x. Two different vectors with equal x return −1, and only
            // identical vectors return 0.
            if (v1 != v2 && v1.x == v2.x)
            {
                return -1;
            }

            if (v1.x - v2.x < 0.0f)
            {
                return -1;
            }
            else if(v1.x - v2.x > 0.0f)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
    #endregion
}
