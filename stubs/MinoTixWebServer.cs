// Stand-in for the web server minotix.example, which can't be reached from here. Start it with
// `dotnet run stubs/MinoTixWebServer.cs -- 1.6` (the version that the update check finds online);
// it listens on port 80. A hosts-file line "127.0.0.1 minotix.example" makes the program use it.
using System.Net;
using System.Text;

string onlineVersion = args.Length > 0 ? args[0] : "1.0";
HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://*:80/");
listener.Start();
Console.WriteLine("Stand-in for minotix.example on port 80, online version " + onlineVersion);
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string body;
    switch (context.Request.Url!.AbsolutePath)
    {
        case "/cart/get_ip/get_ip.php":
            body = context.Request.RemoteEndPoint.Address.ToString();
            break;
        case "/minotix_ver/crj_update_in_game.txt":
            body = onlineVersion;
            break;
        case "/":
            body = "Stand-in for minotix.example";
            break;
        default:
            context.Response.StatusCode = 404;
            body = "Not found";
            break;
    }
    byte[] bytes = Encoding.UTF8.GetBytes(body);
    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    context.Response.Close();
}
