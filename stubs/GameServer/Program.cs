// Stand-in for the game server: the login/config HTTP server the client's login SDK talks to
// (the real one can't be had). Serves config.txt, handshake, register, login, modify, assign; state in memory.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public class GameServer
{
    const string TeaKey = "YOUR_TEA_KEY_16B";
    const string Secret = "YOUR_APP_SECRET_KEY";
    const uint Delta = 0x9E3779B9;

    class Account { public string Name, Passwd; public int Id; }

    readonly object gate = new object();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    int nextId = 1, nextGuest = 1001;
    readonly HttpListener listener = new HttpListener();
    readonly int port;

    GameServer(int port) { this.port = port; }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
        Start(port);
        Console.WriteLine($"game server stand-in on http://127.0.0.1:{port}/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static GameServer Start(int port)
    {
        var s = new GameServer(port);
        s.listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        s.listener.Start();
        new Thread(s.Loop) { IsBackground = true }.Start();
        return s;
    }

    public void Stop()
    {
        try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            Task.Run(() => Handle(ctx));
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        try
        {
            string path = ctx.Request.Url.AbsolutePath;
            int status = 200;
            string body, type = "application/json";
            if (path.Length > "/config.txt".Length + 1 && path.EndsWith("/config.txt"))
            {
                body = $"URL_SDK_LOGIN=http://127.0.0.1:{port}/sdk/\n";
                type = "text/plain";
            }
            else if (path == "/sdk/handshake")
                body = Json(new() { ["errno"] = 200, ["keepalive"] = RandomNumberGenerator.GetHexString(16, true) });
            else if (path is "/sdk/register" or "/sdk/login" or "/sdk/modify" or "/sdk/assign")
            {
                var d = Decode(ctx.Request.QueryString["data"], ctx.Request.QueryString["sign"]);
                if (d == null) body = Json(new() { ["errno"] = 400, ["what"] = "bad request" });
                else lock (gate) body = Json(path switch
                {
                    "/sdk/register" => Register(d),
                    "/sdk/login" => Login(d),
                    "/sdk/modify" => Modify(d),
                    _ => Assign(d),
                });
            }
            else { status = 404; body = "not found"; type = "text/plain"; }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
        catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
    }

    Dictionary<string, object> Register(Dictionary<string, string> d)
    {
        string name = F(d, "usrname");
        if (name == "")
        {
            while (accounts.ContainsKey("guest" + nextGuest)) nextGuest++;
            name = "guest" + nextGuest++;
        }
        if (accounts.ContainsKey(name)) return new() { ["errno"] = 409, ["usrname"] = name, ["what"] = "account exists" };
        accounts[name] = new Account { Name = name, Passwd = F(d, "passwd"), Id = nextId++ };
        return new() { ["errno"] = 200, ["usrname"] = name, ["what"] = "" };
    }

    Dictionary<string, object> Login(Dictionary<string, string> d)
    {
        if (accounts.TryGetValue(F(d, "usrname"), out var a) && F(d, "passwd") == Md5Hex(a.Passwd + F(d, "salt")))
            return new()
            {
                ["errno"] = 200, ["token"] = RandomNumberGenerator.GetHexString(32, true), ["id"] = a.Id.ToString(),
                ["timestamp"] = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400).ToString(), ["salt"] = "", ["what"] = "",
            };
        const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        return new()
        {
            ["errno"] = 401, ["token"] = "", ["id"] = "", ["timestamp"] = "",
            ["salt"] = RandomNumberGenerator.GetString(chars, 8), ["what"] = "wrong account or password",
        };
    }

    Dictionary<string, object> Modify(Dictionary<string, string> d)
    {
        if (!accounts.TryGetValue(F(d, "usrname"), out var a) || a.Passwd != F(d, "passwd"))
            return new() { ["errno"] = 401, ["what"] = "wrong account or password" };
        a.Passwd = F(d, "new_passwd");
        return new() { ["errno"] = 200, ["what"] = "" };
    }

    Dictionary<string, object> Assign(Dictionary<string, string> d)
    {
        string guest = F(d, "guestname"), name = F(d, "usrname");
        if (!accounts.TryGetValue(guest, out var a) || a.Passwd != F(d, "guestpwd"))
            return new() { ["errno"] = 401, ["what"] = "wrong account or password" };
        if (name != guest && accounts.ContainsKey(name)) return new() { ["errno"] = 409, ["what"] = "account exists" };
        accounts.Remove(guest);
        a.Name = name;
        a.Passwd = F(d, "passwd");
        accounts[name] = a;
        return new() { ["errno"] = 200, ["what"] = "" };
    }

    static string F(Dictionary<string, string> d, string key) => d.TryGetValue(key, out var v) && v != null ? v : "";

    static string Json(Dictionary<string, object> o)
    {
        using var ms = new MemoryStream();
        using (var w = new Utf8JsonWriter(ms))
        {
            w.WriteStartObject();
            foreach (var kv in o)
                if (kv.Value is int n) w.WriteNumber(kv.Key, n); else w.WriteString(kv.Key, (string)kv.Value);
            w.WriteEndObject();
        }
        return Encoding.UTF8.GetString(ms.ToArray());
    }

    static string Md5Hex(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(s)));

    static Dictionary<string, string> Decode(string data, string sign)
    {
        try
        {
            byte[] buf = Convert.FromHexString(data ?? "");
            if (buf.Length == 0 || buf.Length % 8 != 0 || sign == null) return null;
            byte[] key = Encoding.ASCII.GetBytes(TeaKey);
            uint k0 = BE(key, 0), k1 = BE(key, 4), k2 = BE(key, 8), k3 = BE(key, 12);
            for (int i = 0; i < buf.Length; i += 8)
            {
                uint v0 = BE(buf, i), v1 = BE(buf, i + 4), sum = unchecked(Delta * 32);
                for (int r = 0; r < 32; r++)
                {
                    v1 -= ((v0 << 4) + k2) ^ (v0 + sum) ^ ((v0 >> 5) + k3);
                    v0 -= ((v1 << 4) + k0) ^ (v1 + sum) ^ ((v1 >> 5) + k1);
                    sum -= Delta;
                }
                PutBE(buf, i, v0);
                PutBE(buf, i + 4, v1);
            }
            int pad = buf[^1];
            if (pad < 1 || pad > 8) return null;
            string json = Encoding.UTF8.GetString(buf, 0, buf.Length - pad);
            string want = Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(json + Secret)));
            if (want != sign.ToLowerInvariant()) return null;
            using var doc = JsonDocument.Parse(json);
            return doc.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetString());
        }
        catch (Exception) { return null; }
    }

    static uint BE(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);

    static void PutBE(byte[] b, int i, uint v)
    {
        b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
    }
}
