/*
 * Writes timestamped, tab-separated log lines to a size-capped file under the common application
 * data folder. The LoggerProperty setter must run first: it checks the company, application and
 * log names and builds the file path, and until then WriteLog writes nothing because the path is
 * null. On every WriteLog call the registered LogPropertyDelegate gets the shared LogProperty by
 * reference and may change or replace it, so the level mask and size cap can shift between writes.
 * The path itself is rebuilt only by the setter. DeleteLog removes the file and then its
 * application folder.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Security.Permissions;

namespace PelroDor
{
    /// <summary>
    /// All members are static, and the private constructor keeps the type from being instantiated.
    /// </summary>
    public class Logger
    {
        private Logger()
        {
        }

        /// <summary>
        /// Builds CommonApplicationData\companyName\applicationName, creating that folder if it is
        /// absent, then appends logName and ".log". For example, names "A", "B" and "C" give
        /// &lt;CommonApplicationData&gt;\A\B\C.log. The file itself is not created here; WriteLog
        /// creates it on the first write.
        /// </summary>
        private static void SetLogFilePath(string companyName, string applicationName, string logName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            sb.Append(Path.DirectorySeparatorChar);
            sb.Append(companyName);
            sb.Append(Path.DirectorySeparatorChar);
            sb.Append(applicationName);
            if (!Directory.Exists(sb.ToString()))
            {
                Directory.CreateDirectory(sb.ToString());
            }
            sb.Append(Path.DirectorySeparatorChar);
            sb.Append(logName);
            sb.Append(".log");
            _logFilePath = sb.ToString();
        }

        /// <summary>
        /// The handler receives the shared LogProperty by reference, so it can edit its fields or
        /// assign a new instance, and WriteLog then uses whatever it leaves behind.
        /// </summary>
        public delegate void LogPropertyCallback(ref LogProperty logProperty);

        /// <summary>
        /// Starts as a no-op so WriteLog can call it without a null check.
        /// </summary>
        private static LogPropertyCallback _logPropertyDelegate = LogPropertyDefault;
        private static void LogPropertyDefault(ref LogProperty logProperty)
        {}

        public static LogPropertyCallback LogPropertyDelegate
        {
            set
            {
                // A null value is ignored, so the callback can be replaced but not cleared.
                if (value != null)
                {
                    _logPropertyDelegate = value;
                }
            }
        }

        public class LogProperty
        {
            private long _maxLogSize;
            private LoggingFlag _loggingFlag;
            private string _applicationName;
            private string _companyName;
            private string _logName;

            /// <summary>
            /// Defaults are a 1 MB cap and error entries only. The three names stay null, and the
            /// LoggerProperty setter rejects a property with null names.
            /// </summary>
            public LogProperty()
            {
                _maxLogSize = 1 * 1024 * 1024; // 1 MBs
                _loggingFlag = LoggingFlag.ErrorLog;
            }
            
            public LogProperty(long maxLogSize, LoggingFlag logFlag, string appName, string companyName, string logName)
            {
                _maxLogSize = maxLogSize;
                _loggingFlag = logFlag;
                _applicationName = appName;
                _companyName = companyName;
                _logName = logName;
            }

            /// <summary>
            /// Zero turns the size check in WriteLog off. Otherwise a file at or above this many
            /// bytes is emptied before the next entry is written.
            /// </summary>
            public long MaxLogSize
            {
                get
                {
                    return _maxLogSize;
                }
                set
                {
                    _maxLogSize = value;
                }
            }

            /// <summary>
            /// A bit mask tested against each entry's flag. Zero turns logging off entirely.
            /// </summary>
            public LoggingFlag LogFlag
            {
                get
                {
                    return _loggingFlag;
                }
                set
                {
                    _loggingFlag = value;
                }
            }

            public string ApplicationName
            {
                get
                {
                    return _applicationName;
                }
                set
                {
                    _applicationName = value;
                }
            }

            public string CompanyName
            {
                get
                {
                    return _companyName;
                }
                set
                {
                    _companyName = value;
                }
            }

            public string LogName
            {
                get
                {
                    return _logName;
                }
                set
                {
                    _logName = value;
                }
            }
        }

        private static string _logFilePath = null;

        public static string LogFilePath
        {
            get { return _logFilePath; }
        }

        private static LogProperty _logProperty = new LogProperty();

        public static LogProperty LoggerProperty
        {
            set
            {
                // Every name is checked before anything is stored, so a rejected value leaves the
                // previous property and path in place.
                if (value.LogName == null || value.LogName.Length == 0)
                {
                    throw new ArgumentException("Log name cannot be empty");
                }
                if (value.ApplicationName == null || value.ApplicationName.Length == 0)
                {
                    throw new ArgumentException("Application name cannot be empty");
                }
                if (value.CompanyName == null || value.CompanyName.Length == 0)
                {
                    throw new ArgumentException("Company name cannot be empty");
                }
                _logProperty = value;
                // The path is derived only here. Later edits to the names through the callback do
                // not move the file.
                SetLogFilePath(_logProperty.CompanyName, _logProperty.ApplicationName, _logProperty.LogName);
            }
        }
        public static void WriteLog(LoggingFlag loggingFlag, string formatSpecifier, params string[] args)
        {
            // Runs before the checks, so the callback can change the mask or cap that this same
            // call uses.
            _logPropertyDelegate(ref _logProperty);
            if (_logProperty.LogFlag == 0)
                return;           
            // An entry is written when any of its flag bits is also set in the mask.
            if ((_logProperty.LogFlag & loggingFlag) != 0)
            {
                // This is null until the LoggerProperty setter has run, so entries made before
                // that are dropped.
                if (_logFilePath != null)
                {
                    try
                    {
                        using (FileStream fs = new FileStream(_logFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                        {
                            // Rollover is a plain truncation: the whole file is cleared and
                            // writing starts again, with no copy kept.
                            if (_logProperty.MaxLogSize != 0 && (fs.Length >= _logProperty.MaxLogSize))
                            {
                                fs.SetLength(0);
                            }
                            // OpenOrCreate positions the stream at the start, so without this seek
                            // the new entry would overwrite the oldest text.
                            fs.Seek(0, SeekOrigin.End);
                            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, Encoding.Unicode))
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append(DateTime.Now.ToString());
                                sb.Append("\t");
                                // Enum.GetName returns null for a value that is not a single named
                                // member, such as combined flags, and this column is then left
                                // empty.
                                sb.Append(Enum.GetName(typeof(LoggingFlag), loggingFlag));
                                sb.Append("\t");
                                sb.Append(Thread.CurrentThread.ManagedThreadId);
                                sb.Append("\t");
                                // Only IOException is caught below, so a FormatException from the
                                // format string or its arguments reaches the caller.
                                sb.Append(string.Format(formatSpecifier, args));
                                sw.WriteLine(sb.ToString());
                            }
                        }
                    }
                    catch (IOException)
                    {
                        
                       
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the log file and then its application folder. Directory.Delete is not recursive,
        /// so the folder stays if anything else is in it, and every exception is swallowed, that
        /// one included. The company folder above it is never touched. With a null path neither
        /// exists check passes, so nothing happens.
        /// </summary>
        public static void DeleteLog()
        {
            try
            {
                string dirPath = Path.GetDirectoryName(_logFilePath);
                if (File.Exists(_logFilePath))
                {
                    File.Delete(_logFilePath);
                }
                if (Directory.Exists(dirPath))
                {
                    Directory.Delete(dirPath);
                }
            }
            catch (Exception )
            {
            }
        }

    }
}
