using System;

namespace PelroDor
{
    /// <summary>
    /// Progress of a data collection, reported by DataCollection to the console or the window.
    /// </summary>
    public interface IProgressCallback
    {
        bool Init();
        bool SetRange(long rangeMs, DateTime start);
        bool StepIt();
        void Completed();
        void Failed();
        void DisplayMessage(string message, string title);
        bool SetTitle(string title);
        void HideProgress();
    }
}
