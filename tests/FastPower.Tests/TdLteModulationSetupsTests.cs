/*
 * Checks what TdLteModulationSetups returns for one shifted LTE standard, one DwPTS timeslot and
 * one subframe.
 */
using Xunit;

namespace Keysight.SA.FastPower
{
    public class TdLteModulationSetupsTests
    {
        [Fact]
        public void ShiftedStandardMovesItsOffsetsByTheCenterOffset()
        {
            TdLteModulationSetups.GetRadioStandardParameters(TdLteModulationSetups.RadioStandard.LTE10M50RB_Lower,
                TdLteModulationSetups.Direction.Downlink, out double[] bandwidth, out double[] offsetFreq,
                out bool[] useRrcFilter, out double resolutionBandwidth, out double centerFreqOffset);

            // The lower 10 MHz downlink standard sits 10 MHz below centre; its three channels at
            // -10, 0 and +10 MHz are each 9.015 MHz wide, use no RRC filter, and are measured at
            // 100 kHz resolution.
            Assert.Equal(-10e6, centerFreqOffset);
            Assert.Equal(new[] { -10e6, 0, 10e6 }, offsetFreq);
            Assert.Equal(new[] { 9.015e6, 9.015e6, 9.015e6 }, bandwidth);
            Assert.Equal(new bool[3], useRrcFilter);
            Assert.Equal(100e3, resolutionBandwidth);
        }

        [Fact]
        public void TimeslotWithItsOwnAcquisitionTime()
        {
            TdLteModulationSetups.GetTimeslotParameters(TdLteModulationSetups.Timeslot.DwPTS1, out double triggerDelay, out double acquisitionTime);

            // DwPTS1 starts 1 ms after the trigger but is acquired for only 214.58 µs.
            Assert.Equal(0.001, triggerDelay);
            Assert.Equal(214.58e-6, acquisitionTime);
        }

        [Fact]
        public void SubframeDelaysByWholeMilliseconds()
        {
            TdLteModulationSetups.GetSubframeParameters(TdLteModulationSetups.Subframe.S3, out double triggerDelay, out double acquisitionTime);

            // S3 begins 3 ms after the trigger and lasts 1 ms.
            Assert.Equal(0.003, triggerDelay);
            Assert.Equal(0.001, acquisitionTime);
        }
    }
}
