/*
 * Turns the program's arguments into settings and one of three actions. GetCommandLineParser
 * builds one shared parser from the process arguments, skipping the first one, and the constructor
 * reads each switch into the fields, keeping only the first error it meets. ValidateCommandLine
 * must then run before GetCommandLineAction is read, because _action starts as CommandLineError.
 */
using System;
using System.IO;

namespace PelroDor
{
    /// <summary>
    /// Reads the console run's switches: /time:seconds, /out:file, /silent and /help (or /?). A
    /// switch may also start with '-'.
    /// </summary>
    class CommandLineParser
    {
        public enum CommandLineAction
        {
            CommandLineHelp,
            CommandLineError,
            CommandLineExecute
        }

        /// <summary>
        /// Built on the first call to GetCommandLineParser and returned by every later call.
        /// </summary>
        private static CommandLineParser _parser = null;

        private bool _silent = false;
        private bool _help = false;
        private long _duration = 0;
        private string _savePath = null;
        private string _error = null;
        private CommandLineAction _action = CommandLineAction.CommandLineError;

        public static CommandLineParser GetCommandLineParser()
        {
            if (_parser == null)
            {
                // Element 0 of GetCommandLineArgs is the program itself, so parsing starts at
                // index 1.
                string[] args = Environment.GetCommandLineArgs();
                _parser = new CommandLineParser(args, 1);
            }
            return _parser;
        }

        internal CommandLineParser(string[] args, int first)
        {
            for (int i = first; i < args.Length; i++)
            {
                string arg = args[i];
                // An argument that does not start with '/' or '-', or is a single character, gets
                // a null name and falls to the unknown-switch error; "/time:30" splits into name
                // "time" and value "30", and any later colon stays part of the value.
                string name = arg.Length > 1 && (arg[0] == '/' || arg[0] == '-') ? arg.Substring(1) : null;
                string value = null;
                int colon = name == null ? -1 : name.IndexOf(':');
                if (colon >= 0)
                {
                    value = name.Substring(colon + 1);
                    name = name.Substring(0, colon);
                }

                // Names match in any case, so "/SILENT" and "-silent" both set the flag.
                switch (name == null ? null : name.ToLower())
                {
                    case "silent":
                        _silent = true;
                        break;
                    case "help":
                    case "?":
                        _help = true;
                        break;
                    case "time":
                        // A missing value, text, zero or a negative number fails here: "/time"
                        // gives a null value, TryParse fails and leaves _duration at 0, and the
                        // error is recorded.
                        if (!long.TryParse(value, out _duration) || _duration <= 0)
                            SetError(String.Format(Resource.IDS_BADDURATION, value));
                        break;
                    case "out":
                        if (String.IsNullOrEmpty(value))
                            SetError(String.Format(Resource.IDS_UNKNOWNSWITCH, arg));
                        else
                            _savePath = Path.GetFullPath(value);
                        break;
                    default:
                        SetError(String.Format(Resource.IDS_UNKNOWNSWITCH, arg));
                        break;
                }
            }
        }

        private void SetError(string error)
        {
            // Only the first error is kept, so the message names the earliest bad switch.
            if (_error == null)
                _error = error;
        }

        public bool IsSilent()
        {
            return _silent;
        }

        /// <summary>
        /// Help wins over an error, and an error over a run; a run needs the /time switch.
        /// </summary>
        public void ValidateCommandLine()
        {
            // The missing-duration error is added only when nothing else failed and help was not
            // asked, so "/help" alone gives help rather than an error.
            if (_error == null && !_help && _duration == 0)
                SetError(Resource.IDS_NODURATION);

            if (_help)
                _action = CommandLineAction.CommandLineHelp;
            else if (_error != null)
                _action = CommandLineAction.CommandLineError;
            else
                _action = CommandLineAction.CommandLineExecute;
        }

        public bool IsExistingOutputFile()
        {
            return File.Exists(GetSavePath());
        }

        public CommandLineAction GetCommandLineAction()
        {
            return _action;
        }

        public string GetErrorCode()
        {
            return _error;
        }

        public long GetDurationtoRun()
        {
            return _duration;
        }

        public string GetSavePath()
        {
            // Without /out, the default file name is placed in the current directory at the time
            // of the call.
            if (_savePath == null)
                return Path.Combine(Environment.CurrentDirectory, Resource.IDS_FILENAME_DEFAULT);
            return _savePath;
        }
    }
}
