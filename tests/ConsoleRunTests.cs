/*
 * Runs the built program against the scanner's feed and checks its console output and saved
 * profile, both with a working scanner and with the feed or the scanner gone.
 */
using System.IO;
using Xunit;

namespace PelroDor.Tests
{
    public class ConsoleRunTests
    {
        [Fact]
        public void RunSavesTheRequestsUnderATimeStampedName()
        {
            // Four requests are in the feed before the run: a.exe reads and writes one.txt and
            // reads two.txt at risk 2, and b.exe writes three.txt at risk 0.
            StandIn.Install(@"C:\apps\a.exe|C:\data\one.txt|R|2", @"C:\apps\a.exe|C:\data\one.txt|W|2",
                            @"C:\apps\a.exe|C:\data\two.txt|R|2", @"C:\apps\b.exe|C:\data\three.txt|W|0");
            string dir = StandIn.NewFolder();

            string output = StandIn.Run("ZenleRenProfiler.exe", "/time:2", dir);

            Assert.Contains(Resource.IDS_INITWARNING, output);
            Assert.Contains("100% ", output);
            Assert.Contains(Resource.IDS_DATACOLLECTIONFINISHED, output);
            string[] saved = Directory.GetFiles(dir, "ZenleRenProfile_*-*.xml");
            // Without /out, the profile lands in dir under a name holding two twelve-digit stamps.
            Assert.Matches(@"ZenleRenProfile_\d{12}-\d{12}\.xml$", Assert.Single(saved));
            Assert.Contains(string.Format(Resource.IDS_FILESAVELOCATION, saved[0]), output);

            DataParser parser = new DataParser();
            Assert.True(parser.Load(saved[0]));
            ProcessInfo a = parser.GetScanInfo().ScanProcesses[@"C:\apps\a.exe"];
            // a.exe has 3 requests, 2 reads and 1 write, and its risk 2 is kept as Config.
            Assert.Equal(new long[] { 3, 2, 1, 2 }, new long[] { a.RequestCount, a.ReadCount, a.WriteCount, a.Config });
            Assert.Equal(1, a.ScanFiles[@"C:\data\one.txt"].Writes);
            Assert.Equal(1, parser.GetScanInfo().ScanProcesses[@"C:\apps\b.exe"].ScanFiles[@"C:\data\three.txt"].Writes);
        }

        [Fact]
        public void RunWithoutScannerOrFeedSavesNothing()
        {
            string dir = StandIn.NewFolder();
            string feed = StandIn.Install();
            File.Delete(feed);

            string output = StandIn.Run("ZenleRenProfiler.exe", "/time:1 /out:p.xml", dir);
            // A registered scanner whose feed is gone is reported by the feed's path.
            Assert.Contains(feed + " was not found", output);

            StandIn.Uninstall();
            output = StandIn.Run("ZenleRenProfiler.exe", "/time:1 /out:p.xml", dir);
            // With no scanner registered the not-found message is shown, and in neither case is
            // p.xml written.
            Assert.Contains(Resource.IDS_NOVSEFOUND, output);
            Assert.False(File.Exists(Path.Combine(dir, "p.xml")));
        }
    }
}
