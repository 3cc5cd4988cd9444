using System;

namespace Host
{
    /// dotnet run --project host -- [--scene NAME] [--seed N], then commands on standard input, one a line.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null;
            int seed = 0;
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 < args.Length && args[i] == "--scene") scene = args[i + 1];
                else if (!(i + 1 < args.Length && args[i] == "--seed" && int.TryParse(args[i + 1], out seed)))
                {
                    Console.Error.WriteLine("usage: host [--scene NAME] [--seed N]; then " + Session.Usage);
                    return 2;
                }
            }
            var session = new Session(scene, seed);
            Console.Write(session.Take());
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null) Console.Write(session.Do(line));
            return 0;
        }
    }
}
