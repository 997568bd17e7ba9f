using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace Keysight.SA.FastPower
{
    public static class ChartExtensions
    {
        public static void SetXAxisRange(this Chart chart, double minX, double maxX)
        {
            chart.ChartAreas[0].AxisX.Minimum = minX;
            chart.ChartAreas[0].AxisX.Maximum = maxX;
        }

        public static void SetYAxisRange(this Chart chart, double minY, double maxY)
        {
            chart.ChartAreas[0].AxisY.Minimum = minY;
            chart.ChartAreas[0].AxisY.Maximum = maxY;
        }

        public static void AutoScaleX(this Chart chart, double nearestMultipleOf = 0)
        {
            // calculate the min and max values in the chart
            var minX = double.MaxValue;
            // If no series has points, these starting values stay and the range is negative.
            var maxX = double.MinValue;

            foreach (var series in chart.Series)
            {
                if (series.Points.Count == 0)
                    continue;

                var seriesMinX = series.Points.Min(p => p.XValue);
                var seriesMaxX = series.Points.Max(p => p.XValue);

                minX = Math.Min(minX, seriesMinX);
                maxX = Math.Max(maxX, seriesMaxX);
            }

            double multipleOf;

            // Define the resolution only by the parameter given
            if (nearestMultipleOf != 0)
            {
                multipleOf = nearestMultipleOf;
            }
            else // Calculate the multipleOf as the nearest 1-2-5 interval of a tenth of the range
            {
                // E.g. X from 3.2 to 47.8: 44.6 / 10 = 4.46, which rounds to an interval of 5.
                multipleOf = Get125Interval((maxX - minX) / 10);
            }

            // Snaps outward so the data stays inside the axis: 3.2 becomes 0 and 47.8 becomes 50
            // with an interval of 5.
            minX = (Math.Floor(minX / multipleOf) * multipleOf);
            maxX = (Math.Ceiling(maxX / multipleOf) * multipleOf);

            // set the axis range based on the calculated min and max values
            chart.ChartAreas[0].AxisX.Minimum = minX;
            chart.ChartAreas[0].AxisX.Maximum = maxX;
            // Setting the interval to the same step keeps the grid lines on the snapped bounds.
            chart.ChartAreas[0].AxisX.Interval = multipleOf;
        }

        public static void AutoScaleY(this Chart chart, double nearestMultipleOf = 0)
        {
            // calculate the min and max values in the chart
            var minY = double.MaxValue;
            var maxY = double.MinValue;

            foreach (var series in chart.Series)
            {
                if (series.Points.Count == 0)
                    continue;

                // Only the first Y value of each point is considered.
                var seriesMinY = series.Points.Min(p => p.YValues[0]);
                var seriesMaxY = series.Points.Max(p => p.YValues[0]);

                minY = Math.Min(minY, seriesMinY);
                maxY = Math.Max(maxY, seriesMaxY);
            }

            double multipleOf;

            // Define the resolution only by the parameter given
            if (nearestMultipleOf != 0)
            {
                multipleOf = nearestMultipleOf;
            }
            else // Calculate the multipleOf as the nearest 1-2-5 interval of an eighth of the range
            {
                multipleOf = Get125Interval((maxY - minY) / 8);
            }

            minY = (Math.Floor(minY / multipleOf) * multipleOf);
            maxY = (Math.Ceiling(maxY / multipleOf) * multipleOf);

            // set the axis range based on the calculated min and max values
            chart.ChartAreas[0].AxisY.Minimum = minY;
            chart.ChartAreas[0].AxisY.Maximum = maxY;
            chart.ChartAreas[0].AxisY.Interval = multipleOf;
        }

        public static double Get125Interval(double desiredInterval)
        {
            // Determine the order of magnitude of the desired interval
            double orderOfMagnitude = Math.Log10(desiredInterval);

            // Calculate the nearest 1-2-5 interval
            double powerOfTen = Math.Floor(orderOfMagnitude);
            // The fractional part of log10 picks the mantissa, e.g. 37 gives 1.568, power 1,
            // fraction 0.568. A desired interval of 0 gives a fraction of NaN, no branch matches
            // and the result is 0.
            var normalizedInterval = orderOfMagnitude - powerOfTen;

            // Round the normalized interval to 1, 2, 5 or 10
            double nearestInterval;
            // The cut-offs are log10 of about 7.6, 3.5 and 1.5, so 37 (fraction 0.568) falls in
            // the 5 band and returns 50.
            if (normalizedInterval > 0.88)
            {
                nearestInterval = 10;
            }
            else if (normalizedInterval > 0.54)
            {
                nearestInterval = 5;
            }
            else if (normalizedInterval > 0.18)
            {
                nearestInterval = 2;
            }
            else
            {
                nearestInterval = 1;
            }

            // Apply the nearest interval to the power of ten
            var nearestIntervalValue = Math.Pow(10, powerOfTen) * nearestInterval;

            return nearestIntervalValue;
        }

        public static void AddMarkerToPeak(this Chart chart) 
        {
            if (chart.Series[0].Points.Count == 0)
                return;

            // Looks only at the first series and finds its maximum first Y value.
            var peakPoint = chart.Series[0].Points.FindMaxByValue();
            peakPoint.MarkerBorderColor = System.Drawing.Color.Green;
            peakPoint.MarkerColor = System.Drawing.Color.Transparent;
            peakPoint.MarkerSize = 10;
            peakPoint.MarkerStyle = MarkerStyle.Diamond;
            peakPoint.Label = string.Format("{0:0.00}", peakPoint.YValues[0]);
        }
    }
}
