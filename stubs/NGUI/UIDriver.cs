// The NGUI driver of the host API (not part of NGUI): taps and typing delivered the way NGUI's
// UICamera delivers them, and what an object shows, for the host's `show` and the tests.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class UIDriver
{
    /// <summary>A tap on go: OnPress(true), OnPress(false), OnClick sent to its scripts (where
    /// UIEventListener, UIButton, UIToggle and UICenterOnClick react). Nothing happens when go is
    /// inactive, or when all its colliders are disabled (NGUI's raycast would miss it).</summary>
    public static void Click(GameObject go)
    {
        if (!Reachable(go)) return;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (!Reachable(go)) return;
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (!Reachable(go)) return;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Text typed into the UIInput on go, then submitted. On a UISlider the text is a value from 0 to 1: the thumb is dragged there.</summary>
    public static void Type(GameObject go, string text)
    {
        if (!Reachable(go)) return;
        UISlider slider = NGUITools.Find<UISlider>(go);
        float to;
        if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out to))
        {
            slider.value = to;
            if (slider.onDragFinished != null) slider.onDragFinished();
            return;
        }
        UIInput input = NGUITools.Find<UIInput>(go);
        if (input == null || !input.enabled) return;
        input.value = text;
        input.Submit();
    }

    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider[] colliders = go.GetComponents<Collider>();
        if (colliders == null || colliders.Length == 0) return true;
        foreach (Collider c in colliders) if (c != null && c.enabled) return true;
        return false;
    }

    /// <summary>What go shows: `label "text"`, `sprite "name"`, `input "value"`, `toggle true`,
    /// `slider 0.50`, joined by "; "; null when nothing. Disabled widgets and empty labels or
    /// sprite names show nothing.</summary>
    public static string Describe(GameObject go)
    {
        if (go == null) return null;
        List<string> parts = new List<string>();
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is UILabel lbl)
            {
                if (lbl.enabled && !string.IsNullOrEmpty(lbl.text)) parts.Add("label \"" + lbl.text + "\"");
            }
            else if (c is UISprite spr)
            {
                if (spr.enabled && !string.IsNullOrEmpty(spr.spriteName)) parts.Add("sprite \"" + spr.spriteName + "\"");
            }
            else if (c is UIInput inp) parts.Add("input \"" + inp.value + "\"");
            else if (c is UIToggle tog) parts.Add("toggle " + (tog.value ? "true" : "false"));
            else if (c is UISlider sld) parts.Add("slider " + sld.value.ToString("0.00", CultureInfo.InvariantCulture));
            else if (c is UIEventListener lis && lis.onClick != null) parts.Add("button");
        }
        return parts.Count == 0 ? null : string.Join("; ", parts);
    }
}
