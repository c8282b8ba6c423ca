// Stand-in for the security product's on-access scanner, a host this machine lacks. It holds only
// what ZenleRen Profiler calls: "install <feed>" registers it where LaunchBase.isInstalled looks
// and records its feed, a text file of scan requests, one a line:
//   process path|file path|R or W|the process's risk
// "uninstall" removes that. ScanMonitor hands over, at each read, the requests appended since the
// last read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace OnAccessScanner
{
    public class ScanRequest
    {
        public string ProcessPath;
        public string FilePath;
        public bool IsWrite;
        public long Risk;
    }

    public class ScanMonitor : IDisposable
    {
        public const string ProductKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\VIRUSCAN";

        private FileStream _feed;
        private readonly List<byte> _partialLine = new List<byte>();

        private ScanMonitor(FileStream feed)
        {
            _feed = feed;
        }

        /// <summary>
        /// Opens the monitor on the installed scanner's feed; throws, with the reason, when the
        /// scanner is not installed or its feed cannot be opened.
        /// </summary>
        public static ScanMonitor Open()
        {
            string feedPath = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProductKey))
            {
                if (key != null)
                    feedPath = key.GetValue("Feed") as string;
            }
            if (feedPath == null)
                throw new InvalidOperationException("The on-access scanner is not installed.");
            if (!File.Exists(feedPath))
                throw new FileNotFoundException("The on-access scanner's feed " + feedPath + " was not found.", feedPath);
            return new ScanMonitor(new FileStream(feedPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
        }

        /// <summary>
        /// The requests appended to the feed since the last read; a line not yet ended waits for
        /// the next read, and a line without the four fields is skipped.
        /// </summary>
        public List<ScanRequest> ReadRequests()
        {
            List<ScanRequest> requests = new List<ScanRequest>();
            int b;
            while ((b = _feed.ReadByte()) != -1)
            {
                if (b != '\n')
                {
                    _partialLine.Add((byte)b);
                    continue;
                }
                string[] fields = Encoding.UTF8.GetString(_partialLine.ToArray()).TrimEnd('\r').Split('|');
                _partialLine.Clear();
                long risk;
                if (fields.Length != 4 || !long.TryParse(fields[3], out risk))
                    continue;
                ScanRequest request = new ScanRequest();
                request.ProcessPath = fields[0];
                request.FilePath = fields[1];
                request.IsWrite = fields[2].Trim().ToUpperInvariant() == "W";
                request.Risk = risk;
                requests.Add(request);
            }
            return requests;
        }

        public void Close()
        {
            if (_feed != null)
            {
                _feed.Dispose();
                _feed = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "install")
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductKey))
                    key.SetValue("Feed", Path.GetFullPath(args[1]));
                return 0;
            }
            if (args.Length == 1 && args[0] == "uninstall")
            {
                Registry.LocalMachine.DeleteSubKeyTree(ProductKey, false);
                return 0;
            }
            Console.WriteLine("usage: OnAccessScanner.exe install <feed file> | uninstall");
            return 1;
        }
    }
}
