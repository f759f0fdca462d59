// Stand-in for the Lx plugin SDK (namespace Torlero; an outside channel SDK for sign-in, payment and analytics, not part
// of this project). It signs nobody in, takes no payment and sends nothing: starting the SDK (LxPluginUserBridge
// "InitSdk") and signing in (LxPluginUser "login") are refused through the game's listener (LxPluginIResult.initFail,
// the listener's one failure answer outside payment; LoginSuccess is never called), no channel is signed in
// (getUserChannelID is ""), and a purchase (LxPluginIAP.payForProduct) answers purchaseFailed. Only a test's own call
// to LxPluginIAP.TestPayNextPurchase() makes the next purchase answer purchaseSucess; nothing else (start, setting or
// date) changes these answers. Analytics calls are dropped. The listener interface and result codes are the game's
// own (002_UI/src/Torlero/ILxPlugin.cs, compiled into this assembly). Not here: the native channel SDKs, accounts,
// platform pages, exit and pause pages, anti-addiction checks and the SDK's other calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torlero
{
    // The account side of the SDK.
    public class LxPluginUser
    {
        static LxPluginUser sInstance;
        LxPluginIResult mListener;

        public static LxPluginUser getInstance()
        {
            if (sInstance == null) sInstance = new LxPluginUser();
            return sInstance;
        }

        // The game's listener for the SDK's answers.
        public void setListener(LxPluginIResult listener) { mListener = listener; }

        // The channel the user signed in through: none, as nobody signs in here.
        public string getUserChannelID() { return string.Empty; }

        // Only "login" is answered (it is refused); role reports and the rest are not supported here.
        public bool isFunctionSupported(string functionName) { return functionName == "login"; }

        public void callFunction(string functionName, Dictionary<string, string> parameters)
        {
            if (functionName == "login") Refuse("login");
        }

        internal void Refuse(string what)
        {
            Debug.Log("Lx plugin stand-in: " + what + " refused (no channel sign-in service here)");
            if (mListener != null) mListener.initFail();
        }
    }

    // The native bridge's direct calls.
    public static class LxPluginUserBridge
    {
        // "InitSdk" is refused: the SDK can't start here.
        public static void callFunction(string functionName)
        {
            if (functionName == "InitSdk") LxPluginUser.getInstance().Refuse("InitSdk");
        }
    }

    // The payment side of the SDK.
    public class LxPluginIAP
    {
        static LxPluginIAP sInstance;
        static bool sPayNext;
        LxPluginIResult mListener;

        public static LxPluginIAP getInstance()
        {
            if (sInstance == null) sInstance = new LxPluginIAP();
            return sInstance;
        }

        public void setListener(LxPluginIResult listener) { mListener = listener; }

        // For tests only: the next payForProduct (one call) answers purchaseSucess instead of purchaseFailed.
        public static void TestPayNextPurchase() { sPayNext = true; }

        // Asks for payment of the server's order; answers at once through the listener: unpaid (purchaseFailed).
        public void payForProduct(string serverOrderID, Dictionary<string, string> productInfo)
        {
            bool paid = sPayNext;
            sPayNext = false;
            if (!paid) Debug.Log("Lx plugin stand-in: order " + serverOrderID + " not paid (no payment service here)");
            if (mListener == null) return;
            if (paid) mListener.purchaseSucess(serverOrderID);
            else mListener.purchaseFailed(serverOrderID);
        }
    }

    // Analytics: nothing is sent.
    public class LxPluginAnalytics
    {
        static LxPluginAnalytics sInstance;

        public static LxPluginAnalytics getInstance()
        {
            if (sInstance == null) sInstance = new LxPluginAnalytics();
            return sInstance;
        }

        public void startSession()
        {
        }

        public void logEvent(string eventId)
        {
        }

        public void callFunction(string functionName, Dictionary<string, string> parameters)
        {
        }
    }
}
