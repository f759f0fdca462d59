using System;
using System.Globalization;

namespace Net
{
    /// <summary>
    /// One request parameter: a name and its value as text.
    /// </summary>
    public class UrlParam
    {
        public string key;
        public string value;

        public static UrlParam GenParams(string key, object value)
        {
            UrlParam param = new UrlParam();
            param.key = key;
            param.value = value == null ? string.Empty : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            return param;
        }
    }
}
