/*
 * Collects on-access scan requests into _Scaninfo, grouped by process path and then by file path,
 * with read and write counts. Start launches Collect on a background thread and returns; Collect
 * opens the scanner monitor, reads its requests once a second until the duration runs out or Stop
 * sets _stop, then stamps the period and calls Completed. WaitForExecution joins that thread,
 * after which _Scaninfo can be read or passed to Save.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using OnAccessScanner;

namespace PelroDor
{
    /// <summary>
    /// Records, on its own thread and for a set time, which processes make the on-access scanner
    /// look at which files. Progress goes to an IProgressCallback, the console or the window.
    /// </summary>
    class DataCollection
    {
        public ScanInfo _Scaninfo = new ScanInfo();

        private Thread _thread = null;
        private ManualResetEvent _stop = new ManualResetEvent(false);
        private long _duration;
        private IProgressCallback _callback;

        /// <summary>
        /// Starts collecting for the given number of seconds and returns at once.
        /// </summary>
        public void Start(long duration, IProgressCallback callback)
        {
            _duration = duration;
            _callback = callback;
            // The event is reset so that a Stop from an earlier run does not end this one at once.
            _stop.Reset();
            _thread = new Thread(new ThreadStart(Collect));
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Ends the collection before its time is up.
        /// </summary>
        public void Stop()
        {
            _stop.Set();
        }

        public void WaitForExecution()
        {
            // Returns at once when Start was never called.
            if (_thread != null)
                _thread.Join();
        }

        public bool Save(string path)
        {
            try
            {
                return new DataParser().Save(path, _Scaninfo);
            }
            catch (Exception e)
            {
                Logger.WriteLog(LoggingFlag.ErrorLog, "Unable to save {0}: {1}", path, e.Message);
                return false;
            }
        }

        private void Collect()
        {
            _callback.SetTitle(Resource.IDS_TITLE);
            _callback.Init();

            ScanMonitor monitor;
            try
            {
                monitor = ScanMonitor.Open();
            }
            catch (Exception e)
            {
                // When the monitor cannot be opened, the callback gets the message and Failed
                // instead of Completed, and StartTime and EndTime stay unset.
                Logger.WriteLog(LoggingFlag.ErrorLog, "Unable to open the scanner's monitor: {0}", e.Message);
                _callback.DisplayMessage(e.Message, Resource.IDS_TITLE);
                _callback.HideProgress();
                _callback.Failed();
                return;
            }

            DateTime start = DateTime.Now;
            long rangeMs = _duration * 1000;
            _callback.SetRange(rangeMs, start);
            Logger.WriteLog(LoggingFlag.InformationLog, "Data collection started for {0} seconds", _duration.ToString());

            // Once a second the new requests are counted, until the time is up or Stop is called.
            bool last = false;
            while (!last)
            {
                // Each pass waits a second unless at most a second is left, and then waits just
                // the remainder; for a duration of 3 the waits are about 1000, 1000 and 1000 ms,
                // the third ending the loop. Requests are read after every wait, the last one
                // included, so those queued before the end are counted.
                long left = rangeMs - (long)(DateTime.Now - start).TotalMilliseconds;
                last = left <= 1000;
                // A set _stop ends the wait early and makes this pass the last one.
                if (_stop.WaitOne(last ? (int)Math.Max(left, 0) : 1000))
                    last = true;
                AddRequests(monitor.ReadRequests());
                _callback.StepIt();
            }

            monitor.Close();
            _Scaninfo.StartTime = start;
            _Scaninfo.EndTime = DateTime.Now;
            Logger.WriteLog(LoggingFlag.InformationLog, "Data collection ended with {0} processes", _Scaninfo.ScanProcesses.Count.ToString());
            _callback.Completed();
        }

        private void AddRequests(List<ScanRequest> requests)
        {
            foreach (ScanRequest request in requests)
            {
                ProcessInfo pi;
                // Entries are created on the first request for a process or file, so their counts
                // start at zero, and each request adds one to the process total and to either its
                // reads or its writes.
                if (!_Scaninfo.ScanProcesses.TryGetValue(request.ProcessPath, out pi))
                {
                    pi = new ProcessInfo();
                    pi.ProcessName = request.ProcessPath;
                    _Scaninfo.ScanProcesses.Add(request.ProcessPath, pi);
                }
                FileInfo fi;
                if (!pi.ScanFiles.TryGetValue(request.FilePath, out fi))
                {
                    fi = new FileInfo();
                    fi.FileName = request.FilePath;
                    pi.ScanFiles.Add(request.FilePath, fi);
                }

                pi.RequestCount++;
                // Config and LastScannedFile are overwritten by every request, so they hold the
                // values of the latest one.
                pi.Config = request.Risk;
                pi.LastScannedFile = request.FilePath;
                if (request.IsWrite)
                {
                    pi.WriteCount++;
                    fi.Writes++;
                }
                else
                {
                    pi.ReadCount++;
                    fi.Reads++;
                }
            }
        }
    }
}
