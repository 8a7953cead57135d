using System;

namespace Example
{
    /// <summary>
    /// The start: dotnet run --project example -- [SceneName] [--data DIR] &lt; script
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null;
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else scene = args[i];
            }
            var host = new Host(data);
            host.Start(scene);
            host.Run(Console.In);
            return 0;
        }
    }
}
