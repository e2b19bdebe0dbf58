// Stand-in for the game's log service, which cannot be had here. It listens on
// http://127.0.0.1:<port>/, stores the log of each POST as <folder>/<playerId>-<logFileTimeStamp>.txt
// and replies in the shape that the manager's LogsServiceSubmissionServerResponse reads.
// Usage: LogsService <port> <folder>
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Ionic.Zlib;

public static class LogsService
{
    private static readonly string[] FIELDS = { "playerId", "displayName", "subject", "body", "logFileTimeStamp", "logs" };

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Console.WriteLine("Logs service listening on http://127.0.0.1:{0}/, storing logs in {1}", args[0], Path.GetFullPath(args[1]));
        Task.Delay(-1).Wait();
    }

    public static HttpListener Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Handle(context, folder);
            }
        });
        return listener;
    }

    private static void Handle(HttpListenerContext context, string folder)
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        JsonObject request;
        try
        {
            request = JsonNode.Parse(body) as JsonObject ?? throw new JsonException("not an object");
        }
        catch (JsonException e)
        {
            Console.WriteLine("Logs service: 400, the body is not JSON ({0})", e.Message);
            Reply(context, 400, "{\"errorMessage\":\"The body is not JSON\"}");
            return;
        }

        JsonObject echo = new JsonObject();
        foreach (string field in FIELDS)
        {
            echo[field] = Field(request, field);
        }

        string errorMessage = Store(echo, folder);
        Console.WriteLine("Logs service: {0} from {1}", errorMessage.Length == 0 ? "stored logs" : errorMessage, Field(request, "playerId"));
        Reply(context, 200, new JsonObject { ["request"] = echo, ["errorMessage"] = errorMessage }.ToJsonString());
    }

    private static string Store(JsonObject request, string folder)
    {
        string playerId = Field(request, "playerId");
        string logs = Field(request, "logs");
        if (playerId.Length == 0)
        {
            return "playerId is empty";
        }
        if (logs.Length == 0)
        {
            return "logs is empty";
        }

        string text;
        try
        {
            text = ZlibStream.UncompressString(Convert.FromBase64String(logs));
        }
        catch (Exception e)
        {
            return "logs do not decode: " + e.Message;
        }

        string path = Path.Combine(folder, string.Format("{0}-{1}.txt", playerId, Field(request, "logFileTimeStamp")));
        File.WriteAllText(path, text);
        return string.Empty;
    }

    private static string Field(JsonObject request, string name)
    {
        return request[name] is JsonValue value && value.TryGetValue(out string text) ? text : string.Empty;
    }

    private static void Reply(HttpListenerContext context, int status, string json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
