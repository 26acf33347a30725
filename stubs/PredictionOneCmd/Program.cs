// Stand-in for the external command-line tool PredictionOneCmd (data insight, slide and advice generation from JSON parameter files).
// It is filled by the issue on data insight; until then it knows no command and says so.
using System;

namespace PredictionOneCmd
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Console.Error.WriteLine("PredictionOneCmd: unknown command: " + string.Join(" ", args));
            return 1;
        }
    }
}
