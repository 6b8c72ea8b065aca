// The example host's entry point: starts a Host with the command-line options and feeds it
// stdin, one command a line, until `quit`, Application.Quit or the end of the input.
using System;

namespace OpenCoop.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host host = Host.Start(args);
            string line;
            while (!host.Quit && (line = Console.In.ReadLine()) != null)
            {
                host.Run(line);
            }
            host.Stop();
            return 0;
        }
    }
}
