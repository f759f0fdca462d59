// Stand-in for the game's server (the real one is not part of this project): an HTTP server on 127.0.0.1 that answers
// the client's requests (Net.HttpMgr posts form fields to <host>/api/<route>) so the client's code can run. Every reply
// is the client's message list, a JSON array of {"MsgId": n, "Data": body}. "login" answers with the player record
// (ACK_LOGIN) built from the request's uid and nick, at team level 1 (Level.csv's first row): everything else in it is
// zero or empty (an empty record for each part the client reads, holding the empty lists and records it reads inside
// them; no cards, items or equipment).
// Every other route answers with an empty list. "notify" (the notice text the client fetches, on "/notify" beside the
// API as its notice address has it) answers an empty text: no notice. Nothing is stored beyond the pid given to each
// uid while the server runs.
// The server's answers may be given as input: with a replies folder (Start's argument, else the GAME_SERVER_REPLIES
// variable), a route "card/roll" answers the message list in DIR/card/roll.json as it stands; DIR/login.json's login
// record (its ACK_LOGIN message) is laid over the one built from the request, whose uid, nick and pid stay, and its
// other messages follow it. A route with no file answers as above. A file of another service's route (a server list, a
// sign-in answer) may hold any JSON, answered as it stands, but for "{HostUrl}", which stands for the stand-in's own
// address (HostUrl: a server list names the game server, whose port differs from run to run). The files are input,
// not rules: nothing is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    public sealed class GameServer
    {
        public const int DefaultPort = 8642;
        public const string PortVariable = "GAME_SERVER_PORT";
        public const string RepliesVariable = "GAME_SERVER_REPLIES";

        // The client's message ids are the positions in its Net.MsgId list (ACK_DEF = 0, ACK_ERROR = 1, ACK_LOGIN = 2).
        public const int AckLogin = 2;

        // The parts of the player record (Net.Data.Player) that are records themselves; each is sent empty.
        static readonly string[] sRecords =
        {
            "Vigour", "SkillPoint", "Instance", "Quest", "DailyTimes", "DailyCDS", "Shop", "VIPShop", "Love", "Labour", "Mail",
            "Expd", "Arena", "ExpdShop", "Privilege", "Guide", "Event", "Other", "OneTime", "Kof", "Seaway", "Ext", "Tower",
        };

        // The parts of those records that the client reads as records or lists of their own; each is sent empty too.
        static readonly string[][] sInnerRecords =
        {
            new[] { "Mail", "Mails" }, new[] { "Quest", "Quests" }, new[] { "Quest", "DailyQuests" },
            new[] { "Event", "OnlineReward" },
        };

        readonly HttpListener mListener = new HttpListener();
        readonly Dictionary<string, long> mPids = new Dictionary<string, long>();
        Task mLoop;

        public int Port { get; private set; }

        // The folder of the answers given as input, or null; a test may point it at a folder of its own.
        public string Replies { get; set; }

        // The base URL the client's server setting takes (GameData.hostURL).
        public string HostUrl { get { return "http://127.0.0.1:" + Port + "/api/"; } }

        // Starts a server listening on 127.0.0.1:port, answering from the replies folder (else GAME_SERVER_REPLIES's).
        public static GameServer Start(int port, string replies = null)
        {
            GameServer server = new GameServer();
            server.Port = port;
            server.Replies = replies ?? Environment.GetEnvironmentVariable(RepliesVariable);
            server.mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.mListener.Start();
            server.mLoop = Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
            if (!mListener.IsListening) return;
            mListener.Stop();
            mListener.Close();
            try { mLoop.Wait(); } catch (AggregateException) { }
        }

        async Task Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try { context = await mListener.GetContextAsync(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Answer(context); }
                catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string route = Route(context.Request.Url.AbsolutePath);
            Dictionary<string, string> fields = Fields(context.Request);
            JsonNode messages = new JsonArray();
            string file = string.IsNullOrEmpty(Replies) ? null : Path.Combine(Replies, route + ".json");
            JsonNode given = file != null && File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file).Replace("{HostUrl}", HostUrl)) : null;
            if (route == "login")
            {
                JsonObject player = Player(Value(fields, "uid"), Value(fields, "nick"));
                JsonArray list = new JsonArray(Message(AckLogin, player));
                messages = list;
                foreach (JsonNode message in (JsonArray)given ?? new JsonArray())
                {
                    if ((int)message["MsgId"] != AckLogin) list.Add(message.DeepClone());
                    else LayOver(player, (JsonObject)message["Data"]);
                }
                player["Uid"] = Value(fields, "uid");
                player["User"]["Uid"] = Value(fields, "uid");
                player["User"]["Nick"] = Value(fields, "nick");
                player["User"]["Pid"] = Pid(Value(fields, "uid"));
            }
            else if (given != null)
            {
                messages = given.DeepClone();
            }
            bool notice = route == "notify";
            byte[] body = Encoding.UTF8.GetBytes(notice ? "" : messages.ToJsonString());
            context.Response.ContentType = notice ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // "/api/login" -> "login"; "/api/kof/ready" -> "kof/ready".
        static string Route(string path)
        {
            path = path.Trim('/');
            return path.StartsWith("api/", StringComparison.Ordinal) ? path.Substring(4) : path;
        }

        // The form fields of the body and the query's fields.
        static Dictionary<string, string> Fields(HttpListenerRequest request)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            Parse(request.Url.Query.TrimStart('?'), fields);
            if (request.HasEntityBody)
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    Parse(reader.ReadToEnd(), fields);
            return fields;
        }

        static void Parse(string text, Dictionary<string, string> fields)
        {
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        static string Value(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value : "";
        }

        // Lays the given record over the built one: a record into a record, part by part; any other value replaces.
        static void LayOver(JsonObject record, JsonObject given)
        {
            foreach (KeyValuePair<string, JsonNode> part in given)
            {
                if (part.Value is JsonObject inner && record[part.Key] is JsonObject built) LayOver(built, inner);
                else record[part.Key] = part.Value == null ? null : part.Value.DeepClone();
            }
        }

        static JsonObject Message(int msgId, JsonNode data)
        {
            return new JsonObject { ["MsgId"] = msgId, ["Data"] = data };
        }

        long Pid(string uid)
        {
            lock (mPids)
            {
                long pid;
                if (!mPids.TryGetValue(uid, out pid))
                {
                    pid = mPids.Count + 1;
                    mPids[uid] = pid;
                }
                return pid;
            }
        }

        // The player record of a new player, made now: the uid, nick and pid, team level 1, the server's clock (also the
        // user's creation time), empty bit sets (an 8-byte count of 0, base64) and an empty record for each other part.
        JsonObject Player(string uid, string nick)
        {
            string noBits = Convert.ToBase64String(new byte[8]);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            JsonObject player = new JsonObject
            {
                ["Uid"] = uid,
                ["Sid"] = "",
                ["Version"] = "",
                ["TeamLevel"] = 1,
                ["ServerTime"] = now,
                ["User"] = new JsonObject { ["Uid"] = uid, ["Pid"] = Pid(uid), ["Nick"] = nick, ["CreateTime"] = now },
                ["Bag"] = new JsonObject { ["Equip"] = new JsonObject(), ["Item"] = new JsonObject() },
                ["Cards"] = new JsonObject(),
                ["Friends"] = new JsonObject(),
                ["Product"] = new JsonObject(),
                ["Embattle"] = new JsonArray(0, 0, 0, 0, 0, 0, 0),
                ["Battle"] = new JsonObject { ["ComboLog"] = noBits },
                ["Achievements"] = new JsonObject { ["Frames"] = new JsonObject(), ["UsedFrames"] = noBits },
            };
            foreach (string record in sRecords) player[record] = new JsonObject();
            foreach (string[] inner in sInnerRecords) player[inner[0]][inner[1]] = new JsonObject();
            return player;
        }
    }
}
