// Stand-in for the Facebook SDK for Unity (Facebook.Unity; an outside SDK, not part of this project): the calls the
// scripts make. Nothing talks to Facebook. Init completes at once (IsInitialized is true when its callback runs);
// ActivateApp records nothing; sign-in is not available here: LogInWithReadPermissions answers through its callback with
// a result whose Error says so, and IsLoggedIn stays false. Not here: sharing, app requests, the Graph API, payments,
// access tokens and the other SDK calls.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    // The answer to a sign-in: Error is null only when the user signed in.
    public interface ILoginResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public static class FB
    {
        internal const string NoSignIn = "Facebook sign-in is not available in this build (stand-in SDK)";

        static bool sInitialized;

        public static bool IsInitialized { get { return sInitialized; } }

        // Never true: the stand-in signs nobody in.
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete = null)
        {
            sInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        // Would log an app activation event; nothing is sent.
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LoginResult refused = new LoginResult();
            if (callback != null) callback(refused);
        }

        // Nobody is signed in, so there is nothing to sign out.
        public static void LogOut()
        {
        }

        sealed class LoginResult : ILoginResult
        {
            readonly Dictionary<string, object> mResult = new Dictionary<string, object>();

            internal LoginResult() { mResult["error"] = NoSignIn; }

            public string Error { get { return NoSignIn; } }

            public IDictionary<string, object> ResultDictionary { get { return mResult; } }
        }
    }
}
