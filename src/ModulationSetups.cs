/*
 * Maps each modulation format to a channel layout made of parallel arrays: channel bandwidth,
 * offset from the tuned frequency and an RRC-filter flag, plus one resolution bandwidth. Entry k
 * of every array describes the same channel. The 0.0 offset marks the main carrier, which matches
 * how SweptAcpMeas.Apply treats the entry with the smallest absolute offset as the carrier.
 */
namespace Keysight.SA.FastPower
{
    public class ModulationSetups
    {
        public enum ModulationFormat
        {
            WCDMA,
            EVDO,
            LTE10M50RB,
            LTE5M25RB,
            LTE10M1RB,
            EVDO_B,
            LTE5M8RB17S,
            NR_5G_FR1
        }
        /// <summary>
        /// Every branch assigns all four outputs, and each array is newly allocated, so a caller
        /// can change what it receives without affecting later calls. For each named format the
        /// three arrays have equal length (5 or 7). SweptAcpMeas relies on this when it indexes
        /// Bandwidth, OffsetFrequency and FilterType together.
        /// </summary>
        public static void GetSetupParameters(ModulationFormat setup,
                                              out double[] bandwidth_Hz,
                                              out double[] offsetFreq_Hz,
                                              out bool[] useRrcFilter,
                                              out double resolutionBandwidth_Hz)
        {
            switch (setup)
            {
                case ModulationFormat.WCDMA:
                    bandwidth_Hz = new double[] { 3.84e6, 3.84e6, 3.84e6, 3.84e6, 3.84e6 };
                    offsetFreq_Hz = new double[] { -10e6, -5e6, 0.0, 5e6, 10e6 };
                    useRrcFilter = new bool[] { true, true, true, true, true };
                    resolutionBandwidth_Hz = 100e3;
                    break;
                case ModulationFormat.EVDO:
                    bandwidth_Hz = new double[] { 30e3, 30e3, 1.23e6, 30e3, 30e3 };
                    offsetFreq_Hz = new double[] { -1.98e6, -1.25e6, 0.0, 1.25e6, 1.98e6 };
                    useRrcFilter = new bool[] { false, false, false, false, false };
                    resolutionBandwidth_Hz = 100e3;
                    break;
                // The ±7.5 MHz and ±12.5 MHz channels are 3.84 MHz wide with RRC, and the ±10 MHz
                // channels are 9 MHz wide without it. Apply therefore turns these seven entries
                // into a 9 MHz carrier plus three offsets.
                case ModulationFormat.LTE10M50RB:
                    bandwidth_Hz = new double[] { 3.84e6, 9.0e6, 3.84e6, 9.0e6, 3.84e6, 9.0e6, 3.84e6 };
                    offsetFreq_Hz = new double[] { -12.5e6, -10e6, -7.5e6, 0.0, 7.5e6, 10e6, 12.5e6 };
                    useRrcFilter = new bool[] { true, false, true, false, true, false, true };
                    resolutionBandwidth_Hz = 240e3;
                    break;
                // The −5 MHz and +5 MHz offsets each appear twice, once as 3.84 MHz RRC and once
                // as 4.5 MHz unfiltered. Apply's duplicate check compares bandwidth and filter as
                // well as the absolute offset, so it reduces the seven entries to a carrier plus
                // three offsets: 10 MHz/3.84 MHz, 5 MHz/3.84 MHz and 5 MHz/4.5 MHz.
                case ModulationFormat.LTE5M25RB:
                    bandwidth_Hz = new double[] { 3.84e6, 3.84e6, 4.5e6, 4.5e6, 4.5e6, 3.84e6, 3.84e6 };
                    offsetFreq_Hz = new double[] { -10e6, -5e6, -5e6, 0.0, 5e6, 5e6, 10e6 };
                    useRrcFilter = new bool[] { true, true, false, true, false, true, true };
                    resolutionBandwidth_Hz = 240e3;
                    break;
                case ModulationFormat.LTE10M1RB:
                    bandwidth_Hz = new double[] { 300e3, 300e3, 300e3, 10e6, 300e3, 300e3, 300e3 };
                    offsetFreq_Hz = new double[] { -17.5e6, -12.5e6, -7.5e6, 0.0, 7.5e6, 12.5e6, 17.5e6 };
                    useRrcFilter = new bool[] { false, false, false, false, false, false, false };
                    resolutionBandwidth_Hz = 220e3;
                    break;
                // EVDO_B and LTE5M8RB17S produce the same values as LTE5M25RB, each in its own
                // arrays.
                case ModulationFormat.EVDO_B:
                    bandwidth_Hz = new double[] { 3.84e6, 3.84e6, 4.5e6, 4.5e6, 4.5e6, 3.84e6, 3.84e6 };
                    offsetFreq_Hz = new double[] { -10e6, -5e6, -5e6, 0.0, 5e6, 5e6, 10e6 };
                    useRrcFilter = new bool[] { true, true, false, true, false, true, true };
                    resolutionBandwidth_Hz = 240e3;
                    break;
                case ModulationFormat.LTE5M8RB17S:
                    bandwidth_Hz = new double[] { 3.84e6, 3.84e6, 4.5e6, 4.5e6, 4.5e6, 3.84e6, 3.84e6 };
                    offsetFreq_Hz = new double[] { -10e6, -5e6, -5e6, 0.0, 5e6, 5e6, 10e6 };
                    useRrcFilter = new bool[] { true, true, false, true, false, true, true };
                    resolutionBandwidth_Hz = 240e3;
                    break;
                // Channels are 100 MHz wide at 100 MHz spacing and have no RRC widening, so
                // CalcSpanNeeded would give 2 × (200 MHz + 50 MHz) = 500 MHz.
                case ModulationFormat.NR_5G_FR1:
                    bandwidth_Hz = new double[] { 100e6, 100e6, 100e6, 100e6, 100e6 };
                    offsetFreq_Hz = new double[] { -200e6, -100e6, 0.0, 100e6, 200e6 };
                    useRrcFilter = new bool[] { false, false, false, false, false };
                    resolutionBandwidth_Hz = 1e5;
                    break;
                // This branch is reached only for a value outside the declared members, such as a
                // cast integer. If its empty arrays are used as OffsetFrequency, the Min call in
                // Apply throws InvalidOperationException.
                default:
                    bandwidth_Hz = new double[0];
                    offsetFreq_Hz = new double[0];
                    useRrcFilter = new bool[0];
                    resolutionBandwidth_Hz = 100e3;
                    break;
            }
        }
    }
}
