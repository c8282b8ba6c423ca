using System;
using System.Collections.Generic;

namespace PelroDor.Analysis
{
    /// <summary>
    /// Base of the analyses: Evaluate fills _results from a profile, and StoreTime keeps its
    /// period for the reports.
    /// </summary>
    abstract class AnalysisBase
    {
        protected List<Result> _results = new List<Result>();

        private DateTime _start;
        private DateTime _end;

        public abstract void Evaluate(ScanInfo data);

        protected void StoreTime(ScanInfo data)
        {
            _start = data.StartTime;
            _end = data.EndTime;
        }

        public List<Result> GetResults()
        {
            return _results;
        }

        public DateTime Start
        {
            get { return _start; }
        }

        public DateTime End
        {
            get { return _end; }
        }
    }
}
