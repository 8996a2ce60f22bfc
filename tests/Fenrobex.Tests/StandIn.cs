using System.Net;
using System.Net.Sockets;
using DetectLanguage02;
using TheMovieDBV3;

/// <summary>One stand-in server for all tests (2 detection requests a day per key), with the clients pointed at it.</summary>
static class StandIn
{
    public const int DailyRequestLimit = 2;

    static StandIn()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        StandInServer.Start(port, DailyRequestLimit);
        string url = $"http://127.0.0.1:{port}/";
        DetectLanguage.ServiceUrl = url + "0.2/";
        TmdbMovie.ApiUrl = url + "3/";
        TmdbMovie.ImageUrl = url + "t/p/";
    }

    public static void Ensure() { }
}
