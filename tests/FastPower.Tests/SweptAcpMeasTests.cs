/*
 * Exercises SweptAcpMeas through FakeInstrument, which records each line written and feeds queued
 * replies to queries. The Apply test checks the full command set on the first call and, after
 * that, only the lines for changed settings. The Read tests check which reply positions become
 * channel powers and how the spectrum axis follows from the span. Answers must be queued in the
 * order the queries are written.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Keysight.SA.FastPower
{
    /// <summary>
    /// Stands for the instrument: records the lines written and answers queries from the test.
    /// </summary>
    internal class FakeInstrument
    {
        public List<string> Written { get; } = new List<string>();
        public Queue<string> Answers { get; } = new Queue<string>();

        /// <summary>
        /// Each query takes the next queued answer; if the queue is empty, Queue.Dequeue throws
        /// InvalidOperationException, which fails the test.
        /// </summary>
        public SweptAcpMeas CreateMeasurement()
        {
            return new SweptAcpMeas(line => Written.Add(line), () => Answers.Dequeue());
        }
    }

    public class SweptAcpMeasTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty recorder
        /// and an empty answer queue.
        /// </summary>
        private readonly FakeInstrument m_instrument = new FakeInstrument();

        [Fact]
        public void ApplyWritesEverySettingFirstThenOnlyWhatChanged()
        {
            var meas = m_instrument.CreateMeasurement();

            meas.Apply();
            Assert.Equal(new[]
            {
                "ACP:METH IBW", "FREQ:CENT 1000000000", "POW:EATT:STAT 0", "POW:ATT 10", "POW:GAIN OFF",
                "POW:MW:PATH MPB", "ACP:SWE:TIME 0.001", "TRIG:EXT1:LEV 1.2", "TRIG:EXT1:SLOP POS",
                "TRIG:EXT1:DEL 0;DEL:STAT ON", "ACP:TRIG:SOUR IMM", "ACP:BAND 100000", "ACP:CARR:LIST:BAND 1000000",
                "ACP:CARR:RCFR 1000000000", "ACP:CARR:LIST:FILT 0", "ACP:OFFS:LIST:STAT 0,0,0,0,0,0", "ACP:OFFS:LIST ",
                "ACP:OFFS:LIST:BAND ", "ACP:OFFS:LIST:FILT ", "ACP:FREQ:SPAN 1000000",
            }, m_instrument.Written);

            m_instrument.Written.Clear();
            meas.Apply();
            Assert.Empty(m_instrument.Written);

            meas.CenterFrequency = 2e9;
            meas.Apply();
            // Moving the centre also rewrites the carrier reference frequency, which follows it.
            Assert.Equal(new[] { "FREQ:CENT 2000000000", "ACP:CARR:RCFR 2000000000" }, m_instrument.Written);

            m_instrument.Written.Clear();
            meas.ElecAttBypass = false;
            meas.ElecAttenuation = 6;
            meas.Apply();
            // While the electronic attenuator was bypassed, its value was never written; enabling
            // it writes the state first, then the value.
            Assert.Equal(new[] { "POW:EATT:STAT 1", "POW:EATT 6" }, m_instrument.Written);

            m_instrument.Written.Clear();
            meas.Bandwidth = new[] { 1e6, 1e6 };
            meas.OffsetFrequency = new[] { 0, 5e6 };
            meas.FilterType = new FilterTypeChoices[2];
            meas.FilterAlpha = new[] { 0.22, 0.22 };
            meas.Apply();
            // The zero offset is the carrier, so it is left out of the offset list and only one of
            // the six slots is on; the 11 MHz span equals twice the 5 MHz offset plus the 1 MHz
            // channel.
            Assert.Equal(new[]
            {
                "ACP:OFFS:LIST:STAT 1,0,0,0,0,0", "ACP:OFFS:LIST 5000000", "ACP:OFFS:LIST:BAND 1000000",
                "ACP:OFFS:LIST:FILT 0", "ACP:FREQ:SPAN 11000000",
            }, m_instrument.Written);

            m_instrument.Written.Clear();
            meas.OffsetFrequency = new[] { -1e6, 5e6 };
            meas.Apply();
            // With the first offset at -1 MHz, the carrier reference lands 1 MHz below the 2 GHz
            // centre.
            Assert.Equal("ACP:CARR:RCFR 1999000000", m_instrument.Written[0]);
        }

        [Theory]
        [InlineData(SweptAcpMeas.MeasurementMethodChoices.IBW, "0,1,2,3,4,5,6,7,8,9,10,11", new double[] { 5, 9, 1, 11, 7 })]
        [InlineData(SweptAcpMeas.MeasurementMethodChoices.FAST, "0,1,2,3,4", new double[] { 1, 3, 0, 4, 2 })]
        public void ReadPicksTheChannelPowersFromTheReplyLayout(SweptAcpMeas.MeasurementMethodChoices method, string reply, double[] expected)
        {
            var meas = m_instrument.CreateMeasurement();
            meas.MeasurementMethod = method;
            meas.Bandwidth = new[] { 1e6, 1e6, 1e6, 1e6, 1e6 };
            meas.OffsetFrequency = new[] { -10e6, -5e6, 0, 5e6, 10e6 };
            meas.FilterType = new FilterTypeChoices[5];
            meas.FilterAlpha = new double[5];
            // Each reply value equals its own position, so the expected array shows where each
            // channel is read from: the carrier, which is the third channel, comes from position 1
            // under IBW and from position 0 under FAST.
            m_instrument.Answers.Enqueue(reply);

            Assert.Equal(expected, meas.Read());
            Assert.Equal("READ:ACP?", m_instrument.Written[m_instrument.Written.Count - 1]);
        }

        [Theory]
        [InlineData("16", true)]
        [InlineData("15", false)]
        public void ReadWithSpectrumGivesOverRangeAndTheSpectrumAxis(string status, bool expectedOverRange)
        {
            var meas = m_instrument.CreateMeasurement();
            m_instrument.Answers.Enqueue("-20,-10.5,0,0");
            m_instrument.Answers.Enqueue(status);
            m_instrument.Answers.Enqueue("2000000");
            m_instrument.Answers.Enqueue("-60,-50,-10,-50,-60");

            meas.Read(out double[] channelPower_dBm, out bool adcOverRange, out double spectrumStart,
                      out double spectrumStep, out double[] spectrum_dBm);

            // The one default channel reads -10.5 from the first reply. The spectrum's five points
            // over the 2 MHz span start half a span below zero, at -1 MHz, and are spaced by the
            // span divided by four gaps, 0.5 MHz.
            Assert.Equal(new[] { -10.5 }, channelPower_dBm);
            Assert.Equal(expectedOverRange, adcOverRange);
            Assert.Equal(-1e6, spectrumStart);
            Assert.Equal(5e5, spectrumStep);
            Assert.Equal(new double[] { -60, -50, -10, -50, -60 }, spectrum_dBm);
            Assert.Equal(new[] { "READ:ACP?", "STAT:QUES:INT?", "ACP:FREQ:SPAN?", "FETC:ACP4?" },
                         m_instrument.Written.GetRange(m_instrument.Written.Count - 4, 4));
        }
    }
}
