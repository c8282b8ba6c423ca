using System;
using System.Xml.Serialization;

namespace PelroDor
{
    /// <summary>
    /// One scanned file of a process, saved as a "file" element under its process.
    /// </summary>
    public class FileInfo
    {
        private string _FileName;
        private long _Reads = 0;
        private long _Writes = 0;

        [XmlAttribute("name")]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        [XmlAttribute("reads")]
        public long Reads
        {
            get { return _Reads; }
            set { _Reads = value; }
        }

        [XmlAttribute("writes")]
        public long Writes
        {
            get { return _Writes; }
            set { _Writes = value; }
        }
    }
}
