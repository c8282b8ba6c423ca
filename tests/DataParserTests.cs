/*
 * Checks that a profile written by DataParser.Save loads back with the same times and counts, and
 * that Load and Save report failure by returning false.
 */
using System.IO;
using Xunit;

namespace PelroDor.Tests
{
    public class DataParserTests
    {
        [Fact]
        public void SavedProfileLoadsBack()
        {
            ScanInfo info = new ScanInfo();
            info.StartTime = new System.DateTime(2026, 1, 2, 3, 4, 5);
            info.EndTime = info.StartTime.AddSeconds(30);
            ProcessInfo pi = new ProcessInfo();
            // The process and file names carry a non-ASCII letter, quotes and XML markup
            // characters, all of which must survive the round trip.
            pi.ProcessName = "C:\\Program Files\\é <&> \"x\".exe";
            pi.ReadCount = 4;
            pi.WriteCount = 1;
            pi.RequestCount = 5;
            pi.Config = 2;
            FileInfo fi = new FileInfo();
            fi.FileName = "C:\\data\\a&b.txt";
            fi.Reads = 4;
            fi.Writes = 1;
            pi.ScanFiles.Add(fi.FileName, fi);
            info.ScanProcesses.Add(pi.ProcessName, pi);
            string path = Path.Combine(StandIn.NewFolder(), "p.xml");

            Assert.True(new DataParser().Save(path, info));
            DataParser parser = new DataParser();
            Assert.True(parser.Load(path));

            ScanInfo loaded = parser.GetScanInfo();
            Assert.Equal(info.StartTime, loaded.StartTime);
            Assert.Equal(info.EndTime, loaded.EndTime);
            // The loaded process is looked up by its exact saved name, so any change to the name
            // would fail here.
            ProcessInfo back = loaded.ScanProcesses[pi.ProcessName];
            Assert.Equal(new long[] { 4, 1, 5, 2 }, new long[] { back.ReadCount, back.WriteCount, back.RequestCount, back.Config });
            Assert.Equal(new long[] { 4, 1 }, new long[] { back.ScanFiles[fi.FileName].Reads, back.ScanFiles[fi.FileName].Writes });
        }

        [Fact]
        public void MissingOrBrokenFileDoesNotLoad()
        {
            string path = Path.Combine(StandIn.NewFolder(), "p.xml");
            // No file at the path: Load returns false.
            Assert.False(new DataParser().Load(path));
            // A UTF-16 file holding an unclosed element does not load either.
            File.WriteAllText(path, "<profiler", System.Text.Encoding.Unicode);
            Assert.False(new DataParser().Load(path));
        }

        [Fact]
        public void DataTheSerializerRejectsIsNotReportedAsSaved()
        {
            string path = Path.Combine(StandIn.NewFolder(), "p.xml");
            // A string passed in place of a ScanInfo is refused, and Save returns false.
            Assert.False(new DataParser().Save(path, "not a profile"));
        }
    }
}
