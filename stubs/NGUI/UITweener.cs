// Stand-in for NGUI's UITweener and its TweenAlpha, TweenScale and TweenPosition: each plays once
// from `from` to `to` over `duration` seconds of unscaled frame time while it is enabled, and
// disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float mFactor;

    protected abstract void OnUpdate(float factor);

    protected void Update()
    {
        mFactor = duration > 0f ? Mathf.Clamp(mFactor + Time.unscaledDeltaTime / duration, 0f, 1f) : 1f;
        OnUpdate(mFactor);
        if (mFactor >= 1f) enabled = false;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    // Back to the start.
    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = new Color(w.color.r, w.color.g, w.color.b, from + (to - from) * factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f);
    public Vector3 to = new Vector3(1f, 1f, 1f);

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}
