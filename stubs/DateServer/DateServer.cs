// Stand-in for the web server that SaveLoadSystem.GetOnlineTime asks for the time (http://www.google.com): a plain HTTP
// server on 127.0.0.1, on a free port, that answers every request with an empty page and a Date header. The standard
// http_proxy setting (http://127.0.0.1:PORT) points the game's request at it, with no change to the game's code.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class DateServer
{
    /// <summary>The date (UTC) that it answers; a test sets it, else (null) the clock's.</summary>
    public static DateTime? date;

    /// <summary>Starts a server and returns its address, the value for http_proxy.</summary>
    public static string Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Serve(TcpListener listener)
    {
        while (true)
        {
            try
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var answer = "HTTP/1.1 200 OK\r\nDate: " + (date ?? DateTime.UtcNow).ToString("r", CultureInfo.InvariantCulture)
                        + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                    var bytes = Encoding.ASCII.GetBytes(answer);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }
}
