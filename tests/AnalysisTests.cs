/*
 * Checks the analyses behind the top-files reports on small hand-built profiles. It covers how
 * processes and their files are ordered by activity, how file names that differ only in case are
 * merged, an empty profile, and the by-process table given results that carry no process lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelroDor.Analysis;
using Xunit;

namespace PelroDor.Tests
{
    public class AnalysisTests
    {
        /// <summary>
        /// The i-th file is named name plus i, with counts[i] reads and i writes, and both are
        /// added to the process totals; Process("busy", 1, 9, 4) gives busy0 with 1 read and 0
        /// writes, busy1 with 9 and 1, busy2 with 4 and 2.
        /// </summary>
        private static ProcessInfo Process(string name, params long[] counts)
        {
            ProcessInfo pi = new ProcessInfo();
            pi.ProcessName = name;
            for (int i = 0; i < counts.Length; i++)
            {
                FileInfo fi = new FileInfo();
                fi.FileName = name + i;
                fi.Reads = counts[i];
                fi.Writes = i;
                pi.ScanFiles.Add(fi.FileName, fi);
                pi.ReadCount += fi.Reads;
                pi.WriteCount += fi.Writes;
            }
            return pi;
        }

        [Fact]
        public void TopFilesToProcessesPutsTheBusiestFirst()
        {
            ScanInfo info = new ScanInfo();
            foreach (ProcessInfo pi in new[] { Process("quiet", 1), Process("busy", 1, 9, 4) })
                info.ScanProcesses.Add(pi.ProcessName, pi);

            TopFilesToProcesses analysis = new TopFilesToProcesses();
            analysis.Evaluate(info);

            List<ProcessInfo> processes = Assert.Single(analysis.GetResults()).ProcessList;
            Assert.Equal(new[] { "busy", "quiet" }, processes.Select(p => p.ProcessName));
            // busy1 (9 reads, 1 write) comes before busy2 (4, 2) and busy0 (1, 0).
            Assert.Equal(new[] { "busy1", "busy2", "busy0" }, processes[0].ScanFilesList.Select(f => f.FileName));

            TopFilesToProcesses empty = new TopFilesToProcesses();
            empty.Evaluate(new ScanInfo());
            // A profile with no processes yields no result at all, not an empty one.
            Assert.Empty(empty.GetResults());
        }

        [Fact]
        public void TopFilesMergesNamesThatDifferInCaseAndPutsTheBusiestFirst()
        {
            ScanInfo info = new ScanInfo();
            foreach (ProcessInfo pi in new[] { Process("a", 3, 1), Process("A", 2) })
                info.ScanProcesses.Add(pi.ProcessName, pi);

            TopFiles analysis = new TopFiles();
            analysis.Evaluate(info);

            // a0 gets 3 reads from "a" and 2 from "A0", merged to 5; a1 has 1 read and 1 write,
            // giving 2, so each value is reads plus writes.
            Assert.Equal(new[] { "a0 5", "a1 2" }, analysis.GetResults().Select(r => r.Name + " " + r.Value));
        }

        [Fact]
        public void TopFilesByProcessTableShowsNothingForAResultWithoutProcesses()
        {
            ScanInfo info = new ScanInfo();
            ProcessInfo pi = Process("a", 3);
            info.ScanProcesses.Add(pi.ProcessName, pi);
            TopFiles analysis = new TopFiles();
            analysis.Evaluate(info);

            Panel panel = new Panel();
            // TopFiles results go to the by-process report; Display still returns true, but no
            // table is put in the panel.
            using (Reports.TopFilesToProcesses report = new Reports.TopFilesToProcesses())
                Assert.True(report.Display(panel, analysis, Reports.ReporterDisplayType.Tabular));
            Assert.Empty(panel.Controls);
        }
    }
}
