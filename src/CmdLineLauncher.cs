/*
 * Runs the profiler from the command line. It opens a console unless silent, checks for
 * administrator rights, validates the arguments and then shows help, shows an error, or runs a
 * timed data collection and saves it. During collection this object is the progress callback. The
 * collector's Init, StepIt, Completed and Failed calls drive the console text and the InitStage
 * and InitFailed flags, which ExecuteProfiler reads after waiting. All console output goes through
 * WriteConsoleMsg, which prints nothing in silent mode.
 */
using System;
using PelroDor;

using System.Runtime.InteropServices;
using System.ServiceProcess;


namespace PelroDor
{
    class CmdLineLauncher : LaunchBase, IProgressCallback
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeConsole();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetConsoleTitle(String szTitle);


        /// <summary>
        /// Set by Init and cleared by the first StepIt or by Failed. While it is true,
        /// Console_CancelKeyPress swallows Ctrl+C.
        /// </summary>
        bool _bInitStage = false;
        /// <summary>
        /// Range given to SetRange; StepIt divides elapsed milliseconds by it.
        /// </summary>
        long _lRange = 0;
        DateTime _StartTime = DateTime.Now;
        static long _CurrentPos = 0;

        private bool _initFailed = false;

        public bool InitFailed
        {
            get { return _initFailed; }
            set { _initFailed = value; }
        }

        public CmdLineLauncher()
        {
        }

        public override void Launch(String filename)
        {
            ProcessCommandLine();
        }

        void Console_CancelKeyPress(object o, ConsoleCancelEventArgs args)
        {
            // Setting Cancel keeps the process running, so Ctrl+C is ignored only while
            // initialization is in progress. At other times it ends the program as usual.
            args.Cancel = _bInitStage;
        }

        public bool InitStage
        {
            get { return _bInitStage; }
            set { _bInitStage = value; }
        }

        private void ProcessCommandLine()
        {
            // A console is allocated only when not silent, and WriteConsoleMsg checks the same
            // flag, so silent runs never write to a console that was not created.
            if (!CommandLineParser.GetCommandLineParser().IsSilent())
            {
                AllocConsole();
                Console.CancelKeyPress += new ConsoleCancelEventHandler(Console_CancelKeyPress);
                SetConsoleTitle(Resource.IDS_TITLE);
            }

            if(!IsUserAdministrator())
            {
                WriteConsoleMsg(Resource.IDS_NEEDADMINPRIVILEGES, true);
            }
            else
            {
                CommandLineParser.GetCommandLineParser().ValidateCommandLine();

                // The overwrite notice is only printed, and execution continues either way.
                if (CommandLineParser.GetCommandLineParser().IsExistingOutputFile())
                {
                    WriteConsoleMsg(Resource.IDS_OVERWRITE, true);
                }

                switch (CommandLineParser.GetCommandLineParser().GetCommandLineAction())
                {
                    case CommandLineParser.CommandLineAction.CommandLineHelp:
                        PrintHelp();
                    break;

                    case CommandLineParser.CommandLineAction.CommandLineError:
                        DisplayError();
                        break;
                        
                    case CommandLineParser.CommandLineAction.CommandLineExecute:
                        ExecuteProfiler();
                    break;
                }
            }
 
            if (!CommandLineParser.GetCommandLineParser().IsSilent())
            {
                // Keys typed during the run are discarded, so the ReadKey below waits for a fresh
                // key press. In silent mode there is no console to read keys from.
                FlushKeys();
                Console.CancelKeyPress -= new ConsoleCancelEventHandler(Console_CancelKeyPress);
                WriteConsoleMsg(String.Empty, true);
                WriteConsoleMsg(Resource.IDS_CONSOLEEXIT, true);
                Console.ReadKey();
                FreeConsole();
            }
        }

        private static void FlushKeys()
        {
            while (Console.KeyAvailable)
            {
                Console.ReadKey(true);
            }
        }

        private void PrintHelp()
        {
            WriteConsoleMsg("",true);
            string szAllStrings = Resource.IDS_HELP;

            // Help text is a single resource string in which '$' separates lines and '#' separates
            // columns. Columns at odd positions get a tab first, so "-d#duration" prints as "-d",
            // a tab, then "duration". Each line ends with two newlines because bReturn adds a
            // second one.
            string[] aszLines = szAllStrings.Split('$');

            foreach (string szLine in aszLines)
            {
                string[] aszColumns = szLine.Split('#');
                int i = 0;

                foreach (string szColumn in aszColumns)
                {
                    if (i%2 == 0)
                        WriteConsoleMsg(szColumn,false);
                    else
                    {
                        WriteConsoleMsg("\t",false);
                        WriteConsoleMsg(szColumn, false);
                    }

                    i++;
                }

                WriteConsoleMsg("\n",true);
            }
        }

        private void DisplayError()
        {
            string szError = CommandLineParser.GetCommandLineParser().GetErrorCode();
            Logger.WriteLog(LoggingFlag.ErrorLog, szError);
            WriteConsoleMsg(szError, true);
        }

