using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UI;

namespace Net
{
    /// <summary>
    /// The client's HTTP link to the game server. SendMsg posts the parameters as a form to
    /// GameData.hostURL + route (with the session id once logged in); the reply is a JSON list of
    /// messages {"MsgId": n, "Data": body}. Each message is first handed to DataTrigger (login,
    /// errors, ...), then the whole list goes to the caller's handler. SendMsgStr calls any URL
    /// ("get" puts the parameters in the query, "post" in a form) and hands back the reply text.
    /// The wait sign (LoadingHttp) shows while a request runs unless noLoading is set. A request
    /// that does not reach the server, or whose reply cannot be read, opens the reconnect prompt,
    /// whose button sends that request again (ReconnectionSendMsg).
    /// </summary>
    public class HttpMgr : SingletonMonoBehaviourNoCreate<HttpMgr>
    {
        class Request
        {
            public string url;
            public string method;
            public UrlParam[] urlParams;
            public bool noLoading;
            public MsgCallBackHandler callBack;
            public MsgCallBackHandlerStr callBackStr;
        }

        Request m_failed;
        int m_running;

        public void SendMsg(string route, MsgCallBackHandler callBack, bool noLoading = false, params UrlParam[] urlParams)
        {
            List<UrlParam> all = new List<UrlParam>();
            if (urlParams != null)
            {
                all.AddRange(urlParams);
            }
            string sid = Singleton<Client.Data.UserData>.me.sid;
            if (!string.IsNullOrEmpty(sid))
            {
                all.Add(UrlParam.GenParams("sid", sid));
            }

            Request request = new Request();
            request.url = GameData.Ins.hostURL + route;
            request.method = "post";
            request.urlParams = all.ToArray();
            request.noLoading = noLoading;
            request.callBack = callBack;
            StartCoroutine(Send(request));
        }

        public void SendMsgStr(string url, MsgCallBackHandlerStr callBack, bool noLoading, string method, params UrlParam[] urlParams)
        {
            Request request = new Request();
            request.url = url;
            request.method = method;
            request.urlParams = urlParams ?? new UrlParam[0];
            request.noLoading = noLoading;
            request.callBackStr = callBack;
            StartCoroutine(Send(request));
        }

        /// <summary>
        /// Sends the request that last failed to reach the server once more.
        /// </summary>
        public void ReconnectionSendMsg()
        {
            Request request = m_failed;
            m_failed = null;
            if (request != null)
            {
                StartCoroutine(Send(request));
            }
        }

        IEnumerator Send(Request request)
        {
            if (!request.noLoading)
            {
                ShowLoading(true);
            }

            WWW www;
            if (string.Equals(request.method, "get", StringComparison.OrdinalIgnoreCase))
            {
                string query = Query(request.urlParams);
                www = new WWW(query.Length == 0 ? request.url : request.url + (request.url.Contains("?") ? "&" : "?") + query);
            }
            else
            {
                WWWForm form = new WWWForm();
                for (int i = 0; i < request.urlParams.Length; i++)
                {
                    form.AddField(request.urlParams[i].key, request.urlParams[i].value);
                }
                www = new WWW(request.url, form);
            }
            yield return www;

            if (!request.noLoading)
            {
                ShowLoading(false);
            }

            if (www.error != null)
            {
                Fail(request, www.url + ": " + www.error);
                yield break;
            }

            if (request.callBackStr != null)
            {
                request.callBackStr(www.text);
                yield break;
            }

            List<MsgData> messages;
            try
            {
                messages = Parse(www.text);
            }
            catch (Exception e)
            {
                Fail(request, www.url + ": unreadable reply: " + e.Message);
                yield break;
            }

            for (int i = 0; i < messages.Count; i++)
            {
                DataTrigger.Trigger(messages[i]);
            }
            if (request.callBack != null)
            {
                request.callBack(messages);
            }
        }

        /// <summary>
        /// The reply's message list. A message body may come as a JSON value or as JSON text in a
        /// string; either way Data holds the JSON text.
        /// </summary>
        static List<MsgData> Parse(string text)
        {
            JsonData list = JsonMapper.ToObject(text);
            if (!list.IsArray)
            {
                throw new JsonException("not a message list");
            }
            List<MsgData> messages = new List<MsgData>();
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                MsgData message = new MsgData();
                message.MsgId = (int)item["MsgId"];
                JsonData data = item.ContainsKey("Data") ? item["Data"] : null;
                if (data == null)
                {
                    message.Data = "null";
                }
                else if (data.IsString)
                {
                    message.Data = (string)data;
                }
                else
                {
                    message.Data = data.ToJson();
                }
                messages.Add(message);
            }
            return messages;
        }

        static string Query(UrlParam[] urlParams)
        {
            StringBuilder query = new StringBuilder();
            for (int i = 0; i < urlParams.Length; i++)
            {
                if (query.Length > 0)
                {
                    query.Append('&');
                }
                query.Append(WWW.EscapeURL(urlParams[i].key)).Append('=').Append(WWW.EscapeURL(urlParams[i].value));
            }
            return query.ToString();
        }

        void Fail(Request request, string error)
        {
            Debuger.LogError("HttpMgr: " + error);
            m_failed = request;
            PanelManage.me.getPanelById(PanelID.ReconnectionTipsPanel).SetVisible(true);
        }

        void ShowLoading(bool show)
        {
            m_running += show ? 1 : -1;
            if (show || m_running == 0)
            {
                PanelManage.me.getPanelById(PanelID.LoadingHttp).SetVisible(show);
            }
        }
    }
}
