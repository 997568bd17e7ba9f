/*
 * Drives a swept adjacent channel power measurement by exchanging SCPI text through write and read
 * delegates supplied by the caller. Public properties describe the channels as parallel
 * per-channel arrays plus instrument settings. Apply reduces these to one carrier and a
 * deduplicated list of positive offsets. It then walks a parameter list built once in the
 * constructor, where each entry reads its current value through a getter lambda and writes a
 * command only when NeedsApply returns true. Read calls Apply, issues READ:ACP? and reorders the
 * returned values into lower, carrier and upper order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.SA.FastPower
{
    public partial class SweptAcpMeas
    {
        /// <summary>
        /// Each value is sent as the matching ACP:METH keyword. FAST also switches Read to a fixed
        /// five-value response layout.
        /// </summary>
        public enum MeasurementMethodChoices
        {
            IBW,
            RBW,
            FAST
        };

        public MeasurementMethodChoices MeasurementMethod { get; set; }

        /// <summary>
        /// When true, the parameter list sends "POW:EATT:STAT 0" and suppresses the POW:EATT
        /// command entirely.
        /// </summary>
        public bool ElecAttBypass { get; set; }
        /// <summary>
        /// Electronic attenuation
        /// </summary>
        public int ElecAttenuation { get; set; }
        /// <summary>
        /// Mechanical attenuation
        /// </summary>
        public int MechAttenuation { get; set; }
        public PreAmpModeChoices PreAmpMode { get; set; }
        public bool UsePreSelector { get; set; }
        public LOModeChoices LOMode { get; set; }
        public double AcquisitionTime { get; set; }
        public double CenterFrequency { get; set; }
        /// <summary>
        /// Bandwidth, OffsetFrequency and FilterType are indexed per channel and must have the same
        /// length. Apply loops over Bandwidth.Length but indexes the other two arrays with the same
        /// index. FilterAlpha is read only for RRC channels.
        /// </summary>
        public double[] Bandwidth { get; set; }
        public double[] OffsetFrequency { get; set; }
        public FilterTypeChoices[] FilterType { get; set; }
        public double[] FilterAlpha { get; set; }
        public double TriggerLevel { get; set; }
        public double TriggerDelay { get; set; }
        public TriggerSlopeChoices TriggerSlope { get; set; }
        public TriggerSourceChoices TriggerSource { get; set; }
        public DetectorTypeChoices DetectorType { get; set; }
        public double ResolutionBW { get; set; }
        public ResolutionBWModeChoices ResolutionBWMode { get; set; }

        /// <summary>
        /// All instrument I/O in this class goes through these two delegates.
        /// </summary>
        private Action<string> m_WriteString;
        private Func<string> m_ReadString;

        /// <summary>
        /// These fields are derived state, filled by Apply from the public properties and read by
        /// the parameter getters when commands are generated.
        /// </summary>
        private double m_acpCarrierBandwidth_Hz;
        private double m_acpCarrierRefFreq_Hz;
        private int m_acpCarrierFilter;
        private double[] m_acpOffsetFreq_Hz;
        private double[] m_acpOffsetBandwidth_Hz;
        private int[] m_acpOffsetFilter;

        /// <summary>
        /// Adapts a two-argument writer by always passing true as its second argument.
        /// </summary>
        public SweptAcpMeas(Action<string, bool> writeString,
                            Func<string> readString)
            : this(data => writeString(data, true), readString)
        {
        }

        public SweptAcpMeas(Action<string> writeString,
                            Func<string> readString)
        {
            m_WriteString = writeString;
            m_ReadString = readString;

            // Set some default values for our properties.
            MeasurementMethod = MeasurementMethodChoices.IBW;
            ElecAttBypass = true;
            ElecAttenuation = 0;
            MechAttenuation = 10;
            LOMode = LOModeChoices.SLW;
            AcquisitionTime = 1e-3;
            CenterFrequency = 1.000e9;
            // Together with the next three lines, the defaults describe one 1 MHz channel at
            // offset 0. Apply then finds a carrier and no offsets.
            Bandwidth = new double[] { 1e6 };
            OffsetFrequency = new double[1];
            FilterType = new FilterTypeChoices[1];
            FilterAlpha = new double[] { 0.22 };
            TriggerLevel = 1.2;
            TriggerSlope = TriggerSlopeChoices.Positive;
            TriggerSource = TriggerSourceChoices.Free;
            DetectorType = DetectorTypeChoices.RmsAverage;
            ResolutionBW = 100e3;
            ResolutionBWMode = ResolutionBWModeChoices.BestSpeed;

            // The getters capture properties and fields, not values, so changes made after
            // construction are seen at the next Apply.
            CreateAllParameters();
        }

        /// <summary>
        /// Commands are written in the order entries are added here.
        /// </summary>
        List<IMxaParameter> m_ParameterList = new List<IMxaParameter>();
        /// <summary>
        /// Apply rewrites this array in place, so six on/off flags are always sent, however many
        /// offsets exist.
        /// </summary>
        private int[] m_acpOffsetState = new int[6];

        private void CreateAllParameters()
        {
            CreateParameter<MeasurementMethodChoices>("ACP:METH", () => MeasurementMethod, measMethod => measMethod switch
            {
                MeasurementMethodChoices.IBW => "IBW",
                MeasurementMethodChoices.RBW => "RBW",
                MeasurementMethodChoices.FAST => "FAST",
                _ => throw new ArgumentOutOfRangeException()
            });
            CreateParameter<double>("FREQ:CENT", () => CenterFrequency);
            CreateParameter<bool>("POW:EATT:STAT", () => ElecAttBypass, elecAttBypass => elecAttBypass ? "0" : "1");
            // A null format result makes GenerateScpiCommand return an empty string, which Apply
            // skips. No attenuation value is sent while bypass is on.
            CreateParameter<int>("POW:EATT", () => ElecAttenuation, elecAttenuation => ElecAttBypass ? null : elecAttenuation.ToString());
            CreateParameter<int>("POW:ATT", () => MechAttenuation);
            // The Low and Full values append a second command after a semicolon, for example
            // "POW:GAIN ON;GAIN:BAND LOW".
            CreateParameter<PreAmpModeChoices>("POW:GAIN", () => PreAmpMode, preampMode => preampMode switch
            {
                PreAmpModeChoices.Off => "OFF",
                PreAmpModeChoices.Low => "ON;GAIN:BAND LOW",
                PreAmpModeChoices.Full => "ON;GAIN:BAND FULL",
                _ => throw new ArgumentOutOfRangeException()
            });
            CreateParameter<bool>("POW:MW:PATH", () => UsePreSelector, usePreselector => usePreselector ? "STD" : "MPB");
            CreateParameter<double>("ACP:SWE:TIME", () => AcquisitionTime);
            CreateParameter<double>("TRIG:EXT1:LEV", () => TriggerLevel);
            CreateParameter<TriggerSlopeChoices>("TRIG:EXT1:SLOP", () => TriggerSlope,
                                                 triggerSlope => triggerSlope == TriggerSlopeChoices.Positive ? "POS" : "NEG");
            // Produces, for example, "TRIG:EXT1:DEL 0.001;DEL:STAT ON", so the delay state is
            // switched on together with the value.
            CreateParameter<double>("TRIG:EXT1:DEL", () => TriggerDelay, triggerDelay => triggerDelay + ";DEL:STAT ON");
            CreateParameter<TriggerSourceChoices>("ACP:TRIG:SOUR", () => TriggerSource, triggerSource => triggerSource switch
            {
                TriggerSourceChoices.Free => "IMM",
                TriggerSourceChoices.Ext1 => "EXT1",
                _ => "IMM"
            });
            CreateParameter<double>("ACP:BAND", () => ResolutionBW);
            CreateParameter<double>("ACP:CARR:LIST:BAND", () => m_acpCarrierBandwidth_Hz);
            CreateParameter<double>("ACP:CARR:RCFR", () => m_acpCarrierRefFreq_Hz);
            CreateParameter<int>("ACP:CARR:LIST:FILT", () => m_acpCarrierFilter);
            CreateListParameter<int>("ACP:OFFS:LIST:STAT", () => m_acpOffsetState);
            CreateListParameter<double>("ACP:OFFS:LIST", () => m_acpOffsetFreq_Hz);
            CreateListParameter<double>("ACP:OFFS:LIST:BAND", () => m_acpOffsetBandwidth_Hz);
            CreateListParameter<int>("ACP:OFFS:LIST:FILT", () => m_acpOffsetFilter);
            // The span is computed when the command is generated, so it reflects the channel
            // arrays at that Apply.
            CreateParameter<double>("ACP:FREQ:SPAN", () => CalcSpanNeeded());
        }

        private void CreateParameter<T>(string scpiCommand,
                                        Func<T> getFunc,
                                        Func<T, string> formatFunc = null)
            where T : IComparable
        {
            m_ParameterList.Add(new MxaParameter<T>(scpiCommand, getFunc, formatFunc));
        }

        private void CreateListParameter<T>(string scpiCommand,
                                            Func<IEnumerable<T>> getFunc)
            where T : IComparable
        {
            m_ParameterList.Add(new MxaArrayParameter<T>(scpiCommand, getFunc));
        }

        public void Initialize()
        {
            // These commands bypass the parameter list. Array parameters keep their last written
            // lists, so after a later Initialize an unchanged list is not sent again.
            m_WriteString("SYST:PRES");
            m_WriteString("INST:SEL SA");
            m_WriteString("*RST");
            m_WriteString("CONF:ACP");
            m_WriteString("ACP:AVER:COUN 1");
        }

        public void Apply()
        {
            int offsetCount = Bandwidth.Length;
            // minOffset is the smallest absolute offset. IndexOf then finds the first entry equal
            // to it, or to its negative when only the negative exists. For {−10e6, −5e6, 0, 5e6,
            // 10e6} the carrier index is 2; for {−5e6, 5e6} it is 1.
            double minOffset = OffsetFrequency.Min(x => Math.Abs(x));
            int mainCarrierIndex = Array.IndexOf(OffsetFrequency, OffsetFrequency.Contains(minOffset) ? minOffset : -minOffset);

            // Setup the main carrier parameters.
            m_acpCarrierBandwidth_Hz = Bandwidth[mainCarrierIndex];
            // The carrier reference is absolute: the tuned centre plus the carrier's own offset.
            m_acpCarrierRefFreq_Hz = CenterFrequency + OffsetFrequency[mainCarrierIndex];
            m_acpCarrierFilter = (FilterType[mainCarrierIndex] == FilterTypeChoices.RRC) ? 1 : 0;

            // Now setup the offset carriers.
            var offsetFreqList = new List<double>();
            var offsetBandList = new List<double>();
            var offsetFilterList = new List<int>();

            // Offsets keep the order in which they first appear, which Read depends on when it
            // rebuilds its output.
            for (int i = 0; i < offsetCount; i++)
            {
                if (i == mainCarrierIndex)
                    continue;
                double thisOffsetBw = Bandwidth[i];
                double thisOffsetFreq = OffsetFrequency[i];
                int thisFilter = (FilterType[i] == FilterTypeChoices.RRC) ? 1 : 0;

                // Make sure that we don't already have this offset (could be say a -20 MHz and 20 MHz).
                bool thisOffsetAlreadyExists = false;
                for (int j = 0; j < offsetFreqList.Count; ++j)
                {
                    // A match needs the same absolute frequency, bandwidth and filter. For WCDMA,
                    // +5 MHz and +10 MHz repeat the negative entries, leaving two offsets.
                    if (offsetFreqList[j] == Math.Abs(thisOffsetFreq) &&
                        offsetBandList[j] == thisOffsetBw &&
                        offsetFilterList[j] == thisFilter)
                    {
                        thisOffsetAlreadyExists = true;
                        break;
                    }
                }

                if (thisOffsetAlreadyExists == false)
                {
                    // The instrument offsets are stored as positive distances. Each one stands for
                    // a symmetric lower and upper pair.
                    offsetFreqList.Add(Math.Abs(thisOffsetFreq));
                    offsetBandList.Add(thisOffsetBw);
                    offsetFilterList.Add(thisFilter);
                }
            }

            // For example, three offsets give the flags {1,1,1,0,0,0}.
            for (int i = 0; i < m_acpOffsetState.Length; ++i)
                m_acpOffsetState[i] = (i < offsetFreqList.Count) ? 1 : 0;
            m_acpOffsetFreq_Hz = offsetFreqList.ToArray();
            m_acpOffsetBandwidth_Hz = offsetBandList.ToArray();
            m_acpOffsetFilter = offsetFilterList.ToArray();

            // Only parameters that report a pending change are written. This keeps repeated Apply
            // calls from resending unchanged settings.
            foreach (IMxaParameter param in m_ParameterList)
            {
                if (param.NeedsApply())
                {
                    string command = param.GenerateScpiCommand();
                    if (command.Length > 0)
                        m_WriteString(command);
                }
            }
        }

        public double[] Read()
        {
            // Apply runs first, so the derived offset count used below matches the configuration
            // that was measured.
            Apply();
            m_WriteString("READ:ACP?");
            string response = m_ReadString();
            string[] linearPowerList = response.Split(',');

            List<double> powerList = new List<double>();

            // The response is taken as five values at fixed positions. Indices 1, 3, 0, 4 and 2
            // are returned in that order.
            if (this.MeasurementMethod == MeasurementMethodChoices.FAST)
            {
                double lowerPower = double.Parse(linearPowerList[1]);
                double carrierPower = double.Parse(linearPowerList[3]);
                double upperPower = double.Parse(linearPowerList[0]);
                double upperMarginPower = double.Parse(linearPowerList[4]);
                double lowerMarginPower = double.Parse(linearPowerList[2]);
                powerList.Add(lowerPower);
                powerList.Add(carrierPower);
                powerList.Add(upperPower);
                powerList.Add(upperMarginPower);
                powerList.Add(lowerMarginPower);
            }
            else
            {
                int offsetCount = m_acpOffsetFreq_Hz.Length;

                // The lower channels
                for (int i = 0; i < offsetCount; ++i)
                {
                    // The response is read as groups of four values per offset, with the lower
                    // value at 5+4k and the upper at 7+4k. With two offsets the lower reads use
                    // indices 5 and 9, then the carrier uses 1 and the upper reads use 11 and 7.
                    // For WCDMA the output therefore mirrors the input order −10, −5, 0, 5, 10
                    // MHz.
                    double power = double.Parse(linearPowerList[5 + i * 4]);
                    powerList.Add(power);
                }

                // The carrier channel
                double carrierPowerLin = double.Parse(linearPowerList[1]);
                powerList.Add(carrierPowerLin);

                // The upper channels.
                for (int i = 0; i < offsetCount; ++i)
                {
                    // The upper side walks the offsets backwards, so the output runs from the
                    // outermost lower channel to the outermost upper channel.
                    double power = double.Parse(linearPowerList[7 + (offsetCount - i - 1) * 4]);
                    powerList.Add(power);
                }
            }

            return powerList.ToArray();
        }

        public void Read(out double[] channelPower_dBm, out bool adcOverRange, out double spectrumStart, out double spectrumStep, out double[] spectrum_dBm)
        {
            // Calling Read() here also runs Apply, so the span queried below belongs to this
            // measurement.
            channelPower_dBm = Read();

            m_WriteString("STAT:QUES:INT?");
            var response = m_ReadString();
            int statusWord = int.Parse(response);
            // Bit 4 (value 16) of the status word sets adcOverRange. For example, a status of 18
            // sets it, while 2 does not.
            int bitMask = 1 << 4;
            adcOverRange = ((statusWord & bitMask) != 0);

            m_WriteString("ACP:FREQ:SPAN?");
            response = m_ReadString();
            double spanHz = double.Parse(response);

            m_WriteString("FETC:ACP4?");
            response = m_ReadString();
            string[] strSpectrum = response.Split(',');
            spectrum_dBm = strSpectrum.Select(x => double.Parse(x)).ToArray();

            // The first index of spectrum corresponds to f = -SPAN/2
            spectrumStart = -spanHz / 2;
            // N points span −span/2 to +span/2 relative to the centre, so there are N−1 steps. For
            // a 24.6848 MHz span and 1001 points the step is 24684.8 Hz.
            spectrumStep = spanHz / (spectrum_dBm.Length - 1);
        }

        private double CalcSpanNeeded()
        {
            // The span is twice the farthest channel edge, where an RRC channel occupies bandwidth
            // × (1 + alpha). For WCDMA with alpha 0.22: 3.84 MHz × 1.22 = 4.6848 MHz, the edge is
            // 10 MHz + 2.3424 MHz, and the span is 24.6848 MHz.
            double maxEdge = 0.0;
            for (int i = 0; i < OffsetFrequency.Length; ++i)
            {
                double occupiedBw = Bandwidth[i];
                if (FilterType[i] == FilterTypeChoices.RRC)
                    occupiedBw *= 1.0 + FilterAlpha[i];
                double edge = Math.Abs(OffsetFrequency[i]) + occupiedBw / 2;
                if (edge > maxEdge)
                    maxEdge = edge;
            }
            return 2 * maxEdge;
        }

        /// <summary>
        /// Apply uses NeedsApply to decide whether to write a parameter. GenerateScpiCommand both
        /// builds the text and records what was sent.
        /// </summary>
        private interface IMxaParameter
        {
            bool NeedsApply();
            int ParameterCount { get; }
            string GenerateScpiCommand();
        }

        private partial class MxaParameter<T> : IMxaParameter
            where T : IComparable
        {
            private string m_scpiCommand;
            private Func<T> m_getFunc;
            private Func<T, string> m_formatFunc;

            private bool m_needsApply;
            /// <summary>
            /// This field holds the value captured at the last GenerateScpiCommand call.
            /// </summary>
            private T m_LastValueWrittenToHardware;

            public MxaParameter(string scpiCommand, Func<T> getFunc, Func<T, string> formatFunc = null)
            {
                m_scpiCommand = scpiCommand;
                m_getFunc = getFunc;
                // When no formatter is given, the value's ToString is used, for example 1e-3
                // becomes "0.001".
                m_formatFunc = formatFunc ?? DefaultFormatFunc;
                m_needsApply = true;
            }

            public int ParameterCount => 1;

            public string GenerateScpiCommand()
            {
                // Recording the value and clearing the flag happen before formatting, even when
                // the formatter then yields null and nothing is written.
                m_LastValueWrittenToHardware = m_getFunc();
                m_needsApply = false;
                string paramValue = m_formatFunc(m_LastValueWrittenToHardware);

                return (paramValue != null) ?
                    string.Format("{0} {1}", m_scpiCommand, paramValue) :
                    string.Empty;
            }
        }

        private class MxaArrayParameter<T> : IMxaParameter
            where T : IComparable
        {
            private string m_scpiCommand;
            private Func<IEnumerable<T>> m_getFunc;

            /// <summary>
            /// A null here means nothing has been written yet, so the first NeedsApply returns
            /// true.
            /// </summary>
            private List<T> m_LastListWrittenToHardware = null;

            public MxaArrayParameter(string scpiCommand, Func<IEnumerable<T>> getFunc)
            {
                m_scpiCommand = scpiCommand;
                m_getFunc = getFunc;
            }

            /// <summary>
            /// The comparison is element by element, so a list whose length or any item has changed
            /// triggers a write.
            /// </summary>
            public bool NeedsApply()
            {
                if (m_LastListWrittenToHardware == null ||
                    !m_LastListWrittenToHardware.SequenceEqual(m_getFunc()))
                {
                    return true;
                }

                return false;
            }

            public int ParameterCount => m_getFunc().Count();

            public string GenerateScpiCommand()
            {
                // A copy is stored because m_acpOffsetState is changed in place. Keeping a
                // reference to it would make every later comparison equal.
                m_LastListWrittenToHardware = new List<T>(m_getFunc());

                var sb = new System.Text.StringBuilder(m_scpiCommand);
                sb.Append(' ');
                for (int i = 0; i < m_LastListWrittenToHardware.Count; ++i)
                {
                    if (i > 0)
                        sb.Append(',');
                    sb.Append(m_LastListWrittenToHardware[i].ToString());
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Used when a scalar parameter has no formatter of its own.
        /// </summary>
        private static string DefaultFormatFunc<T>(T x)
        {
            return x.ToString();
        }
    }
}
