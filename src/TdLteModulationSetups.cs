/*
 * Supplies fixed TD-LTE measurement setups as static table lookups with no shared state.
 * GetRadioStandardParameters turns a band layout and a link direction into parallel arrays of
 * channel bandwidths and frequency offsets, plus a resolution bandwidth and a centre shift, all in
 * Hz. GetTimeslotParameters and GetSubframeParameters turn a slot or subframe choice into a
 * trigger delay and an acquisition time in seconds. Each method assigns every out parameter on
 * every path, and the three are independent, so they can be called in any order.
 */
using System.Linq;

namespace Keysight.SA.FastPower
{
    /// <summary>
    /// Only static members and nested enums are declared, so no instance is needed to call the
    /// lookups.
    /// </summary>
    class TdLteModulationSetups
    {

        // Enumerations useful for calling the getParameters functions

        public enum RadioStandard
        {
            /// <summary>
            /// Members without a suffix give the whole layout centred on the carrier; the _Lower,
            /// _Middle and _Upper members give a subset of those channels plus a centerFreqOffset
            /// that recentres on that subset. GetRadioStandardParameters matches members by name,
            /// so their order here does not change its results.
            /// </summary>
            LTE1_4M6RB,
            LTE3M15RB,
            LTE5M25RB,
            LTE10M50RB,
            LTE10M50RB_Lower,
            LTE10M50RB_Upper,
            LTE15M75RB,
            LTE15M75RB_Lower,
            LTE15M75RB_Middle,
            LTE15M75RB_Upper,
            LTE20M100RB,
            LTE20M100RB_Lower,
            LTE20M100RB_Middle,
            LTE20M100RB_Upper,
        };

        public enum Direction
        {
            /// <summary>
            /// Uplink is 0, so a default-initialised Direction is Uplink.
            /// </summary>
            Uplink,
            Downlink,
        };

        public enum Timeslot
        {
            /// <summary>
            /// The DwPTS and UpPTS entries are interleaved with the regular slots, so a member's
            /// integer value is not a slot number: TS4 is 4 but TS13 is 14. GetTimeslotParameters
            /// maps each member by name, so these values do not enter its results.
            /// </summary>
            TS0,
            TS1,
            DwPTS1,
            UpPTS1,
            TS4,
            TS5,
            TS6,
            TS7,
            TS8,
            TS9,
            TS10,
            TS11,
            TS12,
            DwPTS2,
            TS13,
            UpPTS2,
            TS14,
            TS15,
            TS16,
            TS17,
            TS18,
            TS19,
        };

        public enum Subframe
        {
            /// <summary>
            /// Unlike Timeslot, the integer value is used directly here: GetSubframeParameters
            /// multiplies it by 1 ms, so S0 to S9 must keep their order starting at 0.
            /// </summary>
            S0,
            S1,
            S2,
            S3,
            S4,
            S5,
            S6,
            S7,
            S8,
            S9,
        };



