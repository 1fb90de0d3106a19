// Stand-in for NGUI's UIButtonColor and UIButton: the button's state colours applied to its target
// widget, its normal sprite, and onClick run when the button gets NGUI's OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = Color.white;
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = Color.gray;

    protected State mState = State.Normal;
    bool mInitDone;
    Color mDefaultColor;

    protected T GetTarget<T>() where T : Component
    {
        return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<T>();
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget widget = GetTarget<UIWidget>();
        mDefaultColor = widget != null ? widget.color : Color.white;
    }

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; UpdateColor(true); }
    }

    // The colour of the current state goes on the target widget (there is no fade here).
    public void UpdateColor(bool instant)
    {
        UIWidget widget = GetTarget<UIWidget>();
        if (widget == null) return;
        switch (mState)
        {
            case State.Hover: widget.color = hover; break;
            case State.Pressed: widget.color = pressed; break;
            case State.Disabled: widget.color = disabledColor; break;
            default: widget.color = defaultColor; break;
        }
    }

    protected void SetState(State state)
    {
        mState = state;
        UpdateColor(true);
    }

    protected void OnHover(bool isOver)
    {
        if (enabled) SetState(isOver ? State.Hover : State.Normal);
    }

    protected void OnPress(bool isPressed)
    {
        if (enabled) SetState(isPressed ? State.Pressed : State.Normal);
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sprite = GetTarget<UISprite>();
                if (sprite != null) mNormalSprite = sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetTarget<UISprite>();
            if (sprite != null && mState == State.Normal) sprite.spriteName = value;
        }
    }

    protected void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
