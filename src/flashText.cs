/*
 * Alternates a UILabel between a base text and a signed change text, switching each time its
 * TweenAlpha finishes. Start routes the tween's finish to onAlphaZero, which flips m_showStep and
 * restarts the tween. The cycle keeps running until bonusString is set empty, which disables the
 * tween.
 */
using UnityEngine;

//! 閃爍文字元件，在原本文字與異動數值字串之間交替顯示。
//! \dep Tween Alpha, UILabel
[AddComponentMenu("Investor Wars/Game/ui/flashText")]
public class flashText : MonoBehaviour
{
	//! 累加數值型的字串
	string m_bonusString;
	//! 原本的字串
	string m_baseString;
	/// <summary>
	/// Holds 1 while the change text is showing and 0 while the base text is showing.
	/// </summary>
	int m_showStep = 0;

	//! true 上升，異動字串出現 +。false 下降，異動字串出現 -。
	bool m_isPlus;
	//! 原始文字顏色
	Color m_srcColor = new Color();

	// Use this for initialization
	void Start()
	{
		GetComponent<TweenAlpha>().eventReceiver = gameObject;
		GetComponent<TweenAlpha>().callWhenFinished = "onAlphaZero";
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void onAlphaZero(TweenAlpha twAlpha)
	{
		if (m_isPlus)
			GetComponent<UILabel>().color = Color.blue;
		else
			GetComponent<UILabel>().color = Color.red;
		// The blue or red set above stays only for the change text; switching back to the base
		// text restores m_srcColor.
		if (m_showStep == 0)
		{
			m_showStep = 1;
			GetComponent<UILabel>().text = m_bonusString;
		}
		else if (m_showStep == 1)
		{
			m_showStep = 0;
			GetComponent<UILabel>().text = m_baseString;
			GetComponent<UILabel>().color = m_srcColor;
		}
		GetComponent<TweenAlpha>().Reset();
		GetComponent<TweenAlpha>().PlayForward();
	}
	
	//! 顯示加強型數字用的數值字串
	//! 字串裡含 + 則為藍色，否則顯示紅色，並且會播放透明動畫效果
	public string bonusString
	{
		set{
			m_bonusString = value;
			if (m_bonusString.Length > 0)
			{
				m_showStep = 1;
				// A new Color has alpha 0, so alpha 0 marks m_srcColor as not yet captured. It is
				// copied from the label once, with alpha forced to 1.
				if (m_srcColor.a == 0.0f)
				{
					m_srcColor = GetComponent<UILabel>().color;
					m_srcColor.a = 1.0f;
				}
				GetComponent<UILabel>().text = m_bonusString;
				GetComponent<TweenAlpha>().Reset();
				GetComponent<TweenAlpha>().PlayForward();
				// Any "+" in the text picks blue, as in "+5"; anything else picks red, as in "-3".
				if (m_bonusString.IndexOf("+") != -1)
				{
					m_isPlus = true;
					GetComponent<UILabel>().color = Color.blue;
				}
				else
				{
					m_isPlus = false;
					GetComponent<UILabel>().color = Color.red;
				}
			}
			else
				gameObject.GetComponent<TweenAlpha>().enabled = false;
		}
	}
	//! 這個字串才是原本要顯示的文字，有 bonusString 時先顯示 bonusString
	public string baseString
	{
		set{
			m_baseString = value;
			if (m_srcColor.a == 0.0f)
			{
				m_srcColor = GetComponent<UILabel>().color;
				m_srcColor.a = 1.0f;
			}
			if (m_bonusString != null && m_bonusString.Length > 0)
				GetComponent<UILabel>().text = m_bonusString;
			else
			{
				GetComponent<UILabel>().text = m_baseString;
				GetComponent<UILabel>().color = m_srcColor;
			}
		}
	}
}