        private void ExecuteProfiler()
        {
            InitFailed = false;

            // If this check fails, no collection is attempted and nothing is saved.
            if (!isInstalled("VIRUSCAN"))
            {
                Logger.WriteLog(LoggingFlag.WarningLog, Resource.IDS_NOVSEFOUND);
                WriteConsoleMsg(Resource.IDS_NOVSEFOUND, true);
                return;
            }

            DataCollection oCollector = new DataCollection();   //Start the Data collection
            // This object is passed as the callback. InitFailed is reset above and read only after
            // WaitForExecution returns, so a Failed callback during collection stops the save.
            oCollector.Start(CommandLineParser.GetCommandLineParser().GetDurationtoRun(), this);
            oCollector.WaitForExecution();

            if (InitFailed) //Driver control fails
                return;

            String Filepath = CommandLineParser.GetCommandLineParser().GetSavePath();

            // Only a path ending in the default file name gets the start and end times inserted. A
            // user-chosen name is kept as it is.
            if (Filepath.EndsWith(Resource.IDS_FILENAME_DEFAULT))
                Filepath = AppendStartEndTime(oCollector, Filepath);

            if (oCollector.Save(Filepath))  //Save to Path specified
            {
                Logger.WriteLog(LoggingFlag.InformationLog, "File Saved at {0}", Filepath);
                WriteConsoleMsg("\n", false);
                WriteConsoleMsg(String.Format(Resource.IDS_FILESAVELOCATION, Filepath), true);
            }
            else
            {
                Logger.WriteLog(LoggingFlag.DebugLog, "Failed to Save at {0}", Filepath);
                WriteConsoleMsg("\n", false);
                WriteConsoleMsg(String.Format(Resource.IDS_FILESAVELOCATION_FAILED, Filepath), true);
            }
        }

        private string AppendStartEndTime(DataCollection oDataCollection, string Filepath)
        {
            string szStartTime, szEndTime, szTimeFileName, szCompletePath;

            // The "MMddyyHHmmss" format yields 12 digits. "HH" is the 24-hour clock, so afternoon
            // times do not read as morning times.
            szStartTime = oDataCollection._Scaninfo.StartTime.ToString("MMddyyHHmmss");
            szEndTime = oDataCollection._Scaninfo.EndTime.ToString("MMddyyHHmmss");

            // Two 12-digit stamps joined by a hyphen make a 25-character string. It is formatted
            // into the default name pattern, and the result replaces that pattern in the path.
            szTimeFileName = szStartTime + "-" + szEndTime;

            szCompletePath = String.Format(Resource.IDS_FILENAME_DEFAULT, szTimeFileName);
            szCompletePath = Filepath.Replace(Resource.IDS_FILENAME_DEFAULT, szCompletePath);

            return szCompletePath;
        }

        private void WriteConsoleMsg(String szText, bool bReturn)
        {
            if (!CommandLineParser.GetCommandLineParser().IsSilent())
            {
                Console.Write(szText);

                if (bReturn)
                    Console.Write("\n");
            }
        }

        #region Progress callback

        bool IProgressCallback.SetTitle(String szTitle)
        {
            WriteConsoleMsg("\n", false);
            WriteConsoleMsg("\n", false);
            WriteConsoleMsg(szTitle, true);
            return (true);
        }

        bool IProgressCallback.StepIt()
        {
            // The first step after Init marks the end of initialization. It clears InitStage,
            // which lets Ctrl+C work again, and prints the started messages once.
            if (InitStage)
            {
                InitStage = false;
                WriteConsoleMsg("\n", false);
                WriteConsoleMsg(Resource.IDS_INITCOMPLETED, true);
                WriteConsoleMsg("\n", false);
                WriteConsoleMsg(Resource.IDS_DATACOLLECTIONSTARTED, true);
                WriteConsoleMsg("\n", false);
            }

            TimeSpan ts = DateTime.Now - _StartTime;

            // Progress is elapsed milliseconds since the SetRange start over the range. With a
            // range of 60000 and 15000 ms elapsed, fraction is 0.25 and 25% is shown. The cast
            // truncates toward zero.
            float fraction = (float)ts.TotalMilliseconds / _lRange;
            int nPercent = (Int32)(fraction * 100);

            _CurrentPos+=1000;

            string szCompleted = Resource.IDS_DATACOLLECTIONCOMPLETED.ToLower();

            // The leading carriage return lets each step overwrite the same console line.
            string szMsg = "\r" + Resource.IDS_CAPTURINGSTATUS + nPercent.ToString() + "% " + szCompleted;

            WriteConsoleMsg(szMsg, false);

            return (true);
        }

        void IProgressCallback.Completed()
        {
            WriteConsoleMsg("\n", false);
            WriteConsoleMsg(Resource.IDS_DATACOLLECTIONFINISHED, true);
        }

        void IProgressCallback.Failed()
        {
            // Clearing InitStage lets Ctrl+C work again, and InitFailed makes ExecuteProfiler
            // return without saving.
            InitStage = false;
            InitFailed = true;
        }

        bool IProgressCallback.Init()
        {
            WriteConsoleMsg(Resource.IDS_INITWARNING, true);
            WriteConsoleMsg("\n", false);
            InitStage = true;
            return true;
        }

        bool IProgressCallback.SetRange(Int64 lRange, DateTime StartTime)
        {
            // The start time is replaced here, so StepIt percentages count from the time the
            // collector passes in, not from object creation.
            _lRange = lRange;
            _CurrentPos = 0;
            _StartTime = StartTime;
            return (true);
        }

        /// <summary>
        /// The title is not shown; only the message is written.
        /// </summary>
        void IProgressCallback.DisplayMessage(String szMessage, String szTitle)
        {
            WriteConsoleMsg("\n", false);
            WriteConsoleMsg(szMessage, true);
        }

        void IProgressCallback.HideProgress()
        {
            
        }

        #endregion
    }
}
