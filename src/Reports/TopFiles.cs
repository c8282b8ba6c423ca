using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using System.Collections.Generic;

using PelroDor.Analysis;

namespace PelroDor.Reports
{
    /// <summary>
    /// Report of the files read or written most over all processes, drawn as a bar chart of the
    /// busiest files and as a table of every file, busiest first.
    /// </summary>
    internal class TopFiles : ReportBase
    {
        /// <summary>
        /// One bar per file, for at most processLimit files, named by the file name alone.
        /// </summary>
        protected override void DisplayGraphical(Panel panel, AnalysisBase data)
        {
            panel.Controls.Clear();
            if (data == null)
            {
                return;
            }

            List<Result> results = data.GetResults();
            int resultCount = Math.Min(results.Count, processLimit);
            string[] fileNames = new string[resultCount];
            double[] values = new double[resultCount];
            for (int i = 0; i < resultCount; i++)
            {
                fileNames[i] = StripFilename(results[i].Name);
                values[i] = results[i].Value;
            }

            GraphPane chartResult = chart.GraphPane;
            chartResult.Title.Text = Resource.IDS_TOPFILES;
            chartResult.XAxis.Title.Text = Resource.IDS_FILE;
            chartResult.YAxis.Title.Text = Resource.IDS_READWRITE;

            BarItem curve = chartResult.AddBar(Resource.IDS_READWRITE, null, values, Color.Red);
            curve.Bar.Fill = new Fill(Color.Red, Color.White);

            chartResult.XAxis.MajorTic.IsBetweenLabels = true;
            chartResult.XAxis.Scale.TextLabels = fileNames;
            chartResult.XAxis.Scale.FontSpec.Size = 8;
            chartResult.XAxis.Type = AxisType.Text;
            chartResult.Chart.Fill.Type = FillType.None;
            chartResult.Fill = new Fill(System.Drawing.SystemColors.Control);
            chartResult.Legend.IsVisible = false;
            DisplayTimeDetails(data, false);
            chart.AxisChange();
            panel.Controls.Add(chart);
            setDefaultScale();
        }

        /// <summary>
        /// Table of every file with its reads plus writes, busiest first.
        /// </summary>
        protected override void DisplayTabular(Panel panel, AnalysisBase data)
        {
            panel.Controls.Clear();
            if (data == null)
            {
                return;
            }

            ListView view = CreateListView();

            view.Columns.Add(Resource.IDS_FILE);

            ColumnHeader header = view.Columns.Add(Resource.IDS_READWRITE);
            header.TextAlign = HorizontalAlignment.Right;

            foreach (Result result in data.GetResults())
            {
                ListViewItem item = new ListViewItem(result.Name);
                item.SubItems.Add(result.Value.ToString());
                view.Items.Add(item);
            }
            view.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            view.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);
            IncreaseColumnSpan(view, 50);
            panel.Controls.Add(view);
        }
    }
}
