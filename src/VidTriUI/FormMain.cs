using System;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using melveLia.MedullaClr.MediaClr.Service;
using melveLia.VidTriService;

namespace melveLia.VidTriUI
{
	using Medulla = melveLia.MedullaClr.Medulla;

	/// <summary>
	/// The main window: opens a clip and joins the ruler, time codes, colour sliders, looks gallery and dialogs on it.
	/// </summary>
	public class FormMain : KryptonForm
	{
		public FormMain()
		{
			InitializeComponent();

			overlayButton.CommentText = Localize.Title_PurchaseFullVersion_2343FD030C87485CB8E23D3C5EF03CD3;
			overlayButton.ButtonText = Localize.Info_EnterSerialNumber_D0D7E62D3DF6438585AB34A6F13DE2D5;
			// The overlay shows only while CheckLiz returns false. It is checked again after the
			// unlock dialog.
			overlayButton.Visible = !VidTriMediaServiceComponent.CheckLiz();
			cutInLabel.Values.Text = Localize.Status_CutIn_21D24A5643A749AA8D99F25D0490445B;
			cutOutLabel.Values.Text = Localize.Status_CutOut_788B2384E756456480D5579D4236E5EA;

			vidTriService.Looks.Add(new VidTriLook("Neutral", "Standard", 0, 0, 0, 0));
			vidTriService.Looks.Add(new VidTriLook("Vivid", "Standard", 0.2f, 0.05f, 0.4f, 0));
			vidTriService.Looks.Add(new VidTriLook("Soft", "Standard", -0.25f, 0.1f, -0.3f, 0));
			// The Warm and Cold looks use the same localized names as the white-balance slider's
			// end labels.
			vidTriService.Looks.Add(new VidTriLook(Localize.Title_LooksWarm_A044758B04964CCA9E0062519812D0C5, "Colour", 0, 0, 0.1f, 0.5f));
			vidTriService.Looks.Add(new VidTriLook(Localize.Title_LooksCold_2FA2B119B10E4353A0EBB2F67B945FF4, "Colour", 0, 0, 0, -0.5f));
		}

