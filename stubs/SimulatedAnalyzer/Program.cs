// Stand-in for the signal analyzer that SweptAcpMeas drives: it answers the analyzer's SCPI on
// 127.0.0.1 and measures a simulated carrier (flat over its band, skirts down to a noise floor).
// Usage: SimulatedAnalyzer [port=5025] [carrierFrequency_Hz=1e9] [carrierBandwidth_Hz=3.84e6] [carrierPower_dBm=-10]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Keysight.SA.FastPower.SimulatedAnalyzer
{
    class Program
    {
        private const double NoiseFloor_dBmPerHz = -150;
        private const double AdcLimitAtMixer_dBm = -15;
        private const double PreAmpGain_dB = 20;
        private const int SpectrumPoints = 1001;

        private static double s_carrierFrequency_Hz = 1e9;
        private static double s_carrierBandwidth_Hz = 3.84e6;
        private static double s_carrierPower_dBm = -10;

        private static readonly Dictionary<string, string> s_settings = new Dictionary<string, string>();
        private static double[] s_spectrum_dBm = new double[0];

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5025;
            if (args.Length > 1) s_carrierFrequency_Hz = Parse(args[1]);
            if (args.Length > 2) s_carrierBandwidth_Hz = Parse(args[2]);
            if (args.Length > 3) s_carrierPower_dBm = Parse(args[3]);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Simulated analyzer on 127.0.0.1:{0}", port);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Console.WriteLine(line);
                        Execute(line, writer);
                    }
                }
            }
        }

        /// <summary>
        /// Runs one line; after a ';' a command without a leading ':' is relative to the previous one's path.
        /// </summary>
        private static void Execute(string line, TextWriter writer)
        {
            string path = string.Empty;
            // Splits on every ';', including any inside a quoted string argument, which a SCPI
            // instrument would keep within one command.
            foreach (string part in line.Split(';'))
            {
                string command = part.Trim();
                if (command.Length == 0)
                    continue;
                if (!command.StartsWith("*") && !command.StartsWith(":"))
                    command = path + command;
                command = command.TrimStart(':');

                int space = command.IndexOf(' ');
                // Headers are matched by their exact upper-case text, so a long form such as
                // FREQ:CENTER is stored apart from FREQ:CENT, while a SCPI instrument treats the
                // short and long forms as the same command.
                string header = (space < 0 ? command : command.Substring(0, space)).ToUpperInvariant();
                string argument = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
                path = header.Substring(0, header.LastIndexOf(':') + 1);

                if (header.EndsWith("?"))
                    writer.WriteLine(Query(header.TrimEnd('?')));
                else if (header == "SYST:PRES" || header == "*RST")
                    s_settings.Clear();
                else
                    s_settings[header] = argument;
            }
        }

        private static string Query(string header)
        {
            switch (header)
            {
                case "READ:ACP":
                    return ReadAcp();
                case "STAT:QUES:INT":
                    return MixerLevel_dBm() > AdcLimitAtMixer_dBm ? "16" : "0";
                case "FETC:ACP4":
                    return string.Join(",", s_spectrum_dBm.Select(Format));
                default:
                    // A setting that was never written gives an empty string here, whereas an
                    // instrument answers a query with its current value, which is the default
                    // after a preset.
                    return s_settings.TryGetValue(header, out string value) ? value : string.Empty;
            }
        }

        private static string ReadAcp()
        {
            double carrierFreq_Hz = Setting("ACP:CARR:RCFR", Setting("FREQ:CENT", s_carrierFrequency_Hz));
            double carrierBandwidth_Hz = Setting("ACP:CARR:LIST:BAND", s_carrierBandwidth_Hz);
            double carrier_dBm = Power_dBm(carrierFreq_Hz, carrierBandwidth_Hz);
            double[] offsetFreq_Hz = List("ACP:OFFS:LIST");
            double[] offsetBandwidth_Hz = List("ACP:OFFS:LIST:BAND");
            double[] offsetState = List("ACP:OFFS:LIST:STAT");

            // Lower relative, lower absolute, upper relative and upper absolute power of each offset.
            var offsetResults = new List<double>();
            for (int i = 0; i < offsetFreq_Hz.Length; ++i)
            {
                if (i >= offsetState.Length || offsetState[i] == 0)
                {
                    offsetResults.AddRange(new double[4]);
                    continue;
                }
                double lower_dBm = Power_dBm(carrierFreq_Hz - offsetFreq_Hz[i], offsetBandwidth_Hz[i]);
                double upper_dBm = Power_dBm(carrierFreq_Hz + offsetFreq_Hz[i], offsetBandwidth_Hz[i]);
                offsetResults.AddRange(new[] { lower_dBm - carrier_dBm, lower_dBm, upper_dBm - carrier_dBm, upper_dBm });
            }

            double span_Hz = Setting("ACP:FREQ:SPAN", 0);
            double rbw_Hz = Setting("ACP:BAND", 100e3);
            double center_Hz = Setting("FREQ:CENT", s_carrierFrequency_Hz);
            s_spectrum_dBm = Enumerable.Range(0, SpectrumPoints)
                .Select(i => Power_dBm(center_Hz - span_Hz / 2 + i * span_Hz / (SpectrumPoints - 1), rbw_Hz))
                .ToArray();

            IEnumerable<double> results;
            if (s_settings.TryGetValue("ACP:METH", out string method) && method == "FAST")
            {
                double lower_dBm = offsetResults.ElementAtOrDefault(1);
                double upper_dBm = offsetResults.ElementAtOrDefault(3);
                results = new[] { upper_dBm, lower_dBm, lower_dBm - carrier_dBm, carrier_dBm, upper_dBm - carrier_dBm };
            }
            else
            {
                double carrierDensity_dBmPerHz = carrier_dBm - 10 * Math.Log10(carrierBandwidth_Hz);
                results = new[] { carrier_dBm, carrier_dBm, carrierDensity_dBmPerHz, 0.0 }.Concat(offsetResults);
            }
            return string.Join(",", results.Select(Format));
        }

        /// <summary>
        /// The simulated signal's power spectral density in dBm/Hz at a frequency.
        /// </summary>
        private static double Density_dBmPerHz(double freq_Hz)
        {
            double inBand_dBmPerHz = s_carrierPower_dBm - 10 * Math.Log10(s_carrierBandwidth_Hz);
            double outside_Hz = Math.Abs(freq_Hz - s_carrierFrequency_Hz) - s_carrierBandwidth_Hz / 2;
            if (outside_Hz <= 0)
                return inBand_dBmPerHz;
            return Math.Max(NoiseFloor_dBmPerHz, inBand_dBmPerHz - 40 - 20 * outside_Hz / s_carrierBandwidth_Hz);
        }

        /// <summary>
        /// The power in dBm in a band around a frequency, integrated over the simulated spectrum.
        /// </summary>
        private static double Power_dBm(double centerFreq_Hz, double bandwidth_Hz)
        {
            const int steps = 1000;
            double step_Hz = bandwidth_Hz / steps;
            double power_mW = 0;
            for (int i = 0; i < steps; ++i)
                power_mW += Math.Pow(10, Density_dBmPerHz(centerFreq_Hz - bandwidth_Hz / 2 + (i + 0.5) * step_Hz) / 10) * step_Hz;
            return 10 * Math.Log10(power_mW);
        }

        private static double MixerLevel_dBm()
        {
            double level_dBm = s_carrierPower_dBm - Setting("POW:ATT", 10);
            if (s_settings.TryGetValue("POW:EATT:STAT", out string elecAttState) && elecAttState == "1")
                level_dBm -= Setting("POW:EATT", 0);
            if (s_settings.TryGetValue("POW:GAIN", out string preAmp) && preAmp == "ON")
                level_dBm += PreAmpGain_dB;
            return level_dBm;
        }

        private static double Setting(string header, double defaultValue)
        {
            return s_settings.TryGetValue(header, out string value) ? Parse(value) : defaultValue;
        }

        private static double[] List(string header)
        {
            return s_settings.TryGetValue(header, out string value)
                ? value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Parse).ToArray()
                : new double[0];
        }

        /// <summary>
        /// Only bare numbers parse: a unit suffix such as MHZ, which SCPI allows, makes
        /// double.Parse throw and ends the program.
        /// </summary>
        private static double Parse(string value) => double.Parse(value, CultureInfo.InvariantCulture);

        private static string Format(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
