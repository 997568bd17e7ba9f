/*
 * Drives Form1's setup methods against a SweptAcpMeas backed by FakeInstrument, then checks either
 * the lines written by the next Apply or the measurement's centre frequency. The form only changes
 * settings on the measurement, and nothing reaches the recorder until Apply runs, so Apply can run
 * after the form is disposed.
 */
using Xunit;

namespace Keysight.SA.FastPower
{
    public class Form1Tests
    {
        private readonly FakeInstrument m_instrument = new FakeInstrument();

        [Fact]
        public void ModulationPresetFeedsApplyWithTheCarrierAndDeduplicatedOffsets()
        {
            var meas = m_instrument.CreateMeasurement();
            using (var form = new Form1())
            {
                form.UseMeasurement(meas);
                ModulationSetups.GetSetupParameters(ModulationSetups.ModulationFormat.WCDMA, out double[] bandwidth_Hz,
                    out double[] offsetFreq_Hz, out bool[] useRrcFilter, out double resolutionBandwidth_Hz);
                form.LoadChannelSetup(bandwidth_Hz, offsetFreq_Hz, useRrcFilter, resolutionBandwidth_Hz);
            }
            meas.Apply();

            // The WCDMA carrier is 3.84 MHz wide with the RRC filter on; two distinct offsets are
            // listed, and only the first two of the six offset states are on.
            Assert.Contains("ACP:CARR:LIST:BAND 3840000", m_instrument.Written);
            Assert.Contains("ACP:CARR:LIST:FILT 1", m_instrument.Written);
            Assert.Contains("ACP:OFFS:LIST 10000000,5000000", m_instrument.Written);
            Assert.Contains("ACP:OFFS:LIST:STAT 1,1,0,0,0,0", m_instrument.Written);
            Assert.Contains("ACP:OFFS:LIST:FILT 1,1", m_instrument.Written);
            Assert.Contains("ACP:FREQ:SPAN 24684800", m_instrument.Written);
        }

        [Fact]
        public void TimeslotPutsItsTriggerDelayOnTheWireAtTheNextApply()
        {
            var meas = m_instrument.CreateMeasurement();
            // The first Apply writes every setting, so clearing the recorder afterwards leaves
            // only the lines that the timeslot changes.
            meas.Apply();
            m_instrument.Written.Clear();
            using (var form = new Form1())
            {
                form.UseMeasurement(meas);
                TdLteModulationSetups.GetTimeslotParameters(TdLteModulationSetups.Timeslot.TS1, out double triggerDelay, out double acquisitionTime);
                form.SetGating(triggerDelay, acquisitionTime);
            }
            meas.Apply();

            // TS1 gives 0.5 ms for both the trigger delay and the acquisition, so the sweep time
            // drops from its 1 ms default and the delay moves off 0.
            Assert.Equal(new[] { "ACP:SWE:TIME 0.0005", "TRIG:EXT1:DEL 0.0005;DEL:STAT ON" }, m_instrument.Written);
        }

        [Fact]
        public void TdLtePresetChosenTwiceMovesTheCentreOnce()
        {
            var meas = m_instrument.CreateMeasurement();
            using (var form = new Form1())
            {
                form.UseMeasurement(meas);
                for (int i = 0; i < 2; ++i)
                {
                    TdLteModulationSetups.GetRadioStandardParameters(TdLteModulationSetups.RadioStandard.LTE10M50RB_Upper,
                        TdLteModulationSetups.Direction.Downlink, out double[] bandwidth, out double[] offsetFreq,
                        out bool[] useRrcFilter, out double resolutionBandwidth, out double centerFreqOffset);
                    form.LoadChannelSetup(bandwidth, offsetFreq, useRrcFilter, resolutionBandwidth, centerFreqOffset);
                }
                // After two loads the centre is 1 GHz plus 15 MHz, not plus 30 MHz. A later setup
                // with no centre offset restores 1 GHz, so the shift is taken from the unshifted
                // centre.
                Assert.Equal(1.015e9, meas.CenterFrequency);

                form.LoadChannelSetup(new[] { 1e6 }, new[] { 0.0 }, new bool[1], 100e3);
                Assert.Equal(1e9, meas.CenterFrequency);
            }
        }
    }
}
