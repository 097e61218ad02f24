// Stand-in for NGUI's UIInput (NGUI is not available here): a text value shown on its label,
// with onChange on every change and onSubmit when the text is submitted.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput selection;

    public UILabel label;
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
            if (value) selection = this;
            else if (selection == this) selection = null;
        }
    }

    protected virtual void Start() { UpdateLabel(); }

    public void Submit() { EventDelegate.Execute(onSubmit); }

    protected void ExecuteOnChange() { EventDelegate.Execute(onChange); }

    public void UpdateLabel()
    {
        if (label == null) return;
        label.text = mValue;
    }

    protected virtual void OnDisable() { if (selection == this) isSelected = false; }
}
