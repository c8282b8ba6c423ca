/*
 * Base for report views that draw analysis results inside a panel, either as a ZedGraph chart or
 * as a list table. The constructor builds and configures the chart. Display checks the results and
 * then calls the subclass's DisplayGraphical or DisplayTabular, which can use the chart,
 * CreateListView and the owner-draw handlers here. Both kinds of control hide their compare window
 * on Escape. The remaining helpers format titles, file names and risk labels, and Dispose frees
 * the chart and the most recently created table.
 */
using System;
using ZedGraph;
using System.Windows.Forms;
using PelroDor.Analysis;
using System.Drawing;
using System.IO;

namespace PelroDor.Reports
{
     abstract class ReportBase : IDisposable
    {

        /// <summary>
        /// Built in the constructor, so it exists before any Display call; Dispose sets it to null.
        /// </summary>
        protected ZedGraphControl chart;  

        /// <summary>
        /// The table from CreateListView. Panels only remove it, so Dispose frees it with its font.
        /// </summary>
        private ListView _view;

        /// <summary>
        /// Subclasses fill the panel with their chart or table; Display calls these only for
        /// results that hold at least one entry.
        /// </summary>
        protected abstract void DisplayGraphical(Panel panel, AnalysisBase data);

        protected abstract void DisplayTabular(Panel panel, AnalysisBase data);

        internal int processLimit = 10;

        public ReportBase()
        {
            InitChart();
        }

        /// <summary>
        /// Shows a message box and returns false when results is null, GetResults returns null, or
        /// the results are empty. Otherwise it draws the chosen view and returns true; None returns
        /// true without drawing anything.
        /// </summary>
        public bool Display(Panel panel, AnalysisBase results, ReporterDisplayType displayType)
        {
            if (results == null || results.GetResults() == null || results.GetResults().Count == 0 )
            {
                MessageBox.Show(Resource.IDS_BLANK_RESULTS, Resource.IDS_TITLE);
                return false;
            }

            switch (displayType)
            {
                case ReporterDisplayType.Graphical:
                    DisplayGraphical(panel, results);                
                    break;
                case ReporterDisplayType.Tabular:
                    DisplayTabular(panel, results);                
                    break;
                case ReporterDisplayType.None:
                    break;
            }

            return true;
        }


        /// <summary>
        /// Wired to the chart and to each list view. Only a bare Escape acts, and only on a visible
        /// form with exactly that title. Hide keeps the form and its controls, so they can be shown
        /// again.
        /// </summary>
        public void Dialog_KeyDown(object o, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
            {
                // Any other kind of sender leaves the method without doing anything.
                Control control = o as ListView;                
                if(control == null)
                    control = o as ZedGraphControl;                
                if(control != null)
                {
                    Form f =  control.FindForm();
                    if(f!= null && f.Text.Equals("ZenleRen Profiler-Compare") && f.Visible == true )
                        f.Hide();
                }
            }
        }

