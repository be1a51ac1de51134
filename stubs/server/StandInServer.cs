/*
 * Stand-in for the game's web servers, on 127.0.0.1 only. The engine stand-in's WWW redirect
 * (UNITY_WWW_REDIRECT) sends every host the game names here, keeping the path:
 *   GET  /mobile/live/..., /mobile/debug/...  the settings files, from the folder given
 *   GET  /                                    the connectivity check: 200
 *   POST /services/mobile/                    the sync service: form fields "method" and "data"
 * The sync service keeps each game id's record in players.json in the folder: the pack ownership
 * flags (merged with every request's), the device id, when it was first seen and the skips still
 * to award (which support writes there). "playerId.update" answers the record and hands over the
 * skips once; "playerId.remove" forgets the game id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// A loop started by the constructor waits for one request at a time on a background task, routes
/// it by method and path, and sends every answer through Reply, which sets the length and closes
/// the response. An exception while answering becomes a 500 carrying its message. Sync reads
/// players.json, changes the record and writes the file back inside one lock on gate; ReadPlayers
/// and WritePlayers take the same lock again on that thread. An update answers status 3 for a new
/// game id, 1 when the device id changed and 0 otherwise, and ORs the reported flags into the
/// stored ones, so 2 reported over 5 stored gives 7.
/// </summary>
public sealed class StandInServer : IDisposable
{
    public sealed class Player
    {
        public string DeviceId { get; set; }
        public uint OwnershipFlags { get; set; }
        public int SkipsToAward { get; set; }
        public long Created { get; set; }
    }

    private readonly HttpListener listener = new HttpListener();
    private readonly string folder;
    private readonly object gate = new object();

    public StandInServer(int port, string folder)
    {
        this.folder = Path.GetFullPath(folder);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public string PlayersFile { get { return Path.Combine(folder, "players.json"); } }

    public Dictionary<string, Player> ReadPlayers()
    {
        lock (gate)
        {
            return File.Exists(PlayersFile)
                ? JsonSerializer.Deserialize<Dictionary<string, Player>>(File.ReadAllText(PlayersFile))
                : new Dictionary<string, Player>();
        }
    }

    public void WritePlayers(Dictionary<string, Player> players)
    {
        lock (gate)
        {
            File.WriteAllText(PlayersFile, JsonSerializer.Serialize(players, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Reply(context.Response, 500, e.Message); }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        Console.WriteLine("[server] " + context.Request.HttpMethod + " " + context.Request.Headers["X-Forwarded-Host"] + path);
        if (context.Request.HttpMethod == "POST" && path.TrimEnd('/') == "/services/mobile")
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                string[] kv = pair.Split('=');
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
            }
            Reply(context.Response, 200, Sync(form.GetValueOrDefault("method"), form.GetValueOrDefault("data")));
        }
        else if (path == "/")
        {
            Reply(context.Response, 200, "OK");
        }
        else
        {
            string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
            if (file.StartsWith(folder) && File.Exists(file)) Reply(context.Response, 200, File.ReadAllText(file));
            else Reply(context.Response, 404, "Not found");
        }
    }

    private string Sync(string method, string data)
    {
        JsonElement request = JsonDocument.Parse(data ?? "{}").RootElement;
        string gameId = Field(request, "gid"), deviceId = Field(request, "did"), platformId = Field(request, "pid");
        if (string.IsNullOrEmpty(gameId)) return Error(1, "missing gid");
        lock (gate)
        {
            Dictionary<string, Player> players = ReadPlayers();
            if (method == "playerId.remove")
            {
                players.Remove(gameId);
                WritePlayers(players);
                return JsonSerializer.Serialize(new Dictionary<string, object> { ["error"] = 0, ["error_message"] = "" });
            }
            if (method != "playerId.update") return Error(2, "unknown method " + method);

            int status = 0;
            Player player;
            if (!players.TryGetValue(gameId, out player))
            {
                player = new Player { DeviceId = deviceId, Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                players[gameId] = player;
                status = 3;
            }
            else if (player.DeviceId != deviceId)
            {
                player.DeviceId = deviceId;
                status = 1;
            }
            uint reported;
            uint.TryParse(Field(request, "ownership_flags"), out reported);
            player.OwnershipFlags |= reported;
            int skips = player.SkipsToAward;
            player.SkipsToAward = 0;
            WritePlayers(players);

            var answer = new Dictionary<string, string>
            {
                ["pid"] = platformId, ["did"] = deviceId, ["gid"] = gameId, ["status"] = status.ToString(),
                ["ownership_flags"] = player.OwnershipFlags.ToString(), ["skips_awarded"] = skips.ToString(),
                ["created"] = player.Created.ToString()
            };
            return JsonSerializer.Serialize(new Dictionary<string, object> { ["error"] = "0", ["error_message"] = "", ["data"] = answer });
        }
    }

    private static string Field(JsonElement e, string name)
    {
        JsonElement value;
        return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out value) ? value.ToString() : null;
    }

    private static string Error(int code, string message)
    {
        return JsonSerializer.Serialize(new Dictionary<string, object> { ["error"] = code.ToString(), ["error_message"] = message });
    }

    private static void Reply(HttpListenerResponse response, int status, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        response.StatusCode = status;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    public void Dispose()
    {
        listener.Stop();
        listener.Close();
    }
}