        /// <summary>
        /// Returns common LTE bandwidth and occupied frequency for common configurations of RBs
        /// </summary>
        /// <param name="standard">Which LTE signal standard do you want the parameters for?</param>
        /// <param name="direction">Downlink or Uplink</param>
        /// <param name="bandwidth">Bandwidth of channel in Hz or IFType</param>
        /// <param name="offsetFreq">Offset frequency from center carrier in Hz</param>
        /// <param name="useRrcFilter">Should the function use the common RRC filter on this lte signal? Generally used for Uplink RB configurations</param>
        /// <param name="resolutionBandwidth">resolution bandwidth in Hz. This is the suggest bandwidth.</param>
        /// <param name="centerFreqOffset">Amount of frequency the center needs to be adjusted up or down to center the entire signal. In Hz.</param>
        public static void GetRadioStandardParameters(TdLteModulationSetups.RadioStandard standard, TdLteModulationSetups.Direction direction,
            out double[] bandwidth, out double[] offsetFreq, out bool[] useRrcFilter, out double resolutionBandwidth, out double centerFreqOffset)
        {
            // These initial values are also what is returned when a branch leaves them untouched:
            // no centre shift, a 100 kHz resolution bandwidth, and one 1 MHz channel at offset 0.
            centerFreqOffset = 0; //silence "value never read" warning
            resolutionBandwidth = 100000; //silence "value never read" warning
            // Bandwidth and offset are arrays because some of these different configurations have more than one channels in the band. This way these parameters can be set for multiple channels.
            bandwidth = new double[] { 1000000.0 }; // just to silence some "value never read" warnings.
            // A new double[1] holds a single 0.0, the same length as the default bandwidth array.
            offsetFreq = new double[1];
            #region Lte standards switch case

            // Each case fills bandwidth and offsetFreq as parallel arrays, with element i of both
            // describing one channel. useRrcFilter is later sized from bandwidth, so within a
            // branch the two arrays must have equal length. Cases are matched by name; a value
            // outside the named members keeps the defaults above.
            switch (standard)
            {
                #region setups for 1.4 MHz BW
                case RadioStandard.LTE1_4M6RB:
                    {
                        // Only this case and the 3 MHz case narrow the resolution bandwidth, to 51
                        // kHz; every other standard returns the 100 kHz set at the top.
                        resolutionBandwidth = 51000;

                        if (direction == Direction.Downlink)
                        {
                            // Downlink gives five channels: the carrier and neighbours one and two
                            // spacings away on each side (±1.4 and ±2.8 MHz here). Each is listed
                            // 15 kHz wider than the matching uplink bandwidth.
                            bandwidth = new double[] { 1095000.0, 1095000.0, 1095000.0, 1095000.0, 1095000.0 };
                            offsetFreq = new double[] { -2800000.0, -1400000.0, 0.0, 1400000.0, 2800000.0 };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            // Uplink gives three channels, the carrier and one neighbour on each
                            // side at ±1.4 MHz, in the same index order as the bandwidth array.
                            bandwidth = new double[] { 1080000.0, 1080000.0, 1080000.0 };
                            offsetFreq = new double[] { -1400000, 0.0, 1400000 };
                        }
                        break;
                    }
                #endregion

                #region setups for 3 MHz BW
                case RadioStandard.LTE3M15RB:
                    {
                        resolutionBandwidth = 51000;

                        if (direction == Direction.Downlink)
                        {
                            bandwidth = new double[] { 2715000.0, 2715000.0, 2715000.0, 2715000.0, 2715000.0 };
                            offsetFreq = new double[] { -6000000.0, -3000000.0, 0.0, 3000000.0, 6000000.0 };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            bandwidth = new double[] { 2700000.0, 2700000.0, 2700000.0 };
                            offsetFreq = new double[] { -3000000, 0.0, 3000000 };
                        }
                        break;
                    }
                #endregion

                #region setups for 5 MHz BW
                // The remaining full layouts follow the same pattern, with the spacing equal to
                // the nominal width: ±5 and ±10 MHz here, ±10 and ±20 MHz at 10 MHz, and so on.
                case RadioStandard.LTE5M25RB:
                    {
                        if (direction == Direction.Downlink)
                        {
                            bandwidth = new double[] { 4515000.0, 4515000.0, 4515000.0, 4515000.0, 4515000.0 };
                            offsetFreq = new double[] { -10000000.0, -5000000.0, 0.0, 5000000.0, 10000000.0 };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            bandwidth = new double[] { 4500000.0, 4500000.0, 4500000.0 };
                            offsetFreq = new double[] { -5000000, 0.0, 5000000 };
                        }
                        break;
                    }
                #endregion

                #region setups for 10 MHz BW
                case RadioStandard.LTE10M50RB:
                    {
                        if (direction == Direction.Downlink)
                        {
                            bandwidth = new double[] { 9015000.0, 9015000.0, 9015000.0, 9015000.0, 9015000.0 };
                            offsetFreq = new double[] { -20000000.0, -10000000.0, 0.0, 10000000.0, 20000000.0 };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            bandwidth = new double[] { 9000000.0, 9000000.0, 9000000.0 };
                            offsetFreq = new double[] { -10000000, 0.0, 10000000 };
                        }
                        break;
                    }

                case RadioStandard.LTE10M50RB_Lower:
                    {
                        if (direction == Direction.Downlink)
                        {
                            // centerFreqOffset must be assigned before offsetFreq because the
                            // offset expressions subtract it; if placed after, they would subtract
                            // the earlier 0 and return unshifted offsets.
                            centerFreqOffset = -10000000;
                            bandwidth = new double[] { 9015000.0, 9015000.0, 9015000.0 };
                            // Every sub-band case keeps centerFreqOffset + offsetFreq[i] equal to
                            // that channel's offset in the full layout. Here a -10 MHz shift turns
                            // -20, -10 and 0 MHz into -10, 0 and +10 MHz about the new centre.
                            offsetFreq = new double[] { -20000000 - centerFreqOffset, -10000000 - centerFreqOffset, 0.0 - centerFreqOffset };
                        }
                        else if (direction == Direction.Uplink)
                        {
                        }
                        break;
                    }

                case RadioStandard.LTE10M50RB_Upper:
                    {
                        if (direction == Direction.Downlink)
                        {
                            // The two channels above the carrier sit at +10 and +20 MHz; a +15 MHz
                            // shift to their midpoint gives offsets 10 - 15 = -5 MHz and 20 - 15 =
                            // +5 MHz.
                            centerFreqOffset = 15000000;
                            bandwidth = new double[] { 9015000.0, 9015000.0 };
                            offsetFreq = new double[] { 10000000 - centerFreqOffset, 20000000 - centerFreqOffset};
                        }
                        else if (direction == Direction.Uplink)
                        {
                        }
                        break;
                    }
                #endregion

                #region setups for 15 MHz BW
                case RadioStandard.LTE15M75RB:
                    {
                        if (direction == Direction.Downlink)
                        {
                            bandwidth = new double[] { 13515000.0, 13515000.0, 13515000.0, 13515000.0, 13515000.0 };
                            offsetFreq = new double[] { -30000000.0, -15000000.0, 0.0, 15000000.0, 30000000.0 };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            bandwidth = new double[] { 13500000.0, 13500000.0, 13500000.0 };
                            offsetFreq = new double[] { -15000000.0, 0.0, 15000000.0 };
                        }
                        break;
                    }

                case RadioStandard.LTE15M75RB_Lower:
                    {
                        if (direction == Direction.Downlink)
                        {
                            // The downlink channels at -30 and -15 MHz have a midpoint of -22.5
                            // MHz, so the returned offsets are -7.5 and +7.5 MHz.
                            centerFreqOffset = -22500000;
                            bandwidth = new double[] { 13515000.0, 13515000.0 };
                            offsetFreq = new double[] { -30000000 - centerFreqOffset, -15000000 - centerFreqOffset };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            // Uplink has only -15, 0 and +15 MHz, so its lower pair is -15 and 0
                            // MHz, with midpoint -7.5 MHz and offsets -7.5 and +7.5 MHz.
                            centerFreqOffset = -7500000;
                            bandwidth = new double[] { 13500000.0, 13500000.0 };
                            offsetFreq = new double[] { -15000000 - centerFreqOffset, 0.0 - centerFreqOffset };
                        }
                        break;
                    }

                case RadioStandard.LTE15M75RB_Middle:
                    {
                        if (direction == Direction.Downlink)
                        {
                            // Middle keeps only the carrier, so there is no shift and the single
                            // offset is 0.
                            centerFreqOffset = 0;
                            bandwidth = new double[] { 13515000.0};
                            offsetFreq = new double[] { 0.0 - centerFreqOffset };
                        }
                        else if (direction == Direction.Uplink)
                        {
                        }
                        break;
                    }

                case RadioStandard.LTE15M75RB_Upper:
                    {
                        if (direction == Direction.Downlink)
                        {
                            // This mirrors the lower case: channels at +15 and +30 MHz, midpoint
                            // +22.5 MHz, offsets -7.5 and +7.5 MHz.
                            centerFreqOffset = 22500000;
                            bandwidth = new double[] { 13515000.0, 13515000.0 };
                            offsetFreq = new double[] { 15000000 - centerFreqOffset, 30000000 - centerFreqOffset };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            // With one channel the shift lands exactly on it: the centre moves +15
                            // MHz and its offset becomes 15 - 15 = 0.
                            centerFreqOffset = 15000000;
                            bandwidth = new double[] { 13500000.0 };
                            offsetFreq = new double[] { 15000000 - centerFreqOffset };
                        }
                        break;
                    }
                #endregion

                #region setups for 20 MHz BW
                case RadioStandard.LTE20M100RB:
                    {
                        if (direction == Direction.Downlink)
                        {
                            bandwidth = new double[] { 18015000.0, 18015000.0, 18015000.0, 18015000.0, 18015000.0 };
                            offsetFreq = new double[] { -40000000.0, -20000000.0, 0.0, 20000000.0, 40000000.0 };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            bandwidth = new double[] { 18000000.0, 18000000.0, 18000000.0 };
                            offsetFreq = new double[] { -20000000, 0.0, 20000000 };
                        }
                        break;
                    }

                case RadioStandard.LTE20M100RB_Lower:
                    {
                        if (direction == Direction.Downlink)
                        {
                            // Same pattern at 20 MHz spacing: channels at -40 and -20 MHz,
                            // midpoint -30 MHz, offsets -10 and +10 MHz.
                            centerFreqOffset = -30000000;
                            bandwidth = new double[] { 18015000.0, 18015000.0 };
                            offsetFreq = new double[] { -40000000 - centerFreqOffset, -20000000 - centerFreqOffset };
                        }
                        else if (direction == Direction.Uplink)
                        {
                            // -20 MHz and the carrier have a midpoint of -10 MHz, giving offsets
                            // -10 and +10 MHz.
                            centerFreqOffset = -10000000;
                            bandwidth = new double[] { 18000000.0, 18000000.0 };
                            offsetFreq = new double[] { -20000000 - centerFreqOffset, 0.0 - centerFreqOffset };
                        }
                        break;
                    }
                case RadioStandard.LTE20M100RB_Middle:
                    {
                        if (direction == Direction.Downlink)
                        {
                            centerFreqOffset = 0;
                            bandwidth = new double[] { 18015000.0 };
                            offsetFreq = new double[] { 0.0 - centerFreqOffset };
                        }
                        else if (direction == Direction.Uplink)
                        {
                        }
                        break;
                    }
                case RadioStandard.LTE20M100RB_Upper:
                    {
                        if (direction == Direction.Downlink)
                        {
                            centerFreqOffset = 30000000;
                            bandwidth = new double[] { 18015000.0, 18015000.0 };
                            offsetFreq = new double[] { 20000000 - centerFreqOffset, 40000000 - centerFreqOffset};
                        }
                        else if (direction == Direction.Uplink)
                        {
                            // The single uplink channel above the carrier becomes the new centre,
                            // so its offset is 20 - 20 = 0.
                            centerFreqOffset = 20000000;
                            bandwidth = new double[] { 18000000.0 };
                            offsetFreq = new double[] { 20000000 - centerFreqOffset };
                        }
                        break;
                    }
                    #endregion
            }

            #endregion

            // by default, no rrc filters are needed.
            useRrcFilter = new bool[bandwidth.Length];
        }


