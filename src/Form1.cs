/*
 * A Windows Forms front end for a swept ACP measurement. The Connect button opens a TCP connection
 * from "host:port" text and builds a SweptAcpMeas that sends and receives text lines over it.
 * UseMeasurement stores that measurement in m_meas, which every other handler dereferences, so a
 * measurement must be in place before any preset, gating or measure action. Presets from the combo
 * boxes copy channel layouts or gate timing into the measurement. The Measure button reads channel
 * powers and a spectrum, then fills the list box and the chart.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Keysight.SA.FastPower
{
    public partial class Form1 : Form
    {
        private TcpClient m_client;
        private SweptAcpMeas m_meas;
        /// <summary>
        /// The offset currently added to CenterFrequency relative to the carrier, kept so the next
        /// preset can move by the difference rather than stack offsets.
        /// </summary>
        private double m_centerFreqOffset_Hz;

        public Form1()
        {
            InitializeComponent();
            // The combo boxes hold boxed enum values, which is why the handlers can cast
            // SelectedItem straight back to the enum.
            modulationComboBox.Items.AddRange(Enum.GetValues(typeof(ModulationSetups.ModulationFormat)).Cast<object>().ToArray());
            radioStandardComboBox.Items.AddRange(Enum.GetValues(typeof(TdLteModulationSetups.RadioStandard)).Cast<object>().ToArray());
            directionComboBox.Items.AddRange(Enum.GetValues(typeof(TdLteModulationSetups.Direction)).Cast<object>().ToArray());
            timeslotComboBox.Items.AddRange(Enum.GetValues(typeof(TdLteModulationSetups.Timeslot)).Cast<object>().ToArray());
            subframeComboBox.Items.AddRange(Enum.GetValues(typeof(TdLteModulationSetups.Subframe)).Cast<object>().ToArray());
            radioStandardComboBox.SelectedIndex = 0;
            // A direction is preselected because the radio standard handler casts
            // directionComboBox.SelectedItem to the enum, and casting a null selection would
            // throw.
            directionComboBox.SelectedItem = TdLteModulationSetups.Direction.Downlink;
        }

        private void ConnectButton_Click(object sender, EventArgs e)
        {
            // Expects "host:port": text without a colon makes address[1] throw
            // IndexOutOfRangeException, and a non-numeric port makes int.Parse throw
            // FormatException.
            string[] address = addressTextBox.Text.Split(':');
            // Any earlier connection is closed before it is replaced, so reconnecting does not
            // leave the old socket open.
            m_client?.Close();
            m_client = new TcpClient(address[0], int.Parse(address[1]));
            var reader = new StreamReader(m_client.GetStream());
            // AutoFlush sends each command as soon as it is written, and "\n" ends every line, so
            // the other side's ReadLine sees whole commands.
            var writer = new StreamWriter(m_client.GetStream()) { AutoFlush = true, NewLine = "\n" };

            var meas = new SweptAcpMeas(line => writer.WriteLine(line), reader.ReadLine);
            meas.Initialize();
            UseMeasurement(meas);
        }

        internal void UseMeasurement(SweptAcpMeas meas)
        {
            m_meas = meas;
            // A fresh measurement starts with no preset offset recorded, matching the
            // CenterFrequency it arrives with.
            m_centerFreqOffset_Hz = 0;
            propertyGrid.SelectedObject = meas;
            measurementPanel.Enabled = true;
        }

        /// <summary>
        /// Copies a channel layout of ModulationSetups or TdLteModulationSetups into the measurement.
        /// The centre moves by centerFreqOffset_Hz from the carrier, however often a preset is chosen.
        /// </summary>
        internal void LoadChannelSetup(double[] bandwidth_Hz, double[] offsetFreq_Hz, bool[] useRrcFilter,
                                       double resolutionBandwidth_Hz, double centerFreqOffset_Hz = 0)
        {
            m_meas.Bandwidth = bandwidth_Hz;
            m_meas.OffsetFrequency = offsetFreq_Hz;
            // One entry per channel: true selects the RRC filter and false selects IBW.
            m_meas.FilterType = useRrcFilter.Select(useRrc => useRrc ? FilterTypeChoices.RRC : FilterTypeChoices.IBW).ToArray();
            // The same alpha of 0.22 is given to every channel, including those that use IBW.
            m_meas.FilterAlpha = Enumerable.Repeat(0.22, useRrcFilter.Length).ToArray();
            m_meas.ResolutionBW = resolutionBandwidth_Hz;
            // Moves by the change of offset only, for example from 1e9 Hz with offset 0 to 1.005e9
            // Hz for an offset of 5e6, then to 0.998e9 Hz for -2e6, because 5e6 is taken back
            // first; a ModulationSetups preset passes 0 and returns to the carrier.
            m_meas.CenterFrequency += centerFreqOffset_Hz - m_centerFreqOffset_Hz;
            m_centerFreqOffset_Hz = centerFreqOffset_Hz;
            // The grid is refreshed because these properties were changed in code rather than
            // through the grid.
            propertyGrid.Refresh();
        }

        private void ModulationComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ModulationSetups.GetSetupParameters((ModulationSetups.ModulationFormat)modulationComboBox.SelectedItem,
                out double[] bandwidth_Hz, out double[] offsetFreq_Hz, out bool[] useRrcFilter, out double resolutionBandwidth_Hz);
            LoadChannelSetup(bandwidth_Hz, offsetFreq_Hz, useRrcFilter, resolutionBandwidth_Hz);
        }

        private void RadioStandardComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            TdLteModulationSetups.GetRadioStandardParameters((TdLteModulationSetups.RadioStandard)radioStandardComboBox.SelectedItem,
                (TdLteModulationSetups.Direction)directionComboBox.SelectedItem,
                out double[] bandwidth, out double[] offsetFreq, out bool[] useRrcFilter, out double resolutionBandwidth, out double centerFreqOffset);
            LoadChannelSetup(bandwidth, offsetFreq, useRrcFilter, resolutionBandwidth, centerFreqOffset);
        }

        private void TimeslotComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            TdLteModulationSetups.GetTimeslotParameters((TdLteModulationSetups.Timeslot)timeslotComboBox.SelectedItem,
                out double triggerDelay, out double acquisitionTime);
            // Timeslot and subframe presets write the same two properties, so whichever is chosen
            // last decides the gate.
            SetGating(triggerDelay, acquisitionTime);
        }

        private void SubframeComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            TdLteModulationSetups.GetSubframeParameters((TdLteModulationSetups.Subframe)subframeComboBox.SelectedItem,
                out double triggerDelay, out double acquisitionTime);
            SetGating(triggerDelay, acquisitionTime);
        }

        internal void SetGating(double triggerDelay, double acquisitionTime)
        {
            m_meas.TriggerDelay = triggerDelay;
            m_meas.AcquisitionTime = acquisitionTime;
            propertyGrid.Refresh();
        }

        private void MeasureButton_Click(object sender, EventArgs e)
        {
            // Only the Read call lies between Begin and End, so the elapsed time shown below
            // covers that call and not the drawing.
            Timer timer = Timer.Begin("Read ACP and spectrum");
            m_meas.Read(out double[] channelPower_dBm, out bool adcOverRange, out double spectrumStart, out double spectrumStep, out double[] spectrum_dBm);
            Timer.End();

            // Earlier results are removed first so the list holds just this read's channel powers.
            powerListBox.Items.Clear();
            foreach (double power_dBm in channelPower_dBm)
                powerListBox.Items.Add(string.Format("{0:0.00} dBm", power_dBm));
            // An empty text clears a warning left from an earlier read.
            overRangeLabel.Text = adcOverRange ? "ADC over range" : string.Empty;
            elapsedLabel.Text = string.Format("{0:0.0} ms", timer.ElapsedTime_ms);
            Timer.OutputTimers();

            var points = chart.Series[0].Points;
            points.Clear();
            for (int i = 0; i < spectrum_dBm.Length; ++i)
                points.AddXY(m_meas.CenterFrequency + spectrumStart + i * spectrumStep, spectrum_dBm[i]);
            chart.AutoScaleX();
            chart.AutoScaleY();
            chart.AddMarkerToPeak();
            // Invalidate asks the chart to repaint with the new points and scaling.
            chart.Invalidate();
        }
    }
}
