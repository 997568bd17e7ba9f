/*
 * Checks the ChartExtensions helpers on charts built in memory: axis limits and intervals snapped
 * to a 1-2-5 grid, the interval rounding itself, and marking the highest point of the first
 * series.
 */
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Keysight.SA.FastPower
{
    public class ChartExtensionsTests
    {
        /// <summary>
        /// Builds a chart with one area and one series from flattened x,y pairs, so callers pass an
        /// even number of values; passing none gives an empty series.
        /// </summary>
        private static Chart CreateChart(params double[] xy)
        {
            var chart = new Chart();
            chart.ChartAreas.Add(new ChartArea());
            chart.Series.Add(new Series());
            for (int i = 0; i < xy.Length; i += 2)
                chart.Series[0].Points.AddXY(xy[i], xy[i + 1]);
            return chart;
        }

        [Fact]
        public void AutoScaleRoundsTheLimitsOutToThe125Interval()
        {
            using (var chart = CreateChart(1.031e9, -71, 1.069e9, -12.5, 1.05e9, -30))
            {
                chart.AutoScaleX();
                chart.AutoScaleY();
                Axis axisX = chart.ChartAreas[0].AxisX;
                Axis axisY = chart.ChartAreas[0].AxisY;

                // X runs from 1.031 to 1.069 GHz, so with the 5 MHz interval the limits round out
                // to 1.03 and 1.07 GHz; Y runs from -71 to -12.5 and widens to -75 and -10.
                Assert.Equal(new[] { 1.03e9, 1.07e9, 5e6 }, new[] { axisX.Minimum, axisX.Maximum, axisX.Interval });
                Assert.Equal(new[] { -75.0, -10, 5 }, new[] { axisY.Minimum, axisY.Maximum, axisY.Interval });

                // Forcing a 25 dB interval lifts the top limit from -10 to 0, while -75 already
                // lies on that grid.
                chart.AutoScaleY(25);
                Assert.Equal(new[] { -75.0, 0, 25 }, new[] { axisY.Minimum, axisY.Maximum, axisY.Interval });
            }
        }

        [Theory]
        [InlineData(1.1, 1)]
        [InlineData(0.025, 0.02)]
        [InlineData(480, 500)]
        [InlineData(8e6, 1e7)]
        public void Get125IntervalRoundsToOneTwoFiveOrTen(double desiredInterval, double expected)
        {
            Assert.Equal(expected, ChartExtensions.Get125Interval(desiredInterval), 9);
        }

        [Fact]
        public void AddMarkerToPeakMarksAndLabelsTheHighestPoint()
        {
            using (var chart = CreateChart(1, -40, 2, -3.456, 3, -20))
            {
                chart.AddMarkerToPeak();

                DataPoint peak = chart.Series[0].Points[1];
                Assert.Equal(MarkerStyle.Diamond, peak.MarkerStyle);
                Assert.Equal("-3.46", peak.Label);
                Assert.Null(chart.Series[0].Points[0].Label);
            }

            // An empty series has no peak and must not throw.
            using (var empty = CreateChart())
                empty.AddMarkerToPeak();
        }
    }
}
