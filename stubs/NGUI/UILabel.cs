// Stand-in for NGUI's UILabel (NGUI is not available here): a widget showing text, with the
// colour settings scripts use. Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>The text shown; null becomes "".</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }

    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
    public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
}
