// Stand-in for NGUI's UIInput (NGUI is not available here): a text value shown on its label,
// with onChange on every change and onSubmit when the text is submitted (UIInput.current set).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public int characterLimit = 0;
    public string defaultText = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    /// <summary>Whether this input has the keyboard focus.</summary>
    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) { selection = this; UICamera.selectedObject = gameObject; }
            else if (selection == this) { selection = null; UICamera.selectedObject = null; }
        }
    }

    protected virtual void Start() { UpdateLabel(); }

    /// <summary>Text typed in: cut to characterLimit, then it becomes the value.</summary>
    public void Type(string typed)
    {
        if (typed == null) typed = "";
        if (characterLimit > 0 && typed.Length > characterLimit) typed = typed.Substring(0, characterLimit);
        value = typed;
    }

    /// <summary>Runs onSubmit with UIInput.current set to this input.</summary>
    public void Submit()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = null; }
    }

    protected void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        label.text = string.IsNullOrEmpty(mValue) ? defaultText : mValue;
    }

    protected virtual void OnDisable() { if (selection == this) isSelected = false; }
}
