// Replacement for NGUI's UITexture (NGUI is not part of this project): a widget that keeps the texture, shader and fill
// amount it shows; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
    Texture mTexture;
    Shader mShader;
    float mFillAmount = 1f;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public Shader shader { get { return mShader; } set { mShader = value; } }

    // How much of the texture shows, 0 to 1.
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    // Takes the texture's own pixel size (when the texture knows it).
    public override void MakePixelPerfect()
    {
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
        base.MakePixelPerfect();
    }
}
