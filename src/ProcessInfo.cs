/*
 * Holds the results of a profiling scan, saves and loads them as XML, and keeps a list of recently
 * used files. ScanInfo maps process names to ProcessInfo objects, and each ProcessInfo maps file
 * names to FileInfo entries. XmlSerializer sees these dictionaries as arrays, and the array
 * setters rebuild the dictionaries on load. DataParser writes and reads a ScanInfo as UTF-16 XML,
 * and its Base64 helpers carry each process name inside a CDATA element. CMRUFile keeps up to ten
 * paths, newest first, and matches them without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace PelroDor
{    
    [XmlInclude(typeof(ProcessInfo))]
    public class ProcessInfo
    {
        /// <summary>
        /// Keyed by FileInfo.FileName. SerScanFiles and ScanFiles both read and replace this same
        /// map.
        /// </summary>
        private Dictionary<string, FileInfo> _ScanFiles = new Dictionary<string, FileInfo>();
        private string _ProcessName;
        private long _ReadCount = 0;
        private long _WriteCount = 0;
        private long _Config = 0;
        private long _RequestCount = 0;
        [XmlElement("file")]
        public FileInfo[] SerScanFiles
        {
            get
            {
                FileInfo[] files = new FileInfo[_ScanFiles.Count];
                int count = 0;
                foreach (KeyValuePair<string, FileInfo> entry in _ScanFiles)
                {
                    files[count++] = entry.Value;
                }

                return files;
            }
            set
            {
                // A null array leaves the current map as it is. Otherwise the map is rebuilt from
                // scratch, and two entries with the same FileName make Dictionary.Add throw.
                if (value != null)
                {
                    _ScanFiles = new Dictionary<string, FileInfo>();
                    foreach (FileInfo fi in value)
                    {
                        _ScanFiles.Add(fi.FileName, fi);
                    }
                }
            }
        }

        [XmlIgnore]
        public string LastScannedFile =  null;
        [XmlIgnore]
        public List<FileInfo> ScanFilesList
        {
            get
            {
                return new List<FileInfo>(this.SerScanFiles);
            }
        }

        [XmlIgnore]
        public Dictionary<string, FileInfo> ScanFiles
        {
            get
            {
                return _ScanFiles;
            }
            set
            {
                if (value != null)
                {
                    _ScanFiles = value;
                }
            }
        }

        [XmlAttribute("requestCount")]
        public long RequestCount
        {
            get
            {
                return this._RequestCount;
            }
            set
            {
                this._RequestCount = value;
            }
        }

        [XmlIgnore]
        public string ProcessName
        {
            get
            {
                return _ProcessName;
            }
            set
            {
                // Null or empty names are ignored and the old name is kept; any other name is
                // stored trimmed, so " a.exe " becomes "a.exe".
                if(!string.IsNullOrEmpty(value))
                _ProcessName = value.Trim();
            }
        }

        [XmlElement("ProcessNameCDATA")]
        public XmlCDataSection ProcessNameInner
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                return doc.CreateCDataSection(DataParser.EncodeTo64(_ProcessName));
            }
            set
            {
                // Restores the name without the trim and the empty check that the ProcessName
                // setter applies.
                _ProcessName = DataParser.DecodeFrom64(value.Value);
            }

        }

        [XmlAttribute("config")]
        public long Config
        {
            get
            {
                return this._Config;
            }
            set
            {
                this._Config = value;
            }
        }

        [XmlAttribute("readcount")]
        public long ReadCount
        {
            get
            {
                return this._ReadCount;
            }
            set
            {
                this._ReadCount = value;
            }
        }

        [XmlAttribute("writecount")]
        public long WriteCount
        {
            get
            {
                return this._WriteCount;
            }
            set
            {
                this._WriteCount = value;
            }
        }

    }

    [XmlRoot("profiler")]
    public class ScanInfo
    {

        DateTime _start;
        DateTime _end;

        Dictionary<string, ProcessInfo> _ScanProcesses = new Dictionary<string, ProcessInfo>();

        [XmlAttribute("start")]
        public DateTime StartTime
        {
            get
            {
                return _start;
            }
            set
            {
                _start = value;
            }
        }

        [XmlAttribute("end")]
        public DateTime EndTime
        {
            get
            {
                return _end;
            }
            set
            {
                _end = value;
            }

        }

        [XmlElement("process")]
        public ProcessInfo[] SerScanProcesses
        {
            get
            {
                ProcessInfo[] processes = new ProcessInfo[_ScanProcesses.Count];

                int i = 0;
                foreach (KeyValuePair<string, ProcessInfo> entry in _ScanProcesses)
                {
                    processes[i++] = entry.Value;
                }

                return processes;
            }
            set
            {
                if (value != null)
                {
                    _ScanProcesses = new Dictionary<string, ProcessInfo>();
                    foreach (ProcessInfo pi in value)
                    {
                        _ScanProcesses.Add(pi.ProcessName, pi);
                    }
                }
            }
        }

        [XmlIgnore]
        public List<ProcessInfo> ProcessList
        {
            get
            {
                return new List<ProcessInfo>(this.SerScanProcesses);
            }
        }

        [XmlIgnore]
        public Dictionary<string,ProcessInfo> ScanProcesses
        {
            get
            {
                return _ScanProcesses;
            }
            set
            {
                if (value != null)
                {
                    _ScanProcesses = value;
                }
            }
        }
    }

    public class DataParser
    {
        ScanInfo _ScanInfo = new ScanInfo();
        
        public bool Save(string szPath, object oData)
        {
            // This reports false if the file cannot be serialized, and the log shows why. IO errors
            // are not caught and go back to the caller.
            bool bRetValue = true;
            try
            {
                // Overwrites the file as UTF-16, the encoding Load reads with. The serializer is
                // built for ScanInfo, so oData must be a ScanInfo; any other type ends in the
                // caught exception and a false result.
                using (System.IO.TextWriter writer = new System.IO.StreamWriter(szPath, false, System.Text.Encoding.Unicode))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ScanInfo));
                    serializer.Serialize(writer, oData);
                }
            }
            catch (System.InvalidOperationException ex)
            {
                Logger.WriteLog(LoggingFlag.LOGGING_FLAG_CRITICAL, "Unable to Serialize {0} {1}", szPath, ex.Message);
                bRetValue = false;
            }

            return bRetValue;
        }

        public bool Load(string szPath)
        {
            bool bRetValue = true;
            try
            {
                // A missing file returns false without logging and leaves the current ScanInfo in
                // place.
                if (!System.IO.File.Exists(szPath))
                {
                    return false;
                }
                using (System.IO.TextReader reader = new System.IO.StreamReader(szPath, System.Text.Encoding.Unicode))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(ScanInfo));                    
                    // The held ScanInfo is replaced only when deserializing succeeds; if the
                    // exception is caught, the previous one stays.
                    _ScanInfo = (ScanInfo)deserializer.Deserialize(reader);
                }
            }
            catch (System.InvalidOperationException ex)
            {
                Logger.WriteLog(LoggingFlag.LOGGING_FLAG_CRITICAL, "Unable to De-Serialize {0} {1}", szPath, ex.Message);
                bRetValue = false;                
            }

            return bRetValue;
        }
        
        public ScanInfo GetScanInfo()
        {
            // Returns the held instance itself, not a copy.
            return _ScanInfo;
        }
        /// <summary>
        /// Turns the string into its UTF-16 bytes and then into Base64; DecodeFrom64 reverses both
        /// steps.
        /// </summary>
        public static string EncodeTo64(string toEncode)
        {
            byte[] toEncodeAsBytes
                  = Encoding.Unicode.GetBytes(toEncode);
            string returnValue
                  = Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException when the text is not valid Base64.
        /// </summary>
        public static string DecodeFrom64(string encodedData)
        {
            byte[] encodedDataAsBytes
                = Convert.FromBase64String(encodedData);
            string returnValue =
               Encoding.Unicode.GetString(encodedDataAsBytes);
            return returnValue;
        }
    }

    public class MRUConfigFile
    {
        private String path = null;

        [XmlAttribute("path")]
        public String Path
        {
            get { return path; }
            set
            {
                path = value;
            }
        }

    }

    [XmlRoot("mruconfig")]
    public class CMRUFile
    {
        private static int MRULimit = 10;
        /// <summary>
        /// Holds MRUConfigFile objects; GetFiles hands out this same list.
        /// </summary>
        private ArrayList files = new ArrayList();

        public ArrayList GetFiles()
        {
            return files;
        }

        [XmlArray("files")]
        [XmlArrayItem("file", typeof(MRUConfigFile))]
        public MRUConfigFile[] Files
        {
            get
            {
                MRUConfigFile[] array = new MRUConfigFile[files.Count];
                files.CopyTo(array);
                return array;
            }
            set
            {
                // A null array leaves the list alone; otherwise its entries replace the current
                // ones, in order.
                if (value == null) return;
                files.Clear();
                foreach (MRUConfigFile file in value)
                    files.Add(file);
            }
        }
        public void Add(string filename)
        {
            int filePosition = -1;
            if (Contains(filename, out filePosition) == true)
            {
                MRUConfigFile m = new MRUConfigFile();
                m.Path = filename;
                files.RemoveAt(filePosition);
                files.Insert(0, m);
                return;
            }

            MRUConfigFile firstFile;
            String filePath;
            if (files.Count > 0)
            {
                firstFile = (MRUConfigFile)files[0];
                filePath = firstFile.Path;
                if (filePath.ToLower().Equals(filename.ToLower()))
                {
                    return;
                }
            }

            // With ten entries, index 9 is removed before the insert, so the count stays at ten.
            if (files.Count >= MRULimit)
            {
                MRUConfigFile m = new MRUConfigFile();
                m.Path = filename;
                files.RemoveAt(MRULimit - 1);
                files.Insert(0, m);
                return;
            }
            MRUConfigFile m1 = new MRUConfigFile();
            m1.Path = filename;
            files.Insert(0, m1);

        }

        private bool Contains(string filename, out int index)
        {
            index = -1;
            if (files.Count > 0)
            {
                foreach (MRUConfigFile m in files)
                {
                    ++index;
                    if (m.Path.ToLower().Equals(filename.ToLower()))
                        return true;
                }
            }
            return false;
        }
    }

}
