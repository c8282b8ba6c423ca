/*
 * Runs the window's capture, profile files and report display. Start hands a new DataCollection
 * the seconds from nudDuration and the launcher as its progress callback, and a waiter thread
 * brings the finished capture back to the UI thread through CaptureEnded. A captured or loaded
 * profile becomes _scanInfo, and ShowReport rebuilds the chosen analysis and report from it
 * whenever the profile, the report choice or the chart/table choice changes. Opened and saved
 * paths go into a recent-files list kept in mru.xml beside the log.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using PelroDor.Analysis;
using PelroDor.Reports;

namespace PelroDor
{
    /// <summary>
    /// The main window: captures a profile, opens and saves profiles, keeps the recent files and
    /// shows the report of the profile on show. UILauncher drives its progress controls.
    /// </summary>
    partial class Profiler : Form
    {
        private UILauncher _launcher;
        private string _filename;
        /// <summary>
        /// Collector of the latest capture; the Stop button signals it.
        /// </summary>
        private DataCollection _collector = null;
        private ScanInfo _scanInfo = null;
        private ReportBase _report = null;
        private CMRUFile _recentFiles = new CMRUFile();
        /// <summary>
        /// Stays null when the logger has no file, in which case the recent files are kept only in
        /// memory.
        /// </summary>
        private string _recentFilesPath = null;

        private bool _initStage = false;
        /// <summary>
        /// Cleared when a capture starts and checked by CaptureEnded, which shows the captured data
        /// only while it is false.
        /// </summary>
        private bool _initFailed = false;

        public Profiler(UILauncher launcher, string filename)
        {
            InitializeComponent();
            _launcher = launcher;
            _filename = filename;
            cmbReport.Items.AddRange(new object[] { Resource.IDS_TOPFILESBYPROCESS, Resource.IDS_TOPFILES });
            // The handler is already wired, so this fires report_Changed, which does nothing while
            // no profile is loaded; index 0 is the per-process report.
            cmbReport.SelectedIndex = 0;

            // The recent files are kept beside the log.
            if (Logger.LogFilePath != null)
            {
                _recentFilesPath = Path.Combine(Path.GetDirectoryName(Logger.LogFilePath), "mru.xml");
                LoadRecentFiles();
            }
        }

        public bool InitStage
        {
            get { return _initStage; }
            set { _initStage = value; }
        }

        public bool InitFailed
        {
            get { return _initFailed; }
            set { _initFailed = value; }
        }

        private void Profiler_Load(object sender, EventArgs e)
        {
            // A file name given at construction is opened once the window has loaded.
            if (_filename != null)
                OpenProfile(_filename);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            InitFailed = false;
            btnStart.Enabled = false;
            tsProgressBar.Visible = true;
            DataCollection collector = new DataCollection();
            _collector = collector;
            // The decimal value of nudDuration, limited to 1 through 86400, becomes whole seconds;
            // Start returns at once.
            collector.Start((long)nudDuration.Value, _launcher);

            // The capture reports through UILauncher on the UI thread, so its end is awaited
            // elsewhere.
            Thread waiter = new Thread(delegate()
            {
                // The local collector is captured so that this waiter finishes the capture it
                // started even if a later Start replaces _collector; BeginInvoke runs CaptureEnded
                // on the UI thread.
                collector.WaitForExecution();
                BeginInvoke(new MethodInvoker(delegate() { CaptureEnded(collector); }));
            });
            // As a background thread, the waiter does not keep the process alive if the window
            // closes during a capture.
            waiter.IsBackground = true;
            waiter.Start();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            btnStop.Enabled = false;
            if (_collector != null)
                _collector.Stop();
        }

        private void CaptureEnded(DataCollection collector)
        {
            btnStart.Enabled = true;
            btnStop.Enabled = false;
            if (!InitFailed)
                ShowProfile(collector._Scaninfo);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Profiles (*.xml)|*.xml|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenProfile(dialog.FileName);
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // There is nothing to save until a profile has been captured or opened.
            if (_scanInfo == null)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Profiles (*.xml)|*.xml|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveProfile(dialog.FileName);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        internal void OpenProfile(string path)
        {
            DataParser parser = new DataParser();
            // A failed load leaves the shown profile and the recent files untouched.
            if (!parser.Load(path))
            {
                MessageBox.Show(String.Format(Resource.IDS_OPENFAILED, path), Resource.IDS_TITLE);
                return;
            }
            AddRecentFile(path);
            ShowProfile(parser.GetScanInfo());
        }

        internal void SaveProfile(string path)
        {
            new DataParser().Save(path, _scanInfo);
            AddRecentFile(path);
        }

        private void ShowProfile(ScanInfo scanInfo)
        {
            _scanInfo = scanInfo;
            ShowReport();
        }

        private void report_Changed(object sender, EventArgs e)
        {
            ShowReport();
        }

        private void ShowReport()
        {
            if (_scanInfo == null)
                return;

            AnalysisBase analysis;
            ReportBase report;
            // Index 1 selects the file report; any other index, including none selected, selects
            // the per-process one.
            if (cmbReport.SelectedIndex == 1)
            {
                analysis = new Analysis.TopFiles();
                report = new Reports.TopFiles();
            }
            else
            {
                analysis = new Analysis.TopFilesToProcesses();
                report = new Reports.TopFilesToProcesses();
            }
            // A new analysis is built on each call, so the report reflects the current _scanInfo
            // and display choice.
            analysis.Evaluate(_scanInfo);
            report.Display(panelReport, analysis, rbTabular.Checked ? ReporterDisplayType.Tabular : ReporterDisplayType.Graphical);

            // The previous report is disposed only after the new one has been displayed in
            // panelReport.
            if (_report != null)
                _report.Dispose();
            _report = report;
        }

        private void AddRecentFile(string path)
        {
            // The full path is stored, and the whole list is written back to mru.xml on each
            // addition before the menu is rebuilt.
            _recentFiles.Add(Path.GetFullPath(path));
            if (_recentFilesPath != null)
            {
                using (StreamWriter writer = new StreamWriter(_recentFilesPath))
                {
                    new XmlSerializer(typeof(CMRUFile)).Serialize(writer, _recentFiles);
                }
            }
            ShowRecentFiles();
        }

        private void LoadRecentFiles()
        {
            try
            {
                if (File.Exists(_recentFilesPath))
                {
                    using (StreamReader reader = new StreamReader(_recentFilesPath))
                    {
                        // The deserialized list replaces the empty one the field started with;
                        // unreadable XML is logged and the empty list is kept.
                        _recentFiles = (CMRUFile)new XmlSerializer(typeof(CMRUFile)).Deserialize(reader);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.WriteLog(LoggingFlag.ErrorLog, "Unable to read the recent files {0}", ex.Message);
            }
            ShowRecentFiles();
        }

        /// <summary>
        /// Lists the recent files newest first; picking one opens it.
        /// </summary>
        private void ShowRecentFiles()
        {
            recentFilesToolStripMenuItem.DropDownItems.Clear();
            foreach (MRUConfigFile file in _recentFiles.GetFiles())
            {
                // Copied for each item so that each menu entry's handler opens its own path.
                string path = file.Path;
                recentFilesToolStripMenuItem.DropDownItems.Add(path, null, delegate(object sender, EventArgs e) { OpenProfile(path); });
            }
            // The menu is disabled while the list is empty.
            recentFilesToolStripMenuItem.Enabled = recentFilesToolStripMenuItem.DropDownItems.Count > 0;
        }
    }
}
