using System.Text;
using System;
using UnityEngine;

/// <summary>
/// Stores each array as one PlayerPrefs string. Numbers and bools are joined with '|'; strings are
/// joined with a chosen separator.
/// </summary>
public static class PlayerPrefsX
{
    /// <summary>
    /// Sets a Vector3 value for the preference with the given key.
    /// </summary>
    /// <returns><c>true</c> if the value was set, <c>false</c> otherwise.</returns>
    public static bool SetVector3(string key, Vector3 vector)
    {
        return PlayerPrefsX.SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    /// <summary>
    /// Gets the Vector3 value for the preference with the given key.
    /// </summary>
    /// <returns><c>Vector3.zero</c> if the key does not exist</returns>
    public static Vector3 GetVector3(string key)
    {
        float[] _ForReturn = PlayerPrefsX.GetFloatArray(key);
        // Fewer than three stored values, including a missing key, give the zero vector. Extra
        // values are ignored.
        if (_ForReturn.Length < 3) _ForReturn = new float[] { 0, 0, 0 };
        return new Vector3(_ForReturn[0], _ForReturn[1], _ForReturn[2]);
    }

    /// <summary>
    /// Sets the bool[] value for the preference with the given key.
    /// </summary>
    /// <returns><c>true</c> if the value was set, <c>false</c> otherwise.</returns>
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array writes nothing and returns false, so the key keeps its earlier value.
        if (boolArray.Length == 0)
        {
            return false;
        }

        StringBuilder _stringBuilder = new StringBuilder();
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            // bool text is "True" or "False", which Convert.ToBoolean reads back.
            _stringBuilder.Append(boolArray[i]).Append("|");
        }
        _stringBuilder.Append(boolArray[boolArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, _stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets the bool[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// This will return an empty array rather than null.
    /// </remarks>
    /// <returns><c>empty array</c> if the key does not exist</returns>
    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] _split = PlayerPrefs.GetString(key).Split('|');
            bool[] _returnArray = new bool[_split.Length];
            for (int i = 0; i < _split.Length; i++)
            {
                // Any entry that is not a bool string throws here; nothing catches it.
                _returnArray[i] = System.Convert.ToBoolean(_split[i]);
            }
            return _returnArray;
        }

        return new bool[0];
    }

    /// <summary>
    /// Gets the bool[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// If the key does not exist it will return return the default value and size provided.
    /// </remarks>
    /// <returns>Array with default values and size if the key does not exist</returns>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // The stored array is returned as it is, so its length may differ from defaultSize.
            return GetBoolArray(key);
        }

        // A negative defaultSize throws when the array is created.
        bool[] _ReturnArray = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            _ReturnArray[i] = defaultValue;
        }
        return _ReturnArray;
    }

    /// <summary>
    /// Sets the int[] value for the preference with the given key.
    /// </summary>
    /// <returns><c>true</c> if the value was set, <c>false</c> otherwise.</returns>
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            return false;
        }

        StringBuilder _StringBuilder = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            _StringBuilder.Append(intArray[i]).Append("|");
        }
        _StringBuilder.Append(intArray[intArray.Length - 1]);

        try
        {
            // A failed write becomes a false return instead of an exception.
            PlayerPrefs.SetString(key, _StringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets the int[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// This will return an empty array rather than null.
    /// </remarks>
    /// <returns><c>empty array</c> if the key does not exist</returns>
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] _split = PlayerPrefs.GetString(key).Split('|');
            int[] _returnArray = new int[_split.Length];
            for (int i = 0; i < _split.Length; i++)
            {
                // Text that is not an integer, or is out of Int32 range, throws.
                _returnArray[i] = System.Convert.ToInt32(_split[i]);
            }
            return _returnArray;
        }

        return new int[0];
    }

    /// <summary>
    /// Gets the int[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// If the key does not exist it will return return the default value and size provided.
    /// </remarks>
    /// <returns>Array with default values and size if the key does not exist</returns>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }

        int[] _ReturnArray = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            _ReturnArray[i] = defaultValue;
        }
        return _ReturnArray;
    }

    /// <summary>
    /// Sets the float[] value for the preference with the given key.
    /// </summary>
    /// <returns><c>true</c> if the value was set, <c>false</c> otherwise.</returns>
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            return false;
        }

        StringBuilder _StringBuilder = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            // Floats are formatted in the current culture and parsed back in the current culture,
            // so a value saved under one culture may read differently under another.
            _StringBuilder.Append(floatArray[i]).Append("|");
        }
        _StringBuilder.Append(floatArray[floatArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, _StringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets the float[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// This will return an empty array rather than null.
    /// </remarks>
    /// <returns><c>empty array</c> if the key does not exist</returns>
    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] _split = PlayerPrefs.GetString(key).Split('|');
            float[] _returnArray = new float[_split.Length];
            for (int i = 0; i < _split.Length; i++)
            {
                _returnArray[i] = System.Convert.ToSingle(_split[i]);
            }
            return _returnArray;
        }

        return new float[0];
    }

    /// <summary>
    /// Gets the float[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// If the key does not exist it will return return the default value and size provided.
    /// </remarks>
    /// <returns>Array with default values and size if the key does not exist</returns>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }

        float[] _ReturnArray = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            _ReturnArray[i] = defaultValue;
        }
        return _ReturnArray;
    }

    /// <summary>
    /// Sets the string[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// This uses a custom separator rather than Unity defult "\n".
    /// </remarks>
    /// <returns><c>true</c> if the value was set, <c>false</c> otherwise.</returns>
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        // An element that contains the separator splits into extra elements on read. With '|',
        // {"a|b","c"} reads back as {"a","b","c"}.
        if (stringArray.Length == 0)
        {
            return false;
        }

        try
        {
            PlayerPrefs.SetString(key, String.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sets the string[] value for the preference with the given key.
    /// </summary>
    /// <returns><c>true</c> if the value was set, <c>false</c> otherwise.</returns>
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Uses '\n', which matches the parameterless-separator GetStringArray.
        if (!PlayerPrefsX.SetStringArray(key, '\n', stringArray))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets the string[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// This method uses a custom set separator.
    /// This will return an empty array rather than null.
    /// </remarks>
    /// <returns><c>empty array</c> if the key does not exist</returns>
    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Split always returns at least one element, so a stored empty string reads back as
            // {""}, not as an empty array.
            return PlayerPrefs.GetString(key).Split(separator);
        }

        return new string[0];
    }

    /// <summary>
    /// Gets the string[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// Unity uses "\n" by default to separate strings in an array.
    /// This will return an empty array rather than null.
    /// </remarks>
    /// <returns><c>empty array</c> if the key does not exist</returns>
    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split('\n');
        }

        return new string[0];
    }

    /// <summary>
    /// Gets the string[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// This method uses a custom set separator.
    /// If the key does not exist it will return return the default value and size provided.
    /// </remarks>
    /// <returns>Array with default values and size if the key does not exist</returns>
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }

        string[] ReturnArray = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            ReturnArray[i] = defaultValue;
        }
        return ReturnArray;
    }

    /// <summary>
    /// Gets the string[] value for the preference with the given key.
    /// </summary>
    /// <remarks>
    /// If the key does not exist it will return return the default value and size provided.
    /// </remarks>
    /// <returns>Array with default values and size if the key does not exist</returns>
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
}
