// Replacement for NGUI's UIAtlas (NGUI is not part of this project): a plain holder of an atlas's sprite entries (name
// and pixel size). No texture is packed or drawn; an atlas knows only the sprites put in its list.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    // The entry of that name, or null.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData s in spriteList)
            if (s != null && s.name == name) return s;
        return null;
    }
}

// One sprite of an atlas: its name and size in pixels.
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}
