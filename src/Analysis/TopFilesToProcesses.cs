using System;
using System.Collections.Generic;

namespace PelroDor.Analysis
{
    /// <summary>
    /// One Result holding the processes, busiest (reads plus writes) first, each with its files
    /// busiest first; a profile with no processes gives no Result.
    /// </summary>
    class TopFilesToProcesses : AnalysisBase
    {
        public override void Evaluate(ScanInfo data)
        {
            Logger.WriteLog(LoggingFlag.InformationLog, "Trying to Analyze Top Files to Processes");

            StoreTime(data);
            List<ProcessInfo> processes = data.ProcessList;
            if (processes.Count == 0)
                return;

            foreach (ProcessInfo pi in processes)
            {
                List<FileInfo> files = pi.ScanFilesList;
                files.Sort(delegate(FileInfo a, FileInfo b) { return (b.Reads + b.Writes).CompareTo(a.Reads + a.Writes); });
                // The files are stored again in that order, which ScanFilesList then keeps.
                pi.SerScanFiles = files.ToArray();
            }
            processes.Sort(delegate(ProcessInfo a, ProcessInfo b) { return (b.ReadCount + b.WriteCount).CompareTo(a.ReadCount + a.WriteCount); });
            _results.Add(new Result(processes));

            Logger.WriteLog(LoggingFlag.InformationLog, "Analyzed Top Files to Processes");
        }
    }
}
