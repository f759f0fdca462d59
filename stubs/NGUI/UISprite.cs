// Replacement for NGUI's UISprite (NGUI is not part of this project): a widget that keeps which sprite of which atlas it
// shows; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    // Takes the sprite's own pixel size when the atlas lists it.
    public override void MakePixelPerfect()
    {
        UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (sp != null && sp.width > 0 && sp.height > 0)
        {
            width = sp.width;
            height = sp.height;
        }
        base.MakePixelPerfect();
    }
}
