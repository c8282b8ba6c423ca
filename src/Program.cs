using System;
using System.IO;

namespace PelroDor
{
    static class Program
    {
        /// <summary>
        /// Opens the window with no arguments or with only the path of a saved profile; any other
        /// arguments are the console run's switches.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Logger.LoggerProperty = new Logger.LogProperty(1024 * 1024,
                    LoggingFlag.ErrorLog | LoggingFlag.WarningLog | LoggingFlag.InformationLog | LoggingFlag.DebugLog | LoggingFlag.LOGGING_FLAG_CRITICAL,
                    "ZenleRen Profiler", "ZenleRen", "Profiler");
            }
            catch (Exception)
            {
                // A user who may not create the log's folder runs with the log off, and gets the
                // launchers' own message.
            }

            if (args.Length == 0 || (args.Length == 1 && File.Exists(args[0])))
            {
                using (UILauncher launcher = new UILauncher())
                {
                    launcher.Launch(args.Length == 1 ? args[0] : null);
                }
            }
            else
            {
                new CmdLineLauncher().Launch(null);
            }
        }
    }
}
