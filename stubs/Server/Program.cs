// Starts the stand-in for the app's server: Server [port] [data folder]; defaults 8400 and the data folder
// beside the program.
using System;
using System.IO;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8400;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            StoreServer server = new StoreServer();
            server.Start(port, data);
            Console.WriteLine("Server stand-in listening on " + server.BaseUrl + " with " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