        /// <summary>
        /// Left drag zooms; Shift with the left button, or the middle button alone, pans; Alt with
        /// the left button edits and links. Horizontal and vertical editing are off, scroll bars
        /// are hidden, and each zoom step changes the view by a tenth.
        /// </summary>
        private void InitChart()
        {
            chart = new ZedGraph.ZedGraphControl();
            this.chart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dialog_KeyDown);
            this.chart.EditButtons = MouseButtons.Left;
            this.chart.EditModifierKeys = System.Windows.Forms.Keys.Alt;
            this.chart.IsAutoScrollRange = false;
            this.chart.IsEnableHEdit = false;
            this.chart.IsEnableHPan = true;
            this.chart.IsEnableHZoom = true;
            this.chart.IsEnableVEdit = false;
            this.chart.IsEnableVPan = true;
            this.chart.IsEnableVZoom = true;
            this.chart.IsPrintFillPage = true;
            this.chart.IsPrintKeepAspectRatio = true;
            this.chart.IsScrollY2 = false;
            this.chart.IsShowContextMenu = true;
            this.chart.IsShowCopyMessage = true;
            this.chart.IsShowCursorValues = false;
            this.chart.IsShowHScrollBar = false;
            this.chart.IsShowPointValues = true;
            this.chart.IsShowVScrollBar = false;
            this.chart.IsSynchronizeXAxes = false;
            this.chart.IsSynchronizeYAxes = false;
            this.chart.IsZoomOnMouseCenter = false;
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.LinkButtons = MouseButtons.Left;
            this.chart.LinkModifierKeys = System.Windows.Forms.Keys.Alt;
            this.chart.Location = new System.Drawing.Point(12, 12);
            this.chart.Name = "zg1";
            this.chart.PanButtons = MouseButtons.Left;
            this.chart.PanButtons2 = MouseButtons.Middle;
            this.chart.PanModifierKeys = System.Windows.Forms.Keys.Shift;
            this.chart.PanModifierKeys2 = System.Windows.Forms.Keys.None;
            this.chart.PointDateFormat = "g";
            this.chart.PointValueFormat = "G";
            this.chart.ScrollMaxX = 0;
            this.chart.ScrollMaxY = 0;
            this.chart.ScrollMaxY2 = 0;
            this.chart.ScrollMinX = 0;
            this.chart.ScrollMinY = 0;
            this.chart.ScrollMinY2 = 0;
            this.chart.Size = new System.Drawing.Size(469, 327);
            this.chart.TabIndex = 0;
            this.chart.ZoomButtons = MouseButtons.Left;
            this.chart.ZoomButtons2 = MouseButtons.None;
            this.chart.ZoomModifierKeys = System.Windows.Forms.Keys.None;
            this.chart.ZoomModifierKeys2 = System.Windows.Forms.Keys.None;
            this.chart.ZoomStepFraction = 0.1;
            this.chart.ZoomEvent += new ZedGraph.ZedGraphControl.ZoomEventHandler(this.chart_ZoomEvent);
        }

