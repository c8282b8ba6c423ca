/*
 * Runs the Profiler window as the program does and drives it from the test thread. It checks a
 * live capture's progress and chart, an early stop, the top-files report's chart and table, and
 * saving and reopening profiles with the recent-files list. Each test opens a Window, which starts
 * the launcher on a thread of its own and polls conditions on the form's thread for up to fifteen
 * seconds. The feed is set up through StandIn.Install before the window opens, so a capture reads
 * it from the start.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace PelroDor.Tests
{
    /// <summary>
    /// Drives the window as the program joins it: UILauncher.Launch runs the Profiler form on its
    /// own thread, and each step is invoked on that thread.
    /// </summary>
    public class ProfilerWindowTests
    {
        /// <summary>
        /// Logs errors only, under a tests folder, and deletes mru.xml from the log's folder before
        /// any test runs.
        /// </summary>
        static ProfilerWindowTests()
        {
            Logger.LoggerProperty = new Logger.LogProperty(0, LoggingFlag.ErrorLog, "Profiler", "ZenleRen.Tests", "Tests");
            File.Delete(Path.Combine(Path.GetDirectoryName(Logger.LogFilePath), "mru.xml"));
        }

        /// <summary>
        /// Owns one launcher and the thread it runs on; construct it with a profile path or null,
        /// and dispose it to close the form and join the thread.
        /// </summary>
        class Window : IDisposable
        {
            private UILauncher _launcher = new UILauncher();
            private Thread _thread;

            public Window(string path)
            {
                // Launch blocks until the form closes, so it runs on a thread of its own, in the
                // STA apartment that Windows Forms needs.
                _thread = new Thread(delegate() { _launcher.Launch(path); });
                _thread.SetApartmentState(ApartmentState.STA);
                _thread.Start();
                // Returns only once the form has a handle and is shown, so later Invoke calls have
                // a target.
                Until(() => Form != null && Form.IsHandleCreated && Form.Visible);
            }

            public Profiler Form
            {
                get { return _launcher._Profiler; }
            }

            public T Do<T>(Func<T> step)
            {
                // Control.Invoke runs the step on the form's thread, waits for it, and returns
                // object, hence the cast.
                return (T)Form.Invoke(step);
            }

            /// <summary>
            /// Polls every 100 ms for up to 15 seconds, checking the handle first because Invoke
            /// needs one, then asserts the condition once more so that a timeout fails the test.
            /// </summary>
            public void Until(Func<bool> condition)
            {
                DateTime end = DateTime.Now.AddSeconds(15);
                while (!(Form != null && Form.IsHandleCreated && Do(condition)) && DateTime.Now < end)
                    Thread.Sleep(100);
                Assert.True(Form != null && Do(condition));
            }

            public Control Report
            {
                // The one control in the report panel, or null; SingleOrDefault throws if there
                // are several.
                get { return Do(() => Form.panelReport.Controls.Cast<Control>().SingleOrDefault()); }
            }

            public void Dispose()
            {
                // Close must run on the form's thread; the join then waits for Launch to return.
                Form.Invoke(new MethodInvoker(Form.Close));
                _thread.Join();
            }
        }

        /// <summary>
        /// Writes a profile of a.exe and b.exe, each with risk 2 and one file of 3 reads, and
        /// returns its path.
        /// </summary>
        private static string SavedProfile()
        {
            ScanInfo info = new ScanInfo();
            info.StartTime = DateTime.Now;
            info.EndTime = info.StartTime.AddSeconds(5);
            foreach (string name in new[] { "a", "b" })
            {
                ProcessInfo pi = new ProcessInfo();
                pi.ProcessName = @"C:\apps\" + name + ".exe";
                pi.Config = 2;
                FileInfo fi = new FileInfo();
                fi.FileName = @"C:\data\" + name + ".txt";
                fi.Reads = 3;
                pi.ScanFiles.Add(fi.FileName, fi);
                info.ScanProcesses.Add(pi.ProcessName, pi);
            }
            string path = Path.Combine(StandIn.NewFolder(), "saved.xml");
            new DataParser().Save(path, info);
            return path;
        }

        [Fact]
        public void CaptureShowsProgressThenTheReport()
        {
            string feed = StandIn.Install(@"C:\apps\a.exe|C:\data\f.txt|R|2");
            using (Window window = new Window(null))
            {
                DateTime before = DateTime.Now.AddSeconds(-1);
                // The duration and the Start click are set in one step on the form's thread.
                window.Do(() => { window.Form.nudDuration.Value = 3; window.Form.btnStart.PerformClick(); return 0; });
                window.Until(() => window.Form.btnStop.Enabled);
                // Appended only after capture is under way, so g.txt shows in the chart only if
                // the running capture picked it up.
                File.AppendAllText(feed, "C:\\apps\\b.exe|C:\\data\\g.txt|W|0\n");
                window.Until(() => window.Form.tsProgressBar.Value > 0 && window.Form.tsStatusLabel.Text.StartsWith(Resource.IDS_CAPTURINGSTATUS));
                // The start picker shows the time the capture began.
                Assert.InRange(window.Do(() => window.Form.dtpStart.Value), before, DateTime.Now);
                Assert.False(window.Do(() => window.Form.btnStart.Enabled));

                // When capture ends, Start is enabled again and the panel holds the report.
                window.Until(() => window.Form.btnStart.Enabled && window.Form.panelReport.Controls.Count == 1);
                ZedGraphControl chart = Assert.IsType<ZedGraphControl>(window.Report);
                string[] labels = window.Do(() => chart.GraphPane.GraphObjList.OfType<TextObj>().Select(t => t.Text).ToArray());
                // The default chart draws file names as text objects, both the file present before
                // Start and the appended one.
                Assert.Contains("f.txt", labels);
                Assert.Contains("g.txt", labels);
            }
        }

        [Fact]
        public void StopEndsALongCaptureEarly()
        {
            StandIn.Install(@"C:\apps\a.exe|C:\data\f.txt|R|2");
            using (Window window = new Window(null))
            {
                window.Do(() => { window.Form.nudDuration.Value = 60; window.Form.btnStart.PerformClick(); return 0; });
                window.Until(() => window.Form.btnStop.Enabled);
                // Stop is clicked well before the 60 seconds run out.
                window.Do(() => { window.Form.btnStop.PerformClick(); return 0; });
                window.Until(() => window.Form.btnStart.Enabled && window.Form.panelReport.Controls.Count == 1);
                Assert.IsType<ZedGraphControl>(window.Report);
            }
        }

        [Fact]
        public void TopFilesReportMergesCasesAndPutsTheBusiestFirst()
        {
            string path = SavedProfile();
            DataParser parser = new DataParser();
            parser.Load(path);
            ProcessInfo b = parser.GetScanInfo().ScanProcesses[@"C:\apps\b.exe"];
            // Adds to b.exe one write of a.exe's file, written in capitals, so merging gives a.txt
            // 3 reads plus 1 write, that is 4.
            FileInfo same = new FileInfo();
            same.FileName = @"C:\DATA\A.TXT";
            same.Writes = 1;
            b.ScanFiles.Add(same.FileName, same);
            new DataParser().Save(path, parser.GetScanInfo());

            using (Window window = new Window(path))
            {
                window.Until(() => window.Form.panelReport.Controls.Count == 1);
                // The second entry in the report list is the top-files report here.
                window.Do(() => { window.Form.cmbReport.SelectedIndex = 1; return 0; });
                ZedGraphControl chart = Assert.IsType<ZedGraphControl>(window.Report);
                // Bars are labelled by the file name alone, busiest first.
                Assert.Equal(new[] { "a.txt", "b.txt" }, window.Do(() => chart.GraphPane.XAxis.Scale.TextLabels));
                Assert.Equal(new[] { 4.0, 3.0 }, window.Do(() => Enumerable.Range(0, 2).Select(i => chart.GraphPane.CurveList[0].Points[i].Y).ToArray()));

                window.Do(() => { window.Form.rbTabular.Checked = true; return 0; });
                ListView table = Assert.IsType<ListView>(window.Report);
                // The table lists the merged full path in lower case with reads plus writes,
                // busiest first.
                Assert.Equal(new[] { @"c:\data\a.txt 4", @"c:\data\b.txt 3" },
                             window.Do(() => table.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray()));
            }
        }

        [Fact]
        public void OpenedAndSavedProfilesAreShownAndListed()
        {
            string opened = SavedProfile();
            string saved = Path.Combine(StandIn.NewFolder(), "copy.xml");
            using (Window window = new Window(opened))
            {
                window.Until(() => window.Form.panelReport.Controls.Count == 1);
                // Switches to the table and saves the shown profile to a new file in one step.
                window.Do(() => { window.Form.rbTabular.Checked = true; window.Form.SaveProfile(saved); return 0; });
                ListView table = Assert.IsType<ListView>(window.Report);
                // The first row holds the process, risk 2 shown as the low-risk text, the file and
                // its reads.
                Assert.Equal(new[] { @"C:\apps\a.exe", Resource.IDS_LOWRISK, @"C:\data\a.txt", "3" },
                             window.Do(() => table.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()));

                // The table, once drawn, rests: drawing a row does not ask for the row to be drawn again.
                int draws = 0;
                // One refresh of two rows gives a few DrawItem calls; a table that kept redrawing
                // would pass ten within the second's wait.
                window.Do(() => { table.DrawItem += delegate { draws++; }; table.Refresh(); return 0; });
                Thread.Sleep(1000);
                Assert.InRange(window.Do(() => draws), 1, 10);
            }
            using (Window window = new Window(saved))
            {
                window.Until(() => window.Form.panelReport.Controls.Count == 1);
                ToolStripItem[] recent = window.Do(() => window.Form.recentFilesToolStripMenuItem.DropDownItems.Cast<ToolStripItem>().ToArray());
                // The saved file is listed before the one opened earlier, most recent first.
                Assert.Equal(new[] { saved, opened }, recent.Take(2).Select(i => i.Text));
                // The reopened window shows the chart even though the table was chosen in the
                // previous window.
                Assert.IsType<ZedGraphControl>(window.Report);
            }
        }
    }
}
