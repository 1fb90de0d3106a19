// Stand-in for NGUI's UIProgressBar and UISlider: a value between 0 and 1 whose changes run onChange
// while the slider shows.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp(value, 0f, 1f);
            if (clamped == mValue) return;
            mValue = clamped;
            // As NGUI: a slider that is not showing takes the value without notifying.
            if (isActiveAndEnabled)
                EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}
