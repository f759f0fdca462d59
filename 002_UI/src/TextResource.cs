using UnityEngine;

/// <summary>
/// A text file (Text/&lt;name&gt;.txt): its content once downloaded.
/// </summary>
public class TextResource : Resource
{
    public string text;

    public override bool readyToUse()
    {
        return text != null;
    }

    public override void loadCompletedHandler(WWW www)
    {
        if (www == null || www.error != null)
        {
            ResetResource();
            return;
        }
        text = www.text;
        ResourceClientEvent.DoDownloadCountDec(GetFileNameContainPrefix());
    }
}
