// Stand-in for the Unity player on a device: `dotnet run --project stubs/Player [scene]`, then
// commands on standard input, one a line: tap <path>, back, wait <seconds>, show, quit.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            bool quit = false;
            Application.quitting += () => quit = true;
            host.Load(args.Length > 0 ? args[0] : Host.DefaultScene);
            host.Frame();
            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!host.Run(line)) break;
            }
            return 0;
        }
    }
}
