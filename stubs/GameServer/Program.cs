// Stand-in for the game's picture server, written from the game's calls. It answers the gallery's
// tag list and serves the pictures, both from its own data folder (blank placeholders), on
// loopback only: `dotnet run --project stubs/GameServer [-- http://127.0.0.1:6921/]`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

const int pageSize = 20;
string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:6921/";
string data = Path.Combine(AppContext.BaseDirectory, "data");
List<JsonElement> pictures = JsonSerializer.Deserialize<List<JsonElement>>(File.ReadAllText(Path.Combine(data, "index.json")));

var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine("picture server on " + prefix);
while (true)
{
    HttpListenerContext context = listener.GetContext();
    try
    {
        Answer(context);
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
    context.Response.Close();
}

void Answer(HttpListenerContext context)
{
    string path = context.Request.Url.AbsolutePath;
    Console.WriteLine(context.Request.Url);
    if (path == "/app/v1/game/ts/tagList")
    {
        string tag = context.Request.QueryString["tag"];
        if (string.IsNullOrEmpty(tag) || !int.TryParse(context.Request.QueryString["page"], out int page) || page < 1)
        {
            Send(context, 400, "application/json", Encoding.UTF8.GetBytes("{\"status\":400,\"msg\":\"tag and page are required\"}"));
            return;
        }
        var found = pictures.Where(p => tag == "All" || p.GetProperty("tags").GetString().Split(',').Contains(tag))
            .Skip((page - 1) * pageSize).Take(pageSize);
        string json = JsonSerializer.Serialize(new { status = 200, result = new { data = found } });
        Send(context, 200, "application/json", Encoding.UTF8.GetBytes(json));
        return;
    }
    string file = path.StartsWith("/tempImgs/") ? Path.Combine(data, Path.GetFileName(path)) : null;
    if (file != null && File.Exists(file)) Send(context, 200, "image/png", File.ReadAllBytes(file));
    else Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
}

void Send(HttpListenerContext context, int status, string type, byte[] body)
{
    context.Response.StatusCode = status;
    context.Response.ContentType = type;
    context.Response.OutputStream.Write(body);
}
