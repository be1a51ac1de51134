/*
 * Starts the server stand-in: dotnet run --project stubs/server -- [port] [folder]
 * The port defaults to STANDIN_PORT or 8765, the folder to www/ beside this project.
 */
using System;
using System.IO;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("STANDIN_PORT") ?? "8765");
        string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www");
        using (new StandInServer(port, folder))
        {
            Console.WriteLine("[server] serving " + Path.GetFullPath(folder) + " on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