        /// <summary>
        /// AxisChange recomputes the axis ranges and tick labels for the zoomed view.
        /// </summary>
        private void chart_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
            this.chart.AxisChange();
        }

        /// <summary>
        /// Rows without a Tag alternate by index: index 0 is PowderBlue and index 1 is White. A Tag
        /// must be an int, where 0 gives PowderBlue and any other value gives White. DrawDefault
        /// leaves the painting itself to the control.
        /// </summary>
        protected void view_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            Color backColor;
            if (e.Item.Tag == null)
            {
                backColor = e.ItemIndex % 2 == 1 ? Color.White : Color.PowderBlue;
            }
            else if ((int)e.Item.Tag == 0)
            {
                backColor = Color.PowderBlue;
            }
            else
            {
                backColor = Color.White;
            }
            // Mono repaints the row whenever its colour is set, so it is set only when it changes.
            if (e.Item.BackColor != backColor)
                e.Item.BackColor = backColor;

            // Sub-items take the row's colour.
            e.Item.UseItemStyleForSubItems = true;
        }

        protected void view_DrawColumnHeader(object sender,DrawListViewColumnHeaderEventArgs e)
        {
            using (StringFormat sf = new StringFormat())
            {
                // Left alignment needs no case, because a new StringFormat already aligns Near.
                switch (e.Header.TextAlign)
                {
                    // Headers take their column's alignment and are centred vertically.
                    case HorizontalAlignment.Center: sf.Alignment = StringAlignment.Center; break;
                    case HorizontalAlignment.Right: sf.Alignment = StringAlignment.Far; break;
                }
                sf.LineAlignment = StringAlignment.Center;
                e.DrawBackground();
                using (Brush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(e.Header.Text, e.Font, brush, e.Bounds, sf);
            }
        }

        /// <summary>
        /// Returns every X, X2, Y and Y2 axis to automatic scaling, so the next AxisChange fits
        /// them to the data again. The Graphics the calls need is created from the chart and freed
        /// afterwards.
        /// </summary>
        protected void setDefaultScale()
        {
            GraphPane myPane = this.chart.GraphPane;
            using (Graphics g = this.chart.CreateGraphics())
            {
                myPane.XAxis.ResetAutoScale(myPane, g);
                myPane.X2Axis.ResetAutoScale(myPane, g);
                foreach (YAxis item in myPane.YAxisList)
                {
                    item.ResetAutoScale(myPane, g);
                }
                foreach (Y2Axis item in myPane.Y2AxisList)
                {
                    item.ResetAutoScale(myPane, g);
                }
            }
        }

        /// <summary>
        /// The table of a report: details, owner-drawn with the row colours of view_DrawItem, and
        /// hidden with its compare window on Escape.
        /// </summary>
        protected ListView CreateListView()
        {
            // Each call replaces _view, so Dispose frees only the view from the latest call.
            ListView view = new ListView();
            view.KeyDown += new KeyEventHandler(Dialog_KeyDown);
            view.View = View.Details;
            view.Dock = DockStyle.Fill;
            view.GridLines = true;
            view.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
            view.OwnerDraw = true;
            view.DrawItem += new DrawListViewItemEventHandler(view_DrawItem);
            view.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(view_DrawColumnHeader);
            view.FullRowSelect = true;
            _view = view;
            return view;
        }

        /// <summary>
        /// Adds Span pixels to the width of every column; a negative Span narrows them.
        /// </summary>
        protected void IncreaseColumnSpan(ListView view, int Span)
        {
            foreach (ColumnHeader columnHeading in view.Columns)
            {
                columnHeading.Width += Span;
            }
        }

        protected void DisplayTimeDetails(AnalysisBase data, bool onPIEChart)
        {
            // The hours use a 24-hour clock, so 01:00 and 13:00 tell apart. Each call adds another
            // line to the title.
            string timeDetails = string.Format("\nFrom \"{0}\"   to   \"{1}\"", data.Start.ToString("MM/dd/yy HH:mm:ss"), data.End.ToString("MM/dd/yy HH:mm:ss"));
            GraphPane myPane = this.chart.GraphPane;
            // The title font is set to 16 on every call.
            myPane.Title.FontSpec.Size = 16;
            myPane.Title.Text += timeDetails;
        }

        /// <summary>
        /// Returns the text after the last backslash, trimmed: "logs\run.xml" gives "run.xml". With
        /// no backslash, or with one at the very end, Path.GetFileName decides. If that throws, the
        /// whole input is returned, trimmed, and null or empty input gives an empty string.
        /// </summary>
        protected string StripFilename(string filename)
        {
            string retVal = string.Empty;
            if (string.IsNullOrEmpty(filename))
            {
                return retVal;
            }

            try
            {
                int i = filename.LastIndexOf(@"\");
                if (i > -1 && i + 1 < filename.Length)
                {
                    retVal = filename.Substring(i + 1);
                }
                else
                {
                    retVal = System.IO.Path.GetFileName(filename);
                }
            }
            catch (Exception)
            {
                retVal = filename;
            }
            retVal = retVal.Trim();
            return retVal;
        }

        /// <summary>
        /// Returns the name without its folder or extension, trimmed, through
        /// Path.GetFileNameWithoutExtension; null or empty input gives an empty string.
        /// </summary>
        protected string StripFilenameWithOutExtension(string filename)
        {
            string retVal = string.Empty;

            if (string.IsNullOrEmpty(filename))
            {
                return retVal;
            }
            
            try
            {
                retVal = Path.GetFileNameWithoutExtension(filename);
            }
            catch(System.ArgumentException)
            {
                // When Path rejects the text, the name is cut by hand between the last backslash
                // and the last dot after it. In "dir\a<b.log" these sit at 3 and 7, so
                // Substring(4, 3) gives "a<b". Without a backslash, or without a dot after it, the
                // whole input is kept.
                int begIndex = filename.LastIndexOf(@"\");
                if (begIndex != -1)
                {
                    int lastIndex = filename.LastIndexOf(@".");
                    if (lastIndex != -1 && lastIndex > begIndex )
                    {
                        try
                        {
                            retVal = filename.Substring(begIndex + 1, lastIndex - begIndex - 1);
                        }
                        catch (System.ArgumentOutOfRangeException)
                        { 
                           retVal =  filename;
                        }
                    }
                    else
                        retVal = filename;//e.g. filename has no extension e.g. <C:\userdefined >
                }
                else
                {
                    retVal = filename;
                }
            }
            retVal = retVal.Trim();
            return retVal;
        }

        /// <summary>
        /// Frees the chart and the table and sets both fields to null, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (chart != null)
                {
                    chart.Dispose();
                    chart = null;
                }
                if (_view != null)
                {
                    _view.Dispose();
                    _view.Font.Dispose();
                    _view = null;
                }
            }
        }

        /// <summary>
        /// Maps a risk code to its label: 2 is low, 0 is high, and any other value, such as 1, gets
        /// the default text.
        /// </summary>
        protected string GetRiskString(long value)
        {
            switch (value)
            {
                case 2:                    
                        return Resource.IDS_LOWRISK;                    
                case 0:                    
                        return Resource.IDS_HIGHRISK;                                        
                default:
                        return Resource.IDS_DEFAULTRISK;
            }            
        }
    }
}
