using UnityEngine;

/// <summary>
/// The player's settings and last formations kept on this device, one PlayerPrefs entry for
/// each PlayerPreName (a formation of a world boss gets the boss's id after the name). Arrays
/// and the sound switches are kept as strings (PlayerPrefsX); the "Normal" bool and the int are
/// plain PlayerPrefs ints.
/// </summary>
public class PlayerPrefabManager : Singleton<PlayerPrefabManager>
{
    private static string Key(PlayerPreName name)
    {
        return name.ToString();
    }

    private static string Key(PlayerPreName name, string strSub)
    {
        return name.ToString() + "_" + strSub;
    }

    public bool HasKey(PlayerPreName name)
    {
        return PlayerPrefs.HasKey(Key(name));
    }

    public void SetToLocalIntArray(PlayerPreName name, int[] values)
    {
        PlayerPrefsX.SetIntArray(Key(name), values);
    }

    public void SetToLocalIntArray(PlayerPreName name, string strSub, int[] values)
    {
        PlayerPrefsX.SetIntArray(Key(name, strSub), values);
    }

    /// <summary>
    /// The stored array, or count zeros when nothing is stored.
    /// </summary>
    public int[] GetFromLocalIntArray(PlayerPreName name, int count)
    {
        return PlayerPrefsX.GetIntArray(Key(name), 0, count);
    }

    public int[] GetFromLocalIntArray(PlayerPreName name, string strSub, int count)
    {
        return PlayerPrefsX.GetIntArray(Key(name, strSub), 0, count);
    }

    public void SetToLocalBool(PlayerPreName name, bool value)
    {
        PlayerPrefsX.SetBoolArray(Key(name), value);
    }

    public bool GetFromLocalBool(PlayerPreName name, bool defaultValue)
    {
        return PlayerPrefsX.GetBoolArray(Key(name), defaultValue, 1)[0];
    }

    public void SetToLocalBoolNomal(PlayerPreName name, bool value)
    {
        PlayerPrefs.SetInt(Key(name), value ? 1 : 0);
    }

    public bool GetFromLocalBoolNormal(PlayerPreName name, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(Key(name)))
        {
            return defaultValue;
        }
        return PlayerPrefs.GetInt(Key(name)) != 0;
    }

    public void SetToLocalInt(PlayerPreName name, int value)
    {
        PlayerPrefs.SetInt(Key(name), value);
    }
}
