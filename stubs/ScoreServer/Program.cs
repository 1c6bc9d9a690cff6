// Stands in for the game's online score server (in memory), which cannot be had here.
// Usage: dotnet run --project stubs/ScoreServer -- PORT
// POST .../sns.php   form field v = base64 of the ScoreEntry JSON -> stores it, answers "ok".
// POST .../gbsfl.php form field l = level -> JSON array of that level's ten best entries (l, v0..v8, hash, version).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

static class Program
{
    static readonly List<Dictionary<string, object>> Entries = new List<Dictionary<string, object>>();

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var listener = new HttpListener();
        listener.Prefixes.Add("http://+:" + port + "/");
        listener.Start();
        Console.WriteLine("score server listening on port " + port);
        Console.Out.Flush();
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            int status = 200; string body;
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                var form = ReadForm(ctx.Request);
                if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/sns.php")) body = Submit(form.GetValueOrDefault("v", ""));
                else if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/gbsfl.php")) body = Best(form.GetValueOrDefault("l", ""));
                else { status = 404; body = "not found"; }
            }
            catch (Exception ex) { status = 400; body = "bad request: " + ex.Message; }
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + status + " " + (body.Length > 200 ? body.Substring(0, 200) + "..." : body));
            Console.Out.Flush();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = body.StartsWith("[") ? "application/json" : "text/plain";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static string Submit(string v)
    {
        // '+' may arrive as ' ' if the client did not escape it.
        string json = Encoding.UTF8.GetString(Convert.FromBase64String(v.Trim().Replace(' ', '+')));
        JsonElement e = JsonDocument.Parse(json).RootElement;
        Func<string, long> num = k => e.TryGetProperty(k, out var p) ? (p.ValueKind == JsonValueKind.Number ? p.GetInt64() : long.TryParse(p.ToString(), out long n) ? n : 0) : 0;
        Func<string, string> str = k => e.TryGetProperty(k, out var p) && p.ValueKind != JsonValueKind.Null ? p.ToString() : "";
        var entry = new Dictionary<string, object> {
            ["l"] = str("lvl"), ["v0"] = num("score"), ["v1"] = num("kills"), ["v2"] = num("deaths"),
            ["v3"] = num("maxWave"), ["v4"] = num("destroyedShapes"), ["v5"] = num("elapsedTimeInMs"),
            ["v6"] = num("difficulty"), ["v7"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["v8"] = str("playerName"), ["hash"] = str("hash"), ["version"] = num("version") };
        Entries.Add(entry);
        return "ok";
    }

    static string Best(string lvl) =>
        JsonSerializer.Serialize(Entries.Where(e => (string)e["l"] == lvl).OrderByDescending(e => (long)e["v0"]).Take(10).ToList(),
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }); // plain UTF-8, no \uXXXX

    static Dictionary<string, string> ReadForm(HttpListenerRequest req)
    {
        var form = new Dictionary<string, string>();
        if (!req.HasEntityBody) return form;
        string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
        string type = req.ContentType ?? "";
        int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
        if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
        {
            string boundary = "--" + type.Substring(b + 9).Split(';')[0].Trim('"', ' ');
            foreach (string part in body.Split(boundary))
            {
                int sep = part.IndexOf("\r\n\r\n");
                int n = part.IndexOf("name=\"");
                if (sep < 0 || n < 0 || n > sep) continue;
                string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                string value = part.Substring(sep + 4);
                form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
        }
        else
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        return form;
    }
}
