namespace Keysight.SA.FastPower
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                m_client?.Close();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.topPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.addressTextBox = new System.Windows.Forms.TextBox();
            this.connectButton = new System.Windows.Forms.Button();
            this.measurementPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.modulationLabel = new System.Windows.Forms.Label();
            this.modulationComboBox = new System.Windows.Forms.ComboBox();
            this.tdLteLabel = new System.Windows.Forms.Label();
            this.radioStandardComboBox = new System.Windows.Forms.ComboBox();
            this.directionComboBox = new System.Windows.Forms.ComboBox();
            this.timeslotLabel = new System.Windows.Forms.Label();
            this.timeslotComboBox = new System.Windows.Forms.ComboBox();
            this.subframeLabel = new System.Windows.Forms.Label();
            this.subframeComboBox = new System.Windows.Forms.ComboBox();
            this.measureButton = new System.Windows.Forms.Button();
            this.elapsedLabel = new System.Windows.Forms.Label();
            this.overRangeLabel = new System.Windows.Forms.Label();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.powerListBox = new System.Windows.Forms.ListBox();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.topPanel.SuspendLayout();
            this.measurementPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // topPanel
            //
            this.topPanel.AutoSize = true;
            this.topPanel.Controls.Add(this.addressTextBox);
            this.topPanel.Controls.Add(this.connectButton);
            this.topPanel.Controls.Add(this.measurementPanel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            //
            // addressTextBox
            //
            this.addressTextBox.Text = "localhost:5025";
            this.addressTextBox.Width = 140;
            //
            // connectButton
            //
            this.connectButton.Text = "Connect";
            this.connectButton.Click += new System.EventHandler(this.ConnectButton_Click);
            //
            // measurementPanel
            //
            this.measurementPanel.AutoSize = true;
            this.measurementPanel.Controls.Add(this.modulationLabel);
            this.measurementPanel.Controls.Add(this.modulationComboBox);
            this.measurementPanel.Controls.Add(this.tdLteLabel);
            this.measurementPanel.Controls.Add(this.radioStandardComboBox);
            this.measurementPanel.Controls.Add(this.directionComboBox);
            this.measurementPanel.Controls.Add(this.timeslotLabel);
            this.measurementPanel.Controls.Add(this.timeslotComboBox);
            this.measurementPanel.Controls.Add(this.subframeLabel);
            this.measurementPanel.Controls.Add(this.subframeComboBox);
            this.measurementPanel.Controls.Add(this.measureButton);
            this.measurementPanel.Controls.Add(this.elapsedLabel);
            this.measurementPanel.Controls.Add(this.overRangeLabel);
            this.measurementPanel.Enabled = false;
            //
            // modulationLabel
            //
            this.modulationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.modulationLabel.AutoSize = true;
            this.modulationLabel.Text = "Format";
            //
            // modulationComboBox
            //
            this.modulationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modulationComboBox.SelectionChangeCommitted += new System.EventHandler(this.ModulationComboBox_SelectionChangeCommitted);
            //
            // tdLteLabel
            //
            this.tdLteLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tdLteLabel.AutoSize = true;
            this.tdLteLabel.Text = "TD-LTE";
            //
            // radioStandardComboBox
            //
            this.radioStandardComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.radioStandardComboBox.Width = 160;
            this.radioStandardComboBox.SelectionChangeCommitted += new System.EventHandler(this.RadioStandardComboBox_SelectionChangeCommitted);
            //
            // directionComboBox
            //
            this.directionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.directionComboBox.SelectionChangeCommitted += new System.EventHandler(this.RadioStandardComboBox_SelectionChangeCommitted);
            //
            // timeslotLabel
            //
            this.timeslotLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.timeslotLabel.AutoSize = true;
            this.timeslotLabel.Text = "Timeslot";
            //
            // timeslotComboBox
            //
            this.timeslotComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeslotComboBox.Width = 80;
            this.timeslotComboBox.SelectionChangeCommitted += new System.EventHandler(this.TimeslotComboBox_SelectionChangeCommitted);
            //
            // subframeLabel
            //
            this.subframeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.subframeLabel.AutoSize = true;
            this.subframeLabel.Text = "Subframe";
            //
            // subframeComboBox
            //
            this.subframeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.subframeComboBox.Width = 60;
            this.subframeComboBox.SelectionChangeCommitted += new System.EventHandler(this.SubframeComboBox_SelectionChangeCommitted);
            //
            // measureButton
            //
            this.measureButton.Text = "Measure";
            this.measureButton.Click += new System.EventHandler(this.MeasureButton_Click);
            //
            // elapsedLabel
            //
            this.elapsedLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.elapsedLabel.AutoSize = true;
            //
            // overRangeLabel
            //
            this.overRangeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.overRangeLabel.AutoSize = true;
            this.overRangeLabel.ForeColor = System.Drawing.Color.Red;
            //
            // propertyGrid
            //
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Left;
            this.propertyGrid.Width = 320;
            //
            // powerListBox
            //
            this.powerListBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.powerListBox.Width = 140;
            //
            // chart
            //
            this.chart.ChartAreas.Add(chartArea1);
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            this.chart.Series.Add(series1);
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(1200, 640);
            this.Controls.Add(this.chart);
            this.Controls.Add(this.powerListBox);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.topPanel);
            this.Text = "FastPower: swept ACP";
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.measurementPanel.ResumeLayout(false);
            this.measurementPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel topPanel;
        private System.Windows.Forms.TextBox addressTextBox;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.FlowLayoutPanel measurementPanel;
        private System.Windows.Forms.Label modulationLabel;
        private System.Windows.Forms.ComboBox modulationComboBox;
        private System.Windows.Forms.Label tdLteLabel;
        private System.Windows.Forms.ComboBox radioStandardComboBox;
        private System.Windows.Forms.ComboBox directionComboBox;
        private System.Windows.Forms.Label timeslotLabel;
        private System.Windows.Forms.ComboBox timeslotComboBox;
        private System.Windows.Forms.Label subframeLabel;
        private System.Windows.Forms.ComboBox subframeComboBox;
        private System.Windows.Forms.Button measureButton;
        private System.Windows.Forms.Label elapsedLabel;
        private System.Windows.Forms.Label overRangeLabel;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ListBox powerListBox;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
    }
}