        /// <summary>
        /// Returns trigger and acquisition parameters for TDD LTE frame and subframe based signals.
        /// </summary>
        public static void GetTimeslotParameters(TdLteModulationSetups.Timeslot timeslot, out double triggerDelay, out double acquisitionTime)
        {
            // by default lets use the nominal acquisition time of 0.5ms.
            acquisitionTime = 0.0005;

            // Each member picks its delay by name. Regular slots TSn start n × 0.5 ms in (TS1 at
            // 0.5 ms, TS4 at 2 ms, TS19 at 9.5 ms), and DwPTS2 and UpPTS2 sit exactly 5 ms after
            // DwPTS1 and UpPTS1.
            switch (timeslot)
            {
                case (Timeslot.TS0):
                    {
                        triggerDelay = 0;
                        break;
                    }
                case (Timeslot.TS1):
                    {
                        triggerDelay = 0.0005;
                        break;
                    }
                case (Timeslot.DwPTS1):
                    {
                        triggerDelay = 0.001;
                        // This replaces the 0.5 ms default window with 214.58 µs. Only DwPTS1,
                        // UpPTS1, TS12, DwPTS2 and UpPTS2 override acquisitionTime; every other
                        // slot keeps 0.5 ms.
                        acquisitionTime = 214.58e-6;
                        break;
                    }
                case (Timeslot.UpPTS1):
                    {
                        // UpPTS1 starts 1.929 ms in; with its 71.354 µs window the capture ends at
                        // about 2.0004 ms, just past TS4's 2 ms start.
                        triggerDelay = 0.0019290;
                        acquisitionTime = 71.354e-6;
                        break;
                    }
                case (Timeslot.TS4):
                    {
                        triggerDelay = 0.002;
                        break;
                    }
                case (Timeslot.TS5):
                    {
                        triggerDelay = 0.0025;
                        break;
                    }
                case (Timeslot.TS6):
                    {
                        triggerDelay = 0.003;
                        break;
                    }
                case (Timeslot.TS7):
                    {
                        triggerDelay = 0.0035;
                        break;
                    }
                case (Timeslot.TS8):
                    {
                        triggerDelay = 0.004;
                        break;
                    }
                case (Timeslot.TS9):
                    {
                        triggerDelay = 0.0045;
                        break;
                    }
                case (Timeslot.TS10):
                    {
                        triggerDelay = 0.005;
                        break;
                    }
                case (Timeslot.TS11):
                    {
                        triggerDelay = 0.0055;
                        break;
                    }
                case (Timeslot.TS12):
                    {
                        triggerDelay = 0.006;
                        acquisitionTime = 214.58e-6;
                        break;
                    }
                case (Timeslot.DwPTS2):
                    {
                        triggerDelay = 0.006;
                        acquisitionTime = 214.58e-6;
                        break;
                    }
                case (Timeslot.TS13):
                    {
                        triggerDelay = 0.0065;
                        break;
                    }
                case (Timeslot.UpPTS2):
                    {
                        triggerDelay = 0.0069290;
                        acquisitionTime = 71.354e-6;
                        break;
                    }
                case (Timeslot.TS14):
                    {
                        triggerDelay = 0.007;
                        break;
                    }
                case (Timeslot.TS15):
                    {
                        triggerDelay = 0.0075;
                        break;
                    }
                case (Timeslot.TS16):
                    {
                        triggerDelay = 0.008;
                        break;
                    }
                case (Timeslot.TS17):
                    {
                        triggerDelay = 0.0085;
                        break;
                    }
                case (Timeslot.TS18):
                    {
                        triggerDelay = 0.009;
                        break;
                    }
                case (Timeslot.TS19):
                    {
                        triggerDelay = 0.0095;
                        break;
                    }

                // Reached only by values cast from integers outside the named members, since each
                // member has its own case. It returns a 0 s delay with the 0.5 ms window and keeps
                // triggerDelay assigned, as C# requires for every out parameter on all paths.
                default:
                    {
                        triggerDelay = 0;
                        break;
                    }
            }
        
        }




        public static void GetSubframeParameters(TdLteModulationSetups.Subframe subframe, out double triggerDelay, out double acquisitionTime)
        {
            // Relies on Subframe's implicit values S0 = 0 to S9 = 9; the cast is not
            // range-checked, so (Subframe)12 would give a 12 ms delay.
            int subframeIndex = (int)subframe;

            // Using the nominal 1ms dwell. This may be too long and incur lag.
            acquisitionTime = 0.001;
            // The delay is one acquisition length per earlier subframe: S3 gives 0.001 × 3 = 3 ms
            // and S0 starts at 0. acquisitionTime is assigned first because this line reads it.
            triggerDelay = acquisitionTime * subframeIndex;
        }



    }
}
