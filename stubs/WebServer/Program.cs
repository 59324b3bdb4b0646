// Stands in for the game's web server (http://users.example:8100/...): answers the editor routes of
// LAldenia (TestOnPC / TestUpdateNickName) and the device stand-in's posts (stubs/Sdk/AndroidSdk.cs, which
// also sends bigbear/addRankData) from a JSON data file. The game reaches it through http_proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

/// <summary>
/// Every connection runs on its own task. Route holds one lock, so rank and usedCodes are changed
/// by one request at a time.
/// </summary>
static class WebServer
{
    static JsonObject data;
    static string logPath;
    static readonly object gate = new object();
    /// <summary>
    /// Used codes and added rank rows live only in memory, so a restarted server accepts each code
    /// again and forgets submitted scores.
    /// </summary>
    static readonly HashSet<string> usedCodes = new HashSet<string>();
    static readonly List<JsonObject> rank = new List<JsonObject>();
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static void Main(string[] args)
    {
        // Optional arguments: port first, then the data file path.
        int port = args.Length > 0 ? int.Parse(args[0]) : 8100;
        string dataPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
        logPath = Environment.GetEnvironmentVariable("WEBSERVER_LOG") ?? Path.Combine(AppContext.BaseDirectory, "webserver.log");
        data = JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
        // The rank rows are copied, so rows added later never change the parsed data file.
        foreach (var row in data["rank"]?.AsArray() ?? new JsonArray())
        {
            rank.Add(row.DeepClone().AsObject());
        }
        // Only loopback connections are accepted.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + port);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                var stream = client.GetStream();
                var head = new List<byte>();
                // The header is read one byte at a time, so no body byte is consumed before
                // Content-Length is known. Reading stops at the blank line or after 64 KiB.
                while (head.Count < 65536 && !(head.Count >= 4 && head[^4] == '\r' && head[^3] == '\n' && head[^2] == '\r' && head[^1] == '\n'))
                {
                    int b = stream.ReadByte();
                    if (b < 0) return;
                    head.Add((byte)b);
                }
                var lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                var requestLine = lines[0].Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var line in lines.Skip(1).Where(l => l.Contains(':')))
                {
                    headers[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
                }
                // A client that sends Expect: 100-continue may hold back its body until this
                // interim reply arrives.
                if (headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                }
                // The body is read only by Content-Length; without that header it is empty.
                var body = new byte[headers.TryGetValue("Content-Length", out var len) ? int.Parse(len) : 0];
                for (int read = 0; read < body.Length;)
                {
                    int n = stream.Read(body, read, body.Length - read);
                    // A connection that closes early gets no reply.
                    if (n <= 0) return;
                    read += n;
                }
                // Proxy requests carry an absolute URI ("POST http://users.example:8100/x HTTP/1.1"); direct ones a path.
                string target = requestLine.Length > 1 ? requestLine[1] : "/";
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    target = new Uri(target).PathAndQuery;
                }
                int q = target.IndexOf('?');
                var fields = ParseForm(q >= 0 ? target.Substring(q + 1) : "");
                // Body fields overwrite query fields with the same name.
                foreach (var pair in ParseForm(Encoding.UTF8.GetString(body)))
                {
                    fields[pair.Key] = pair.Value;
                }
                // For example, "/bigbear/getCDKey?x=1" gives "bigbear/getCDKey". Route then
                // lowercases it.
                string path = (q >= 0 ? target.Substring(0, q) : target).Trim('/');
                var reply = Route(path, fields, out int code);
                Console.WriteLine(requestLine[0] + " /" + path + " -> " + code);
                var bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(jsonOptions));
                // Every code other than 200 is sent as "Not Found". Connection: close means each
                // connection carries one request.
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + code + (code == 200 ? " OK" : " Not Found") + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(bytes);
            }
            catch (Exception e)
            {
                Console.WriteLine("request failed: " + e.Message);
            }
        }
    }

    /// <summary>
    /// A part without '=' maps to "", and a repeated key keeps its last value. WebUtility.UrlDecode
    /// also turns '+' into a space.
    /// </summary>
    static Dictionary<string, string> ParseForm(string text)
    {
        var fields = new Dictionary<string, string>();
        foreach (var part in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = part.IndexOf('=');
            fields[WebUtility.UrlDecode(eq >= 0 ? part.Substring(0, eq) : part)] = eq >= 0 ? WebUtility.UrlDecode(part.Substring(eq + 1)) : "";
        }
        return fields;
    }

    static string Field(Dictionary<string, string> fields, string key)
    {
        return fields.TryGetValue(key, out var value) ? value : "";
    }

    static JsonObject Route(string path, Dictionary<string, string> fields, out int code)
    {
        code = 200;
        lock (gate)
        {
            switch (path.ToLowerInvariant())
            {
                case "bigbear/getpackslist":
                    // LAldenia.onGotPackageListData: int status > 0, switches under the top-level "param".
                    return new JsonObject { ["status"] = 1, ["param"] = data["param"]?.DeepClone() ?? new JsonObject() };
                case "bigbear/getcdkey":
                {
                    // LAldenia.OnGotCDKeyData / PanelCode: status "1" and data ["1_<itemId>_<count>", ...]; each code once.
                    string cdkey = Field(fields, "cdkey").Trim();
                    var rewards = data["codes"]?[cdkey];
                    // Empty, unknown and already used codes all get status "0". The status is a
                    // string here, unlike the other routes.
                    if (cdkey.Length == 0 || rewards == null || usedCodes.Contains(cdkey))
                    {
                        return new JsonObject { ["status"] = "0", ["data"] = new JsonArray(), ["msg"] = rewards == null ? "invalid code" : "code already used" };
                    }
                    // The code is marked used before the reply, so a second request is refused
                    // even if this reply is lost.
                    usedCodes.Add(cdkey);
                    Log("cdkey", cdkey, Field(fields, "uid"));
                    return new JsonObject { ["status"] = "1", ["data"] = rewards.DeepClone() };
                }
                case "bigbear/getaddrank":
                {
                    var rows = new JsonArray();
                    // Rows without a score sort as 0. OrderByDescending is stable, so equal scores
                    // keep their submission order.
                    foreach (var row in rank.OrderByDescending(r => (long?)r["score"] ?? 0))
                    {
                        rows.Add(row.DeepClone());
                    }
                    return new JsonObject { ["status"] = 1, ["data"] = rows };
                }
                case "bigbear/addrankdata":
                {
                    // The score sent by LAldenia.submitRankScore ("data": {"score", "nickname", ...}) or as plain fields.
                    var sent = fields.TryGetValue("data", out var json) && json.StartsWith("{") ? JsonNode.Parse(json).AsObject() : null;
                    // A score that is not an integer throws. Serve then logs the failure and sends
                    // no reply.
                    long score = long.Parse(sent?["score"]?.ToString() ?? (fields.TryGetValue("score", out var s) ? s : "0"));
                    string nickname = sent?["nickname"]?.ToString() ?? Field(fields, "nickname");
                    rank.Add(new JsonObject { ["uid"] = Field(fields, "uid"), ["nickname"] = nickname, ["score"] = score });
                    Log("rank", nickname, score.ToString());
                    return new JsonObject { ["status"] = 1 };
                }
                case "user/updateuser":
                {
                    // LAldenia.IsNameOK: status 0 = sensitive word, 1 = accepted (editor also saves "nickname").
                    string nickname = Field(fields, "nickname");
                    var words = data["sensitiveWords"]?.AsArray().Select(w => w.ToString()) ?? Enumerable.Empty<string>();
                    // A word matches anywhere in the nickname and ignores case. A blank nickname
                    // is refused as well.
                    if (nickname.Trim().Length == 0 || words.Any(w => nickname.Contains(w, StringComparison.OrdinalIgnoreCase)))
                    {
                        return new JsonObject { ["status"] = 0 };
                    }
                    Log("nickname", nickname, Field(fields, "phone"));
                    return new JsonObject { ["status"] = 1, ["nickname"] = nickname };
                }
                default:
                    code = 404;
                    return new JsonObject { ["status"] = 0, ["msg"] = "unknown route /" + path };
            }
        }
    }

    static void Log(string kind, string value, string extra)
    {
        // One tab-separated line per event. Calls come from inside the Route lock, so appends
        // never interleave.
        File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + kind + "\t" + value + "\t" + extra + "\n");
    }
}
