// Stand-in for NGUI's UIButton (NGUI is not available here): runs its onClick list when clicked
// while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
