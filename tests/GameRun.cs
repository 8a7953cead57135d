using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Runs the start (the example host) in its own process with a script on standard input and
    /// a fresh data folder, and gives back what it printed.
    /// </summary>
    public static class GameRun
    {
        static string HostDll => typeof(Example.Host).Assembly.Location;

        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The screens printed by each `show`, in order.</summary>
        public static string[] Screens(string output) => output.Split("--- screen ---").Skip(1).ToArray();

        /// <summary>The line of the named object on a screen, or null.</summary>
        public static string Line(string screen, string name) => Lines(screen, name + ":").FirstOrDefault();

        public static string[] Lines(string text, string prefix)
            => text.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();

        public static string Run(string script, string scene = null, string dataDir = null)
        {
            dataDir ??= NewDataDir();
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.ArgumentList.Add(HostDll);
            if (scene != null) psi.ArgumentList.Add(scene);
            psi.ArgumentList.Add("--data");
            psi.ArgumentList.Add(dataDir);
            using var process = Process.Start(psi);
            process.StandardInput.Write(script.Replace("; ", "\n"));
            process.StandardInput.Close();
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(120000)) process.Kill();
            return output + error.Result;
        }
    }
}
