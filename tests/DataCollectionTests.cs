/*
 * Drives a capture against the scanner's feed, with a recorder in place of the progress display.
 * It checks the counts gathered from the feed, the order of progress calls, an early stop, and the
 * failure path when the feed is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

namespace PelroDor.Tests
{
    public class DataCollectionTests
    {
        /// <summary>
        /// Records each progress call by name, in order, and keeps the range it was given; every
        /// query returns true, so collection goes on.
        /// </summary>
        class Recorder : IProgressCallback
        {
            public List<string> Calls = new List<string>();
            public long Range;

            public bool Init() { Calls.Add("Init"); return true; }
            public bool SetRange(long rangeMs, DateTime start) { Calls.Add("SetRange"); Range = rangeMs; return true; }
            public bool StepIt() { Calls.Add("StepIt"); return true; }
            public void Completed() { Calls.Add("Completed"); }
            public void Failed() { Calls.Add("Failed"); }
            public void DisplayMessage(string message, string title) { Calls.Add("DisplayMessage " + message); }
            public bool SetTitle(string title) { Calls.Add("SetTitle"); return true; }
            public void HideProgress() { Calls.Add("HideProgress"); }
        }

        [Fact]
        public void CountsRequestsAppendedWhileItRuns()
        {
            // One request is already in the feed before Start.
            string feed = StandIn.Install(@"C:\a.exe|C:\f.txt|R|0");
            Recorder recorder = new Recorder();
            DataCollection collection = new DataCollection();

            collection.Start(3, recorder);
            Thread.Sleep(1500);
            // Three more requests are appended while the capture runs, two of them from a.exe.
            File.AppendAllText(feed, "C:\\a.exe|C:\\f.txt|W|2\nC:\\a.exe|C:\\g.txt|R|2\nC:\\b.exe|C:\\f.txt|R|1\n");
            collection.WaitForExecution();

            ProcessInfo a = collection._Scaninfo.ScanProcesses[@"C:\a.exe"];
            // a.exe's three requests are the line written before Start plus its two appended
            // lines: reads of f.txt and g.txt and one write of f.txt.
            Assert.Equal(new long[] { 3, 2, 1, 2 }, new long[] { a.RequestCount, a.ReadCount, a.WriteCount, a.Config });
            // g.txt is the last file a.exe asked about in the feed.
            Assert.Equal(@"C:\g.txt", a.LastScannedFile);
            Assert.Equal(new long[] { 1, 1 }, new long[] { a.ScanFiles[@"C:\f.txt"].Reads, a.ScanFiles[@"C:\f.txt"].Writes });
            Assert.Equal(1, collection._Scaninfo.ScanProcesses[@"C:\b.exe"].ScanFiles[@"C:\f.txt"].Reads);

            // The three-second duration reaches SetRange as 3000 milliseconds.
            Assert.Equal(3000, recorder.Range);
            // The three seconds bring three StepIt calls between SetRange and Completed.
            Assert.Equal(new[] { "SetTitle", "Init", "SetRange", "StepIt", "StepIt", "StepIt", "Completed" }, recorder.Calls);
            double seconds = (collection._Scaninfo.EndTime - collection._Scaninfo.StartTime).TotalSeconds;
            // The stored start and end times span the run, with half a second of slack.
            Assert.InRange(seconds, 2.9, 3.5);
        }

        [Fact]
        public void StopEndsTheCollectionEarly()
        {
            StandIn.Install();
            Recorder recorder = new Recorder();
            DataCollection collection = new DataCollection();

            collection.Start(60, recorder);
            Thread.Sleep(1500);
            DateTime stopped = DateTime.Now;
            collection.Stop();
            collection.WaitForExecution();
            // Stop brings WaitForExecution back within two seconds rather than after the 60 set.
            Assert.InRange((DateTime.Now - stopped).TotalSeconds, 0, 2);
            // A stopped run still ends with Completed, not Failed.
            Assert.Equal("Completed", recorder.Calls[recorder.Calls.Count - 1]);
        }

        [Fact]
        public void MissingFeedIsReportedAndFails()
        {
            string feed = StandIn.Install();
            File.Delete(feed);
            Recorder recorder = new Recorder();
            DataCollection collection = new DataCollection();

            collection.Start(1, recorder);
            collection.WaitForExecution();

            // The open failure's message goes to DisplayMessage, then progress is hidden and
            // Failed is called; SetRange and StepIt never come.
            Assert.Equal(new[] { "SetTitle", "Init", "DisplayMessage The on-access scanner's feed " + feed + " was not found.", "HideProgress", "Failed" }, recorder.Calls);
            // Saving into a folder that does not exist returns false.
            Assert.False(collection.Save(Path.Combine(StandIn.NewFolder(), "no", "such.xml")));
        }
    }
}
