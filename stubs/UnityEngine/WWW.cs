// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm (Unity engine is not part of this project): a real HTTP request
// made with System.Net.Http on a background task (GET, or POST when form fields or post data are given); file:// URLs
// read the file. isDone turns true when it has finished; text, bytes and error are read after that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// WWWForm joins its fields into an escaped body that WWW posts; each WWW starts its fetch when
    /// constructed and bumps a static counter that Fetch lowers in finally, and its getters hide
    /// results until the volatile done flag is set.
    /// </summary>
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { mFields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        // The fields url-encoded (application/x-www-form-urlencoded).
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in mFields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient sClient = new HttpClient();
        static int sInFlight;

        // How many requests have not finished yet (StandIn.NetworkBusy).
        internal static int InFlight { get { return System.Threading.Volatile.Read(ref sInFlight); } }

        readonly string mUrl;
        volatile bool mDone;
        byte[] mBytes;
        string mError;
        string mText;
        AssetBundle mBundle;

        public WWW(string url) : this(url, (byte[])null, false) { }

        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : new byte[0], true) { }

        public WWW(string url, byte[] postData) : this(url, postData, postData != null) { }

        WWW(string url, byte[] postData, bool post)
        {
            mUrl = url;
            System.Threading.Interlocked.Increment(ref sInFlight);
            Task.Run(delegate { Fetch(postData, post); });
        }

        void Fetch(byte[] postData, bool post)
        {
            try
            {
                Uri uri = new Uri(mUrl);
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath)) mBytes = File.ReadAllBytes(uri.LocalPath);
                    else mError = "Couldn't open file " + uri.LocalPath;
                }
                else
                {
                    HttpResponseMessage response;
                    if (post)
                    {
                        ByteArrayContent content = new ByteArrayContent(postData ?? new byte[0]);
                        content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                        response = sClient.PostAsync(uri, content).GetAwaiter().GetResult();
                    }
                    else response = sClient.GetAsync(uri).GetAwaiter().GetResult();
                    using (response)
                    {
                        mBytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                mError = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                if (mBytes == null) mBytes = new byte[0];
                mDone = true;
                System.Threading.Interlocked.Decrement(ref sInFlight);
            }
        }

        public string url { get { return mUrl; } }

        public bool isDone { get { return mDone; } }

        /// <summary>
        /// Unity reports a fraction between 0 and 1 during a download; this stub gives only 0
        /// before the request finishes and 1 after.
        /// </summary>
        public float progress { get { return mDone ? 1f : 0f; } }

        // Null when the request succeeded.
        public string error { get { return mDone ? mError : null; } }

        public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }

        public string text
        {
            get
            {
                if (!mDone) return "";
                if (mText == null)
                    using (StreamReader r = new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true))
                        mText = r.ReadToEnd();
                return mText;
            }
        }

        // The downloaded bundle (null until done or after an error).
        public AssetBundle assetBundle
        {
            get
            {
                if (!mDone || mError != null) return null;
                // Unity builds the bundle from the downloaded bytes; this stub ignores them and
                // names an AssetBundle after the URL's file name, e.g. a path ending in
                // /ui.unity3d gives ui.
                if (mBundle == null) mBundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(mUrl).AbsolutePath));
                return mBundle;
            }
        }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        // Form-style escaping: letters, digits and "-_.*" stay, a space becomes '+', other bytes %xx.
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in (e ?? Encoding.UTF8).GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
                    sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
