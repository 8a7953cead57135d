using System;

namespace Example
{
    /// <summary>The start: does the engine's part for the game's scripts.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("host: nothing to start yet");
            return 0;
        }
    }
}
