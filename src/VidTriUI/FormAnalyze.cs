/*
 * Runs a video analysis on the Mercalli service reached through a VidTriMediaServiceComponent and
 * shows its progress. Setting Service derives MercalliService, which subscribes to analysis
 * progress and hands the same service to the information, frame view, magnitude chart and progress
 * controls. On Load a timer starts, and its first tick runs PerformAnalysis with Cancel enabled,
 * then closes the form. Closing the form while the analysis is still running aborts it.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using melveLia.MercalliUI;
using melveLia.Medulla.SDK.Mercalli.MercalliServiceClr;
using melveLia.VidTriUI;
using melveLia.VidTriUI.Properties;
using melveLia.VidTriService;

namespace melveLia.VidTriUI
{
	using Medulla = melveLia.MedullaClr.Medulla;

	/// <summary>
	/// Form for video analyze.
	/// </summary>
	public class FormAnalyze : KryptonForm
	{
		private System.ComponentModel.IContainer components;
		private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
	    private ComponentFactory.Krypton.Toolkit.KryptonPanel contentPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonButton cancelButton;
		private ComponentFactory.Krypton.Toolkit.KryptonGroup infoGroup;
		private AnalyzeProgressControl analyzeProgress;
		private AnalyzeMagnitudeChartControl analyzeMagnitudeChart;
		private AnalyzeViewFrameControl analyzeViewFrame;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel bottomPanel;
		private InformationControl information;
		private System.Windows.Forms.Timer startDelayTimer;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				PrvDispose();
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
			this.contentPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.infoGroup = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
			this.information = new melveLia.MercalliUI.InformationControl();
			this.analyzeProgress = new melveLia.MercalliUI.AnalyzeProgressControl();
			this.analyzeMagnitudeChart = new melveLia.MercalliUI.AnalyzeMagnitudeChartControl();
			this.analyzeViewFrame = new melveLia.MercalliUI.AnalyzeViewFrameControl();
			this.cancelButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.bottomPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.startDelayTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).BeginInit();
			this.contentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.infoGroup.Panel)).BeginInit();
			this.infoGroup.Panel.SuspendLayout();
			this.infoGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.information)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.analyzeMagnitudeChart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.analyzeViewFrame)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonManager
			// 
			this.kryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.NeutralSystemThemeWhite;
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.infoGroup);
			this.contentPanel.Controls.Add(this.analyzeProgress);
			this.contentPanel.Controls.Add(this.analyzeMagnitudeChart);
			this.contentPanel.Controls.Add(this.analyzeViewFrame);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(0, 0);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size(784, 247);
			this.contentPanel.TabIndex = 0;
			// 
			// infoGroup
			// 
			this.infoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.infoGroup.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GroupPanel;
			this.infoGroup.Location = new System.Drawing.Point(12, 12);
			this.infoGroup.Name = "infoGroup";
			// 
			// infoGroup.Panel
			// 
			this.infoGroup.Panel.Controls.Add(this.information);
			this.infoGroup.Size = new System.Drawing.Size(200, 213);
			this.infoGroup.TabIndex = 4;
			// 
			// information
			// 
			this.information.BackColor = System.Drawing.Color.Transparent;
			this.information.Dock = System.Windows.Forms.DockStyle.Fill;
			this.information.Location = new System.Drawing.Point(0, 0);
			this.information.MediaDurationVisible = false;
			this.information.Name = "information";
			this.information.Padding = new System.Windows.Forms.Padding(4);
			this.information.Size = new System.Drawing.Size(198, 211);
			this.information.TabIndex = 0;
			// 
			// analyzeProgress
			// 
			this.analyzeProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.analyzeProgress.Location = new System.Drawing.Point(12, 231);
			this.analyzeProgress.Name = "analyzeProgress";
			this.analyzeProgress.Size = new System.Drawing.Size(759, 10);
			this.analyzeProgress.TabIndex = 3;
			// 
			// analyzeMagnitudeChart
			// 
			this.analyzeMagnitudeChart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.analyzeMagnitudeChart.BackColor = System.Drawing.Color.Transparent;
			this.analyzeMagnitudeChart.Location = new System.Drawing.Point(572, 13);
			this.analyzeMagnitudeChart.Name = "analyzeMagnitudeChart";
			this.analyzeMagnitudeChart.Size = new System.Drawing.Size(200, 212);
			this.analyzeMagnitudeChart.TabIndex = 2;
			// 
			// analyzeViewFrame
			// 
			this.analyzeViewFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.analyzeViewFrame.Location = new System.Drawing.Point(217, 13);
			this.analyzeViewFrame.Name = "analyzeViewFrame";
			this.analyzeViewFrame.Size = new System.Drawing.Size(349, 212);
			this.analyzeViewFrame.TabIndex = 1;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.AutoSize = true;
			this.cancelButton.Location = new System.Drawing.Point(662, 19);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(110, 24);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Values.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.cancelButton);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 247);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(784, 55);
			this.bottomPanel.TabIndex = 5;
			// 
			// startDelayTimer
			// 
			this.startDelayTimer.Tick += new System.EventHandler(this.startDelayTimer_Tick);
			// 
			// FormAnalyze
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 302);
			this.ControlBox = false;
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.bottomPanel);
			this.Name = "FormAnalyze";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.StateCommon.Border.Color1 = System.Drawing.Color.LightSeaGreen;
			this.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
			this.StateCommon.Border.Width = 2;
			this.StateCommon.Header.Back.Color1 = System.Drawing.Color.LightSeaGreen;
			this.Text = "-";
			this.Load += new System.EventHandler(this.FormAnalyze_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAnalyze_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).EndInit();
			this.contentPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.infoGroup.Panel)).EndInit();
			this.infoGroup.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.infoGroup)).EndInit();
			this.infoGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.information)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.analyzeMagnitudeChart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.analyzeViewFrame)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
			this.bottomPanel.ResumeLayout(false);
			this.bottomPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public FormAnalyze()
		{
			InitializeComponent();

			cancelButton.Values.Text = Localize.Button_Cancel_689B830B3168400789A26FCD30F786E5;
			Text = Localize.Title_VideoAnalyzing_E5224847DA5A48ECA30B1EC4632B065B;
		}

		private void PrvDispose()
		{
			// Clearing both properties unsubscribes the progress handler and detaches the child
			// controls.
			Service = null;
			MercalliService = null;
		}

		private VidTriMediaServiceComponent mService = null;

		/// <summary>
		/// Media service component.
		/// </summary>
		[Category("Linking")]
		[DefaultValue(typeof(VidTriMediaServiceComponent), "null")]
		public VidTriMediaServiceComponent Service {
			[DebuggerStepThrough]
			get { return mService; }
			set {
				if (mService != value) {
					// The old Mercalli service is detached first, so a null Service leaves
					// MercalliService null as well.
					MercalliService = null;

					mService = value;

					if (mService != null) {
						MercalliService = Service.MercalliMediaService;
					}
				}
			}
		}

		private MercalliMediaServiceComponent mMercalliService = null;

		/// <summary>
		/// Media service component.
		/// </summary>
		[Category("Linking")]
		[DefaultValue(typeof(VidTriMediaServiceComponent), "null")]
		public MercalliMediaServiceComponent MercalliService {
			[DebuggerStepThrough]
			get { return mMercalliService; }
			set {
				if (mMercalliService != value) {
					if (mMercalliService != null) {
						mMercalliService.AnalyzingProgressChanged -= mMercalliService_AnalyzingProgressChanged;
					}

					mMercalliService = value;

					if (mMercalliService != null) {
						mMercalliService.AnalyzingProgressChanged += mMercalliService_AnalyzingProgressChanged;
					}

					// Each child control follows the same service, including null.
					information.Service = value;
					analyzeViewFrame.Service = value;
					analyzeMagnitudeChart.Service = value;
					analyzeProgress.Service = value;
				}
			}
		}

		private void mMercalliService_AnalyzingProgressChanged(object sender, EventArgs e)
		{
			// Progress is a fraction, e.g. 0.437 shows as 43% in the caption because the int cast
			// truncates.
			Text = string.Format("{0}% - {1}", (int)(100 * mMercalliService.AnalyzingProgress), Localize.Title_VideoAnalyzing_E5224847DA5A48ECA30B1EC4632B065B);
		}

		private void FormAnalyze_Load(object sender, EventArgs e)
		{
			Medulla.VerboseEvent("FormAnalyze::FormAnalyze_Load");

			// Cancel stays disabled until the analysis starts, and without a Service no analysis
			// is started at all.
			cancelButton.Enabled = false;
			if (Service != null) {
				startDelayTimer.Start();
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Medulla.VerboseEvent("FormAnalyze::cancelButton_Click");

			if (MercalliService != null) {
				// Disabled before aborting so that further clicks do not abort again.
				cancelButton.Enabled = false;
				MercalliService.AbortAnalyze();
			}
		}

		private void startDelayTimer_Tick(object sender, EventArgs e)
		{
			Medulla.VerboseEvent("FormAnalyze::startDelayTimer_Tick");

			// Stopped first so the tick acts only once; the analysis then runs from the message
			// loop after Load has returned.
			startDelayTimer.Stop();

			// Cancel is usable only while PerformAnalysis is running, and the form closes as soon
			// as that call returns.
			cancelButton.Enabled = true;
			MercalliService.PerformAnalysis();
			cancelButton.Enabled = false;

			Close();
		}

		private void FormAnalyze_FormClosing(object sender, FormClosingEventArgs e)
		{
			Medulla.VerboseEvent("FormAnalyze::FormAnalyze_FormClosing");

			// Closing while an analysis is still in progress aborts it rather than leaving it
			// running.
			if (Service != null && MercalliService.Analyzing) {
				MercalliService.AbortAnalyze();
			}
		}
	}
}
