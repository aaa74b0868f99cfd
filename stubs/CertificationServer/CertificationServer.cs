// Stands in for the real-name certification server: on this machine, every POST to /api/id_card/index gets a refusal {code, msg, time, data}.
using System;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class CertificationServer
{
    // dotnet run --project stubs/CertificationServer [PORT]  (8085 when no port is given)
    public static void Main(string[] args)
    {
        string prefix = "http://localhost:" + (args.Length > 0 ? args[0] : "8085") + "/";
        Start(prefix);
        Console.WriteLine("certification stand-in listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    // Listens on the prefix and answers each request on a background thread until the listener is closed.
    public static HttpListener Start(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContext throws once the listener is closed, at times before IsListening says so; that ends the thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Answer(context);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        HttpListenerResponse response = context.Response;
        if (context.Request.Url.AbsolutePath != "/api/id_card/index")
        {
            response.StatusCode = 404;
        }
        else if (context.Request.HttpMethod != "POST")
        {
            response.StatusCode = 405;
        }
        else
        {
            string json = JsonSerializer.Serialize(new
            {
                code = 0, // the game passes only 1 and 2006
                msg = "refused: this stand-in certifies no one",
                time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
                data = ""
            });
            byte[] body = Encoding.UTF8.GetBytes(json);
            response.ContentType = "application/json; charset=utf-8";
            response.OutputStream.Write(body, 0, body.Length);
        }
        response.Close();
    }
}
