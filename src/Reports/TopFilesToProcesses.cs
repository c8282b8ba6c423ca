/*
 * Shows the first three entries of each process's ScanFilesList, with reads plus writes per file,
 * both as a clustered bar chart and as a list. DisplayGraphical expects exactly one Result and
 * caps the processes at processLimit. It builds three bar series, one per file rank, plus a flat
 * label array laid out rank by rank, using GetNth to compute the slots. CreateBarLabels then draws
 * each file name by its bar and stores a Tag on each nonzero point, which chart_PointValueEvent
 * turns into hover text. DisplayTabular instead emits one row for each file rank that exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using System.Collections.Generic;

using PelroDor.Analysis;

namespace PelroDor.Reports
{
    internal class TopFilesToProcesses : ReportBase
    {
        /// <summary>
        /// Only horizontal pan and zoom are enabled, so many process clusters can be scrolled along
        /// the X axis while the value axis stays fixed. The PointValueEvent handler supplies the
        /// per-bar hover text.
        /// </summary>
        public TopFilesToProcesses()
        {
            chart.PointValueEvent += new ZedGraphControl.PointValueHandler(chart_PointValueEvent);
            chart.IsAutoScrollRange = true;
            chart.IsEnableHPan = true;
            chart.IsEnableHZoom = true;
            chart.IsEnableVPan = false;
            chart.IsEnableVZoom = false;
            chart.ScrollGrace = 0.1;
            
        }

        /// <summary>
        /// Create BarLabels. Will be based on the specified value.
        /// </summary>
        public void CreateBarLabels(GraphPane pane, bool isBarCenter, string valueFormat, String[] labels, int resultCount, String[] ProcessName)
        {
            // Uses the default TextObj font, with italics always off.
            CreateBarLabels(pane, isBarCenter, valueFormat, TextObj.Default.FontFamily, TextObj.Default.FontSize, TextObj.Default.FontColor, TextObj.Default.FontBold,
                                false, TextObj.Default.FontUnderline, labels, resultCount, ProcessName);
        }

        /// <summary>
        /// Create XY position constructed labels, using the specified gp attributes (color, angle, etc.)
        /// </summary>
        /// <param name="pane"></param>
        /// <param name="isBarCenter"></param>
        /// <param name="valueFormat"></param>
        /// <param name="fontFamily"></param>
        /// <param name="fontSize"></param>
        /// <param name="fontColor"></param>
        /// <param name="isBold"></param>
        /// <param name="isItalic"></param>
        /// <param name="isUnderline"></param>
        /// <param name="labels"></param>
        /// <param name="resultCount"></param>
        /// <param name="ProcessName"></param>
        /// 
        public void CreateBarLabels(GraphPane pane, bool isBarCenter, string valueFormat,
                                    string fontFamily, float fontSize, Color fontColor,
                                    bool isBold, bool isItalic, bool isUnderline, String[] labels, int resultCount, String[] ProcessName)
        {
            // For bars on an X base the value sits on Y and labels are rotated 90 degrees.
            // Otherwise x and y are swapped when each TextObj is built.
            bool isXBaseAxis = pane.BarSettings.Base == BarBase.X;

            int curveIdx = 0;
            ValueHandler valueHandler = new ValueHandler(pane, true);
            // Counts the BarItems seen so far and picks which rank's block of labels to use: 0, 1
            // or 2. A fourth bar series would keep its numeric text and get no Tag.
            int currentbar = 0;

            foreach (CurveItem curve in pane.CurveList)
            {
                BarItem bar = curve as BarItem;
                if (bar != null)
                {
                    IPointList points = curve.Points;
                    Scale scale = curve.ValueAxis(pane).Scale;

                    // A fixed gap, in value-axis units, between the end of the bar and its label.
                    float offset = 0.015f;
                    int labelIndex;
                    for (int i = 0; i < points.Count; i++)
                    {
                        double valueX, valueY, value;
                        valueHandler.GetValues(curve, i, out valueX, out valueY, out value);

                        // The centre of this bar within its cluster, with curveIdx giving the
                        // bar's offset among the series.
                        float x = (float)valueHandler.BarCenterValue(bar, bar.GetBarWidth(pane), i, valueX, curveIdx);

                        // With the "f0" format an empty slot reads "0"; such a bar gets no label
                        // text and no Tag. Any other bar is labelled with its file name.
                        string text = (isXBaseAxis ? points[i].Y : points[i].X).ToString(valueFormat);
                        if (!text.Equals("0"))
                        {
                            if (currentbar == 0)
                            {
                                
                                // The Tag is left open on purpose, because chart_PointValueEvent
                                // appends the value and the closing parenthesis.
                                points[i].Tag = ProcessName[i] + " (" + labels[i];
                                text = labels[i];
                            }
                            else if (currentbar == 1)
                            {
                                // labels holds resultCount entries per rank, so this curve's
                                // labels start at resultCount.
                                labelIndex = resultCount + i;
                                points[i].Tag = ProcessName[i] + " (" + labels[labelIndex];
                                text = labels[labelIndex];
                            }
                            else if (currentbar == 2)
                            {
                                // Third rank: for example, resultCount 4 and i 1 read labels[9].
                                labelIndex = resultCount * 2 + i;
                                points[i].Tag = ProcessName[i] + " (" + labels[labelIndex];
                                text = labels[labelIndex];
                            }
                        }
                        else
                        {
                            text = string.Empty;
                        }
                        float y;
                        if (isBarCenter)
                        {
                            // Midpoint between the bar's low and high values.
                            y = (float)(value + valueY) / 2f;
                        }
                        else if (value >= 0.0)
                        {
                            // Just past the end of a positive bar, or short of a negative one,
                            // with the horizontal alignment below set to match.
                            y = (float)value + offset;
                        }
                        else
                        {
                            y = (float)value - offset;
                        }
                        TextObj label;
                        if (isXBaseAxis)
                        {
                            label = new TextObj(text, x, y);
                        }
                        else
                        {
                            label = new TextObj(text, y, x);
                        }

                        label.FontSpec.Family = fontFamily;

                        // A curve on the Y2 axis needs its labels placed in Y2 scale coordinates,
                        // or they land at the height of the primary axis.
                        label.Location.CoordinateFrame = isXBaseAxis && curve.IsY2Axis
                            ? CoordType.AxisXY2Scale
                            : CoordType.AxisXYScale;
                        label.FontSpec.Size = fontSize;
                        label.FontSpec.FontColor = fontColor;
                        label.FontSpec.IsItalic = isItalic;
                        label.FontSpec.IsBold = isBold;
                        label.FontSpec.IsUnderline = isUnderline;
                        label.FontSpec.Angle = isXBaseAxis ? 90 : 0;
                        label.Location.AlignH = isBarCenter ? AlignH.Center : value >= 0.0 ? AlignH.Left : AlignH.Right;
                        label.Location.AlignV = AlignV.Center;
                        label.FontSpec.Border.IsVisible = false;
                        label.FontSpec.Fill.IsVisible = false;
                        pane.GraphObjList.Add(label);
                    }
                    curveIdx++;
                    currentbar++;
                }

            }
        }
        /// <summary>
        /// The text shown when the pointer rests on a bar: its Tag, closed with the bar's value.
        /// </summary>
        private string chart_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            PointPair point = curve[iPt];
            // Points without a Tag, which are the zero-valued bars, show no hover text.
            if (point.Tag == null)
            {
                return string.Empty;
            }
            // Y is the bar value on the X-based chart built here. For example, Tag "proc (a.txt"
            // and value 42 give "proc (a.txt: 42)".
            return point.Tag + ": " + point.Y.ToString("f0") + ")";
        }

        /// <summary>
        /// Returns index + nth - 1 by stepping up from index and counting to nth. For example,
        /// GetNth(3, 5) walks 3, 4, 5, 6, 7 and returns 7. The walk stops before 50, so if that
        /// result would be 50 or more, or nth is below 1, index comes back unchanged.
        /// </summary>
        private int GetNth(int index, int nth)
        {
            int i = 0;
            int count =1;
            for(i=index;i<50;i++)
            {
                if(count++==nth)
                {                    
                    return i;
                }
            }
            return index;
        }

        

        protected override void DisplayGraphical(Panel panel, AnalysisBase data)
        {
            // The panel is emptied first, so every early return below leaves it blank.
            panel.Controls.Clear();
            if (data == null)
            {
                return;
            }

            if (data.GetResults() == null)
            {
                return;
            }

            if (data.GetResults().Count == 0)
            {
                return;
            }

            GraphPane chartResult = chart.GraphPane;
            chartResult.BarSettings.Type = BarType.Cluster;
            chartResult.Title.Text = Resource.IDS_TOPFILESBYPROCESS;
            chartResult.XAxis.Title.Text = Resource.IDS_PROCESS;

            chartResult.YAxis.Title.Text = Resource.IDS_READWRITE;            
            
            List<Result> results = data.GetResults();
            // Only a single Result is charted. With any other count the method stops after the
            // titles are set but before the chart is added.
            if (results.Count != 1)
            {
                return;
            }
            Result result = results[0];
            if (result.ProcessList == null)
            {
                return;
            }
            if (result.ProcessList.Count < 1)
            {
                return;
            }
            // resultCount is min(processLimit, process count), and every array below is sized from
            // it.
            int resultCount = processLimit;
            if (result.ProcessList.Count < processLimit)
            {
                resultCount = result.ProcessList.Count;
            }

            string[] fileNames = new string[resultCount];
            // Holds three blocks of resultCount names: rank 1 at [i], rank 2 at [resultCount+i]
            // and rank 3 at [2*resultCount+i]. CreateBarLabels reads them back in this same
            // layout.
            string[] labels = new string[resultCount* 3];
            double[] values1 = new double[resultCount];
            double[] values2 = new double[resultCount];
            double[] values3 = new double[resultCount];
            int index = 0;

            foreach (ProcessInfo processInfo in result.ProcessList)
            {
                fileNames[index] = StripFilenameWithOutExtension(processInfo.ProcessName);
                // A process with fewer than three files gets 0 for each missing rank, and
                // CreateBarLabels later leaves those bars unlabelled.
                if (processInfo.ScanFilesList.Count >= 1)
                {
                    values1[index] = processInfo.ScanFilesList[0].Reads + processInfo.ScanFilesList[0].Writes;
                }
                else
                {
                    values1[index] = 0;
                }

                if (processInfo.ScanFilesList.Count >= 2)
                {
                    values2[index] = processInfo.ScanFilesList[1].Reads + processInfo.ScanFilesList[1].Writes;
                }
                else
                {
                    values2[index] = 0;
                }
                if (processInfo.ScanFilesList.Count >= 3)
                {
                    values3[index] = processInfo.ScanFilesList[2].Reads + processInfo.ScanFilesList[2].Writes;
                }
                else
                {
                    values3[index] = 0;
                }

                index++;
                // Stops at resultCount so the arrays sized to it are never overrun.
                if (index >= resultCount)
                {
                    break;
                }
            }
            int index1 = 0;
            {
                int i = 0;
                foreach (ProcessInfo processInfo in result.ProcessList)
                {
                    index1 = 0;
                    if (processInfo.ScanFilesList.Count >= 1)
                    {
                        labels[i] = StripFilename(processInfo.ScanFilesList[0].FileName);
                    }
                    else
                    {
                        labels[i] = string.Empty;
                    }
                    // GetNth(i+1, resultCount) yields i+resultCount. For example, resultCount 5
                    // and i 2 give 7, this process's slot in the second block. The second call
                    // below then yields i+2*resultCount.
                    index1 = GetNth(i + 1, resultCount);

                    if (processInfo.ScanFilesList.Count >= 2)
                    {
                        labels[index1] = StripFilename(processInfo.ScanFilesList[1].FileName);
                    }
                    else
                    {
                        labels[index1] = string.Empty;
                    }
                    index1 = GetNth(index1+1, resultCount);
                    if (processInfo.ScanFilesList.Count >= 3)
                    {
                        labels[index1] = StripFilename(processInfo.ScanFilesList[2].FileName);
                    }                    
                    else
                    {
                        labels[index1] = string.Empty;
                    }
                    // Breaks after filling process resultCount-1, matching the cap on the value
                    // arrays.
                    if (i >= resultCount - 1)
                    {
                        break;
                    }
                    i++;
                }
                
                Color[] color1 = { Color.Red, Color.White };
                Color[] color2 = { Color.Green, Color.White };
                Color[] color3 = { Color.Blue, Color.White };
                // Series order matters: CreateBarLabels maps the first, second and third BarItem
                // to label blocks 0, 1 and 2. Each fill is a gradient from the series colour to
                // white.
                BarItem curve = chartResult.AddBar("1st", null, values1, Color.Red);
                curve.Bar.Fill = new Fill(color1);
                curve = chartResult.AddBar("2nd", null, values2, Color.Green);
                curve.Bar.Fill = new Fill(color2);
                curve = chartResult.AddBar("3rd", null, values3, Color.Blue);
                curve.Bar.Fill = new Fill(color3);
                
                chartResult.XAxis.MajorTic.IsBetweenLabels = true;
                // Set the XAxis labels
                chartResult.XAxis.Scale.TextLabels = fileNames;
                chartResult.XAxis.Scale.FontSpec.Size = 6;
                Form form = panel.FindForm();
                // The axis font drops from 6 to 3 when the chart sits on the form with the
                // compare-window caption and more than five processes are shown.
                if (form != null && form.Text.Equals("ZenleRen Profiler-Compare") && resultCount > 5)
                {
                    chartResult.XAxis.Scale.FontSpec.Size = 3;
                }
                chartResult.XAxis.Scale.FontSpec.Family = "Microsoft Sans Serif";
                chartResult.XAxis.Scale.FontSpec.IsBold = false;
                // make it modern looking
                chartResult.XAxis.Scale.FontSpec.IsAntiAlias = true;
                // Set the XAxis to Text type
                chartResult.XAxis.Type = AxisType.Text;
                chartResult.Chart.Fill.Type = FillType.None;
                chartResult.Fill = new Fill(System.Drawing.SystemColors.Control);
                chartResult.Legend.IsVisible = false;
                DisplayTimeDetails(data, true);
                // AxisChange computes the scale first, and both the Max bump below and the label
                // positions depend on its result.
                chart.AxisChange();
                // Move the graph up a little bit to allow the labels to fit
                chartResult.YAxis.Scale.Max = chartResult.YAxis.Scale.Max + chartResult.YAxis.Scale.MajorStep;
                // With "f0" an empty slot formats as "0", which is how CreateBarLabels spots it.
                // fileNames, holding the process names, supplies the start of each Tag.
                CreateBarLabels(chartResult, false, "f0", labels,resultCount, fileNames);
                panel.Controls.Add(chart);
                setDefaultScale();
            }
        }

        /// <summary>
        /// Lists up to processLimit processes with one row per file rank that exists, so a process
        /// adds one to three rows, or none if it has no files. The view is added to the panel only
        /// at the end, so an early return leaves the panel empty.
        /// </summary>
        protected override void DisplayTabular(Panel panel, AnalysisBase data)
        {
            panel.Controls.Clear();
            if (data == null)
            {
                return;
            }

            ListView view = CreateListView();

            view.Columns.Add(Resource.IDS_PROCESS);

            view.Columns.Add(Resource.IDS_PROCESSRISK);

            view.Columns.Add(Resource.IDS_FILE);

            ColumnHeader header = view.Columns.Add(Resource.IDS_READWRITE);
            header.TextAlign = HorizontalAlignment.Right;

            List<Result> results = data.GetResults();
            if (results.Count != 1)
            {
                return;
            }
            Result result = results[0];
            if (result.ProcessList == null)
            {
                return;
            }

            int index = 0;
            foreach (ProcessInfo pi in result.ProcessList)
            {
                ListViewItem item = new ListViewItem(pi.ProcessName);
                // All rows of one process share the same 0/1 Tag, which alternates from process to
                // process.
                item.Tag = index % 2;
                                                
                if (pi.ScanFilesList.Count >= 1)
                {
                    long TotalReadsWrites = pi.ScanFilesList[0].Reads + pi.ScanFilesList[0].Writes;
                    item.SubItems.Add(GetRiskString(pi.Config));
                    item.SubItems.Add(pi.ScanFilesList[0].FileName);
                    item.SubItems.Add(TotalReadsWrites.ToString());
                    view.Items.Add(item);
                }
                // A fresh item is created for each rank, and it is added only when that rank
                // exists.
                item = new ListViewItem(pi.ProcessName);
                item.Tag = index%2;
                if (pi.ScanFilesList.Count >= 2)
                {
                    long TotalReadsWrites = pi.ScanFilesList[1].Reads + pi.ScanFilesList[1].Writes;                    
                    item.SubItems.Add(GetRiskString(pi.Config));
                    item.SubItems.Add(pi.ScanFilesList[1].FileName);                    
                    item.SubItems.Add(TotalReadsWrites.ToString());
                    view.Items.Add(item);
                }
                item = new ListViewItem(pi.ProcessName);
                item.Tag = index % 2;
                if (pi.ScanFilesList.Count >= 3)
                {
                    long TotalReadsWrites = pi.ScanFilesList[2].Reads + pi.ScanFilesList[2].Writes;
                    item.SubItems.Add(GetRiskString(pi.Config));
                    item.SubItems.Add(pi.ScanFilesList[2].FileName);
                    item.SubItems.Add(TotalReadsWrites.ToString());
                    view.Items.Add(item);
                }
                index++;
                // Counts processes, not rows, against processLimit.
                if (index >= processLimit)
                {
                    break;
                }
            }
            view.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            IncreaseColumnSpan(view, 50);
            panel.Controls.Add(view);            
        }
    }
}
