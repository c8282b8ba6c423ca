/*
 * Ranks files by total I/O across a scan. Every file entry of every process is merged into a
 * hashtable keyed by lowercased file name, summing reads plus writes into one Result per name. The
 * results are sorted ascending by Value and then reversed, so the busiest file comes first. An
 * exception is logged and ends the analysis, keeping only the results added before it.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PelroDor.Analysis
{
    class TopFiles : AnalysisBase
    {
        Hashtable hash = null;

        public override void Evaluate(ScanInfo data)
        {
            try
            {
                Logger.WriteLog(LoggingFlag.InformationLog, "Trying to Analyze Top Files");

                StoreTime(data);
                hash = new Hashtable();

                foreach (ProcessInfo pi in data.SerScanProcesses)
                {
                    foreach (FileInfo fi in pi.SerScanFiles)
                        AddFile(fi);
                }

                foreach (DictionaryEntry de in hash)
                {
                    _results.Add((Result)de.Value);
                }

                if (_results != null && _results.Count > 0)
                {
                    _results.Sort(new TopFilesComparision());
                    _results.Reverse();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(LoggingFlag.InformationLog, "Failed : Analyze  Top files. Description: {0}", e.ToString());
            }

            Logger.WriteLog(LoggingFlag.InformationLog, "Analyzed Top files");
        }

        /// <summary>
        /// Keys are lowercased so names that differ only in case merge. For example, "A.DLL" with 3
        /// reads and 2 writes plus "a.dll" with 1 read give one entry "a.dll" with Value 6.
        /// </summary>
        private void AddFile(FileInfo fileinfo)
        {
            String szFileName = fileinfo.FileName.ToLower();
			
            if (hash.ContainsKey(szFileName))
            {
                Result r = (Result)hash[szFileName];
                r.Value = r.Value + fileinfo.Reads + fileinfo.Writes;
            }
            else
            {
                Result r = new Result(szFileName, fileinfo.Reads + fileinfo.Writes);
                hash.Add(szFileName, r);
            }
        }
    }

    class TopFilesComparision : IComparer<Result>
    {
        public int Compare(Result obj1, Result obj2)
        {
            return obj1.Value.CompareTo(obj2.Value);
        }
    }
}
