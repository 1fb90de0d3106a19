// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UI2DSprite): the values the game sets
// (text, sprite names, colour, height) are kept on the component; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}