		/// <summary>
		/// Opens a .y4m clip; a file that can't be read gives a message.
		/// </summary>
		public void OpenClip(string fileName)
		{
			Medulla.VerboseEvent("FormMain::OpenClip " + fileName);
			try
			{
				// Processing, Analyze and Export are switched on only after Open succeeds. If Open
				// throws, the controls keep their earlier state and a message is shown.
				mediaProperty.Open(fileName);
				// Sliders bound to this service follow ProcessingEnabled through its change event.
				vidTriService.ProcessingEnabled = true;
				analyzeButton.Enabled = true;
				exportButton.Enabled = true;
				Text = "VidTri - " + System.IO.Path.GetFileName(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Localize.Title_Error_7866AE3950D24762939DF1163877635E, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void openButton_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				OpenClip(openFileDialog.FileName);
			}
		}

		private void analyzeButton_Click(object sender, EventArgs e)
		{
			// Disposing the form clears its Service, which unhooks its progress handler from the
			// analysis service.
			using (FormAnalyze form = new FormAnalyze())
			{
				form.Service = vidTriService;
				form.ShowDialog(this);
			}
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				using (FormTranscode form = new FormTranscode())
				{
					// the export reads the open clip frame by frame: no other clip, export or analysis meanwhile
					contentPanel.Enabled = false;
					try
					{
						transcodeService.Transcode(mediaProperty, saveFileDialog.FileName, form, this);
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, Localize.Title_Error_7866AE3950D24762939DF1163877635E, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						// Runs after success or error, so the window never stays locked after an
						// export.
						contentPanel.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// The overlay button's Click is wired here as well.
		/// </summary>
		private void unlockButton_Click(object sender, EventArgs e)
		{
			using (FormUnlock form = new FormUnlock())
			{
				form.LoadConfigFrom("Unlock.xml");
				form.ShowDialog(this);
			}
			// Checked again whatever the dialog returned.
			overlayButton.Visible = !VidTriMediaServiceComponent.CheckLiz();
		}

		private void aboutButton_Click(object sender, EventArgs e)
		{
			using (FormAbout form = new FormAbout())
			{
				form.ShowDialog(this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private MediaPropertyComponent mediaProperty;
		private VidTriMediaServiceComponent vidTriService;
		private MediaTranscodeServiceComponent transcodeService;
		private KryptonTrackingController trackingController;
		private LooksGalleryGear looksGalleryGear;
		private KryptonPanel contentPanel;
		private KryptonButton openButton;
		private KryptonButton analyzeButton;
		private KryptonButton exportButton;
		private KryptonButton unlockButton;
		private KryptonButton aboutButton;
		private TimeRulerControl timeRuler;
		private TimeCodeEditControl needleTimeCode;
		private KryptonLabel cutInLabel;
		private TimeCodeEditControl cutInTimeCode;
		private KryptonLabel cutOutLabel;
		private TimeCodeEditControl cutOutTimeCode;
		private GroupedFilterCBSSliderControl contrastSlider;
		private GroupedFilterCBSSliderControl brightnessSlider;
		private GroupedFilterCBSSliderControl saturationSlider;
		private GroupedFilterCBSSliderControl whiteBalanceSlider;
		private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupGallery looksGallery;
		private OverlayButtonControl overlayButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mediaProperty = new melveLia.MedullaClr.MediaClr.Service.MediaPropertyComponent(this.components);
			this.vidTriService = new melveLia.VidTriService.VidTriMediaServiceComponent(this.components);
			this.transcodeService = new melveLia.MedullaClr.MediaClr.Service.MediaTranscodeServiceComponent(this.components);
			this.trackingController = new ComponentFactory.Krypton.Toolkit.KryptonTrackingController();
			this.looksGalleryGear = new melveLia.VidTriUI.LooksGalleryGear(this.components);
			this.contentPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.openButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.analyzeButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.exportButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.unlockButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.aboutButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.timeRuler = new melveLia.VidTriUI.TimeRulerControl();
			this.needleTimeCode = new melveLia.VidTriUI.TimeCodeEditControl();
			this.cutInLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.cutInTimeCode = new melveLia.VidTriUI.TimeCodeEditControl();
			this.cutOutLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.cutOutTimeCode = new melveLia.VidTriUI.TimeCodeEditControl();
			this.contrastSlider = new melveLia.VidTriUI.GroupedFilterCBSSliderControl();
			this.brightnessSlider = new melveLia.VidTriUI.GroupedFilterCBSSliderControl();
			this.saturationSlider = new melveLia.VidTriUI.GroupedFilterCBSSliderControl();
			this.whiteBalanceSlider = new melveLia.VidTriUI.GroupedFilterCBSSliderControl();
			this.looksGallery = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupGallery();
			this.overlayButton = new melveLia.VidTriUI.OverlayButtonControl();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.looksGalleryGear)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).BeginInit();
			this.contentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeRuler)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.needleTimeCode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cutInTimeCode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cutOutTimeCode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastSlider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.brightnessSlider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.saturationSlider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.whiteBalanceSlider)).BeginInit();
			this.SuspendLayout();
			// 
			// vidTriService
			// 
			this.vidTriService.MediaProperty = this.mediaProperty;
			// 
			// looksGalleryGear
			// 
			this.looksGalleryGear.RibbonGroupGallery = this.looksGallery;
			this.looksGalleryGear.Service = this.vidTriService;
			this.looksGalleryGear.TrackingController = this.trackingController;
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.openButton);
			this.contentPanel.Controls.Add(this.analyzeButton);
			this.contentPanel.Controls.Add(this.exportButton);
			this.contentPanel.Controls.Add(this.unlockButton);
			this.contentPanel.Controls.Add(this.aboutButton);
			this.contentPanel.Controls.Add(this.timeRuler);
			this.contentPanel.Controls.Add(this.needleTimeCode);
			this.contentPanel.Controls.Add(this.cutInLabel);
			this.contentPanel.Controls.Add(this.cutInTimeCode);
			this.contentPanel.Controls.Add(this.cutOutLabel);
			this.contentPanel.Controls.Add(this.cutOutTimeCode);
			this.contentPanel.Controls.Add(this.contrastSlider);
			this.contentPanel.Controls.Add(this.brightnessSlider);
			this.contentPanel.Controls.Add(this.saturationSlider);
			this.contentPanel.Controls.Add(this.whiteBalanceSlider);
			this.contentPanel.Controls.Add(this.looksGallery);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(0, 0);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size(784, 470);
			this.contentPanel.TabIndex = 0;
			// 
			// openButton
			// 
			this.openButton.Location = new System.Drawing.Point(12, 12);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(90, 28);
			this.openButton.TabIndex = 0;
			this.openButton.Values.Text = "Open...";
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// analyzeButton
			// 
			this.analyzeButton.Enabled = false;
			this.analyzeButton.Location = new System.Drawing.Point(108, 12);
			this.analyzeButton.Name = "analyzeButton";
			this.analyzeButton.Size = new System.Drawing.Size(90, 28);
			this.analyzeButton.TabIndex = 1;
			this.analyzeButton.Values.Text = "Analyze";
			this.analyzeButton.Click += new System.EventHandler(this.analyzeButton_Click);
			// 
			// exportButton
			// 
			this.exportButton.Enabled = false;
			this.exportButton.Location = new System.Drawing.Point(204, 12);
			this.exportButton.Name = "exportButton";
			this.exportButton.Size = new System.Drawing.Size(90, 28);
			this.exportButton.TabIndex = 2;
			this.exportButton.Values.Text = "Export...";
			this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// unlockButton
			// 
			this.unlockButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.unlockButton.Location = new System.Drawing.Point(586, 12);
			this.unlockButton.Name = "unlockButton";
			this.unlockButton.Size = new System.Drawing.Size(90, 28);
			this.unlockButton.TabIndex = 3;
			this.unlockButton.Values.Text = "Unlock...";
			this.unlockButton.Click += new System.EventHandler(this.unlockButton_Click);
			// 
			// aboutButton
			// 
			this.aboutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.aboutButton.Location = new System.Drawing.Point(682, 12);
			this.aboutButton.Name = "aboutButton";
			this.aboutButton.Size = new System.Drawing.Size(90, 28);
			this.aboutButton.TabIndex = 4;
			this.aboutButton.Values.Text = "About";
			this.aboutButton.Click += new System.EventHandler(this.aboutButton_Click);
			// 
			// timeRuler
			// 
			this.timeRuler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.timeRuler.Location = new System.Drawing.Point(12, 52);
			this.timeRuler.MediaProperty = this.mediaProperty;
			this.timeRuler.Name = "timeRuler";
			this.timeRuler.Size = new System.Drawing.Size(760, 72);
			this.timeRuler.TabIndex = 5;
			// 
			// needleTimeCode
			// 
			this.needleTimeCode.Location = new System.Drawing.Point(12, 132);
			this.needleTimeCode.MediaProperty = this.mediaProperty;
			this.needleTimeCode.Name = "needleTimeCode";
			this.needleTimeCode.TabIndex = 6;
			this.needleTimeCode.ValueBase = melveLia.VidTriUI.TimeCodeEditControl.TimeValueBase.Needle;
			// 
			// cutInLabel
			// 
			this.cutInLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cutInLabel.Location = new System.Drawing.Point(410, 135);
			this.cutInLabel.Name = "cutInLabel";
			this.cutInLabel.Values.Text = "In";
			// 
			// cutInTimeCode
			// 
			this.cutInTimeCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cutInTimeCode.Location = new System.Drawing.Point(500, 132);
			this.cutInTimeCode.MediaProperty = this.mediaProperty;
			this.cutInTimeCode.Name = "cutInTimeCode";
			this.cutInTimeCode.TabIndex = 7;
			this.cutInTimeCode.ValueBase = melveLia.VidTriUI.TimeCodeEditControl.TimeValueBase.CutIn;
			// 
			// cutOutLabel
			// 
			this.cutOutLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cutOutLabel.Location = new System.Drawing.Point(590, 135);
			this.cutOutLabel.Name = "cutOutLabel";
			this.cutOutLabel.Values.Text = "Out";
			// 
			// cutOutTimeCode
			// 
			this.cutOutTimeCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cutOutTimeCode.Location = new System.Drawing.Point(680, 132);
			this.cutOutTimeCode.MediaProperty = this.mediaProperty;
			this.cutOutTimeCode.Name = "cutOutTimeCode";
			this.cutOutTimeCode.TabIndex = 8;
			this.cutOutTimeCode.ValueBase = melveLia.VidTriUI.TimeCodeEditControl.TimeValueBase.CutOut;
			// 
			// contrastSlider
			// 
			this.contrastSlider.LabelText = "Contrast";
			this.contrastSlider.Location = new System.Drawing.Point(12, 172);
			this.contrastSlider.Name = "contrastSlider";
			this.contrastSlider.Parameter = melveLia.VidTriUI.FilterCBSSliderControl.ParameterType.Contrast;
			this.contrastSlider.Service = this.vidTriService;
			this.contrastSlider.Size = new System.Drawing.Size(182, 76);
			this.contrastSlider.TabIndex = 9;
			// 
			// brightnessSlider
			// 
			this.brightnessSlider.LabelText = "Brightness";
			this.brightnessSlider.Location = new System.Drawing.Point(204, 172);
			this.brightnessSlider.Name = "brightnessSlider";
			this.brightnessSlider.Parameter = melveLia.VidTriUI.FilterCBSSliderControl.ParameterType.Brightness;
			this.brightnessSlider.Service = this.vidTriService;
			this.brightnessSlider.Size = new System.Drawing.Size(182, 76);
			this.brightnessSlider.TabIndex = 10;
			// 
			// saturationSlider
			// 
			this.saturationSlider.LabelText = "Saturation";
			this.saturationSlider.Location = new System.Drawing.Point(396, 172);
			this.saturationSlider.Name = "saturationSlider";
			this.saturationSlider.Parameter = melveLia.VidTriUI.FilterCBSSliderControl.ParameterType.Saturation;
			this.saturationSlider.Service = this.vidTriService;
			this.saturationSlider.Size = new System.Drawing.Size(182, 76);
			this.saturationSlider.TabIndex = 11;
			// 
			// whiteBalanceSlider
			// 
			this.whiteBalanceSlider.LabelText = "White Balance";
			this.whiteBalanceSlider.Location = new System.Drawing.Point(588, 172);
			this.whiteBalanceSlider.Name = "whiteBalanceSlider";
			this.whiteBalanceSlider.Parameter = melveLia.VidTriUI.FilterCBSSliderControl.ParameterType.WhiteBalance;
			this.whiteBalanceSlider.Service = this.vidTriService;
			this.whiteBalanceSlider.Size = new System.Drawing.Size(182, 76);
			this.whiteBalanceSlider.TabIndex = 12;
			// 
			// looksGallery
			// 
			this.looksGallery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.looksGallery.Location = new System.Drawing.Point(12, 260);
			this.looksGallery.Name = "looksGallery";
			this.looksGallery.Size = new System.Drawing.Size(760, 198);
			this.looksGallery.TabIndex = 13;
			this.looksGallery.TrackingController = this.trackingController;
			// 
			// overlayButton
			// 
			this.overlayButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.overlayButton.Name = "overlayButton";
			this.overlayButton.TabIndex = 1;
			this.overlayButton.Click += new System.EventHandler(this.unlockButton_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "YUV4MPEG2 (*.y4m)|*.y4m|*.*|*.*";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "y4m";
			this.saveFileDialog.Filter = "YUV4MPEG2 (*.y4m)|*.y4m";
			// 
			// FormMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(784, 470);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.overlayButton);
			this.MinimumSize = new System.Drawing.Size(640, 400);
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VidTri";
			((System.ComponentModel.ISupportInitialize)(this.looksGalleryGear)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timeRuler)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.needleTimeCode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cutInTimeCode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cutOutTimeCode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastSlider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.brightnessSlider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.saturationSlider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.whiteBalanceSlider)).EndInit();
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
