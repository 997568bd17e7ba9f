// Stand-in for the chart control of System.Windows.Forms.DataVisualization, whose Mono copy throws
// NotImplementedException. It holds only what ChartExtensions.cs and Form1 call, and paints the
// axes, grid, series lines and point markers with System.Drawing.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum MarkerStyle
    {
        None,
        Diamond,
    }

    public enum SeriesChartType
    {
        Line,
    }

    public class Axis
    {
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        /// <summary>
        /// Interval starts as NaN and the stub draws grid lines and labels only when it is
        /// positive, unlike the library chart, which picks an interval itself.
        /// </summary>
        public double Interval { get; set; } = double.NaN;
    }

    public class ChartArea
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public Color MarkerBorderColor { get; set; }
        public Color MarkerColor { get; set; }
        public int MarkerSize { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public string Label { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public void AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
        }

        public DataPoint FindMaxByValue()
        {
            return this.Aggregate((max, point) => point.YValues[0] > max.YValues[0] ? point : max);
        }
    }

    public class Series
    {
        /// <summary>
        /// ChartType is never read here: every series with more than one point is drawn as a blue
        /// line, whereas the library chart uses the chart type and a palette colour.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class Chart : Control
    {
        private const int PlotMargin = 50;

        public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();
        public Collection<Series> Series { get; } = new Collection<Series>();

        public Chart()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var points = Series.SelectMany(series => series.Points).ToList();
            if (ChartAreas.Count == 0 || points.Count == 0)
                return;

            Axis axisX = ChartAreas[0].AxisX;
            Axis axisY = ChartAreas[0].AxisY;
            double minX = double.IsNaN(axisX.Minimum) ? points.Min(p => p.XValue) : axisX.Minimum;
            double maxX = double.IsNaN(axisX.Maximum) ? points.Max(p => p.XValue) : axisX.Maximum;
            double minY = double.IsNaN(axisY.Minimum) ? points.Min(p => p.YValues[0]) : axisY.Minimum;
            double maxY = double.IsNaN(axisY.Maximum) ? points.Max(p => p.YValues[0]) : axisY.Maximum;
            if (maxY <= minY)
            {
                // A flat trace (the automatic axis of a single value) gets a range of 1 around it.
                minY -= 0.5;
                maxY += 0.5;
            }
            var plot = new Rectangle(PlotMargin, PlotMargin / 2, ClientSize.Width - PlotMargin * 3 / 2, ClientSize.Height - PlotMargin * 3 / 2);
            if (plot.Width <= 0 || plot.Height <= 0 || maxX <= minX)
                return;

            PointF ToScreen(double x, double y) => new PointF(
                (float)(plot.Left + (x - minX) / (maxX - minX) * plot.Width),
                (float)(plot.Bottom - (y - minY) / (maxY - minY) * plot.Height));

            Graphics g = e.Graphics;
            float labelEnd = float.MinValue;
            for (double x = minX; axisX.Interval > 0 && x <= maxX + axisX.Interval / 1e6; x += axisX.Interval)
            {
                PointF p = ToScreen(x, minY);
                g.DrawLine(Pens.LightGray, p.X, plot.Top, p.X, plot.Bottom);
                string text = x.ToString("G6");
                float halfWidth = g.MeasureString(text, Font).Width / 2;
                if (p.X - halfWidth <= labelEnd)
                    continue;
                g.DrawString(text, Font, Brushes.Black, p.X - halfWidth, plot.Bottom + 4);
                labelEnd = p.X + halfWidth;
            }
            for (double y = minY; axisY.Interval > 0 && y <= maxY + axisY.Interval / 1e6; y += axisY.Interval)
            {
                PointF p = ToScreen(minX, y);
                g.DrawLine(Pens.LightGray, plot.Left, p.Y, plot.Right, p.Y);
                g.DrawString(y.ToString("G4"), Font, Brushes.Black, 2, p.Y - 6);
            }
            g.DrawRectangle(Pens.Black, plot);

            g.SetClip(plot);
            foreach (var series in Series.Where(s => s.Points.Count > 1))
                g.DrawLines(Pens.Blue, series.Points.Select(p => ToScreen(p.XValue, p.YValues[0])).ToArray());

            g.ResetClip();
            foreach (var point in points.Where(p => p.MarkerStyle == MarkerStyle.Diamond))
            {
                PointF c = ToScreen(point.XValue, point.YValues[0]);
                float r = point.MarkerSize / 2f;
                var diamond = new[] { new PointF(c.X, c.Y - r), new PointF(c.X + r, c.Y), new PointF(c.X, c.Y + r), new PointF(c.X - r, c.Y) };
                using (var fill = new SolidBrush(point.MarkerColor))
                    g.FillPolygon(fill, diamond);
                using (var border = new Pen(point.MarkerBorderColor))
                    g.DrawPolygon(border, diamond);
                g.DrawString(point.Label, Font, Brushes.Black, c.X + r, c.Y - r - Font.Height);
            }
        }
    }
}
