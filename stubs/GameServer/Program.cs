// Stand-in for the game's server: HTTP on loopback answering the game's data pages from data files
// (data/*.txt, one row per line, '#' lines are comments; rows are joined with '-', level totals with ';').
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class GameServer
{
    /// <summary>Serves the pages at url (e.g. http://127.0.0.1:5080) on a background thread until disposed.</summary>
    public static IDisposable Start(string url, string dataDir = null)
    {
        dataDir ??= Path.Combine(AppContext.BaseDirectory, "data");
        var listener = new HttpListener();
        listener.Prefixes.Add(url.TrimEnd('/') + "/");
        listener.Start();
        new Thread(() => { while (listener.IsListening) { try { Serve(listener.GetContext(), dataDir); } catch { } } }) { IsBackground = true }.Start();
        return listener;
    }

    /// <summary>A free loopback port, for tests that start the server in-process.</summary>
    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--urls");
        string url = i >= 0 && i + 1 < args.Length ? args[i + 1].Split(';')[0] : "http://127.0.0.1:5080";
        using (Start(url))
        {
            Console.WriteLine("GameServer listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    static void Serve(HttpListenerContext ctx, string dataDir)
    {
        string page = ctx.Request.Url.AbsolutePath.TrimStart('/'), key = ctx.Request.QueryString["char"] ?? "";
        string body = page switch
        {
            "ToyCodeCheck2.php" => "",   // no toy code is valid
            "UserCodeEntry2.php" => "-1", // no toy code is ever accepted
            "GetCharData.php" => Data(dataDir, key, "CHAR_", '-'),
            "GetPickUpData.php" => Data(dataDir, key, "PICKUP_", '-'),
            "GetEnemyData.php" => Data(dataDir, key, "ENEMY_", '-'),
            "GetStoreItemData.php" => Data(dataDir, key, "STORE_", '-'),
            "GetGameLevelData.php" => Data(dataDir, "LEVELS", "LEVELS", ';'),
            "GetStoreBankData.php" => Data(dataDir, "BANK", "BANK", '-'),
            _ => null,
        };
        ctx.Response.StatusCode = body == null ? 404 : 200;
        Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + ctx.Response.StatusCode);
        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not found");
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    // The rows of data/<key>.txt joined with sep, or null (404) for a key of another page or with no file.
    static string Data(string dataDir, string key, string prefix, char sep)
    {
        string path = Path.Combine(dataDir, key + ".txt");
        if (!key.StartsWith(prefix) || !Regex.IsMatch(key, "^[A-Z_]+$") || !File.Exists(path)) return null;
        return string.Join(sep, File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")));
    }
}
