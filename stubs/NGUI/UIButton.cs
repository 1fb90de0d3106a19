// Stand-in for NGUI's UIButtonColor and UIButton: the button's default colour applied to its
// widget, its normal sprite, and its onClick list. No hover or press reaches a button here, so the
// hover and pressed colours are only kept.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color hover = Color.white;
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);

    Color mDefaultColor = Color.white;

    public Color defaultColor
    {
        set { mDefaultColor = value; UpdateColor(true); }
    }

    public void UpdateColor(bool instant)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = mDefaultColor;
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string normalSprite
    {
        set
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}
