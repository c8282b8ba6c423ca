using System;
using System.Diagnostics;
using System.IO;

namespace PelroDor.Tests
{
    /// <summary>
    /// Runs the built programs as a user would: the scanner stand-in's install step, and the
    /// profiler's console run.
    /// </summary>
    static class StandIn
    {
        public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

        public static string Run(string exe, string args, string workDir)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, exe) + "\" " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardInput = true;
            info.WorkingDirectory = workDir;
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zenleren-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Installs the stand-in with a new feed that holds the given lines; returns the feed.
        /// </summary>
        public static string Install(params string[] lines)
        {
            string feed = Path.Combine(NewFolder(), "feed.txt");
            File.WriteAllLines(feed, lines);
            Run("OnAccessScanner.exe", "install \"" + feed + "\"", BinDir);
            return feed;
        }

        public static void Uninstall()
        {
            Run("OnAccessScanner.exe", "uninstall", BinDir);
        }
    }
}
