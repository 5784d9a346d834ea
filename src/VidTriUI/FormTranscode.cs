/*
 * Shows the progress of a transcoding service in a small window and lets the user stop it.
 * Assigning MediaTranscodeService subscribes the form to the service's ProgressChanged and
 * StatusChanged events. A progress event refreshes only the two bars and the title. A status event
 * also refreshes the file name, the cancel button and whether the bars and processing-type label
 * are shown. On Load the form centers on its owner and runs all four update methods once, so it
 * shows the current state before any event arrives. A close request while the service is Running
 * stops the service and is refused.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;
using melveLia.MedullaClr.MediaClr.Service;
using melveLia.MedullaClr.MediaClr.FormControls;

namespace melveLia.VidTriUI
{
	/// <summary>
	/// Shows the progress of a transcoding process and lets the user cancel it.
	/// </summary>
	public class FormTranscode : KryptonForm, IMediaTranscodeProgressForm
	{
		/// <summary>
		/// Backing field for MediaTranscodeService; assign it only through the property so the
		/// event handlers stay attached to exactly the current service.
		/// </summary>
		MediaTranscodeServiceComponent	mMediaTranscodeService	= null;

		/// <summary>
		/// Constructs the Form and initializes all necessary members.
		/// </summary>
		public FormTranscode()
		{
			//-Initialize GUI with Visual Studio Designer
			InitializeComponent();

			Text = Localize.Title_ExportMedia_727B66BDE3A840EDBB4D7055384B8828;

			// The designer's English captions are replaced by localized texts, and the colon is
			// appended here in code.
			fileNameLabel.Values.Text = Localize.Status_Name_74E685E5FD30470B8B4C37CFDF601CBD + ":";
			pathLabel.Values.Text = Localize.Status_Folder_F10E4751974C49B2A8B89C7C1120799A + ":";

			cancelButton.Values.Text = Localize.Button_Cancel_689B830B3168400789A26FCD30F786E5;
		}

		/// <summary>
		/// Disposes Form.
		/// </summary>
		private void PrvDispose()
		{
			// Going through the property detaches both event handlers, so the service no longer
			// calls into this form's disposed controls.
			MediaTranscodeService = null;
		}

		/// <summary>
		/// Gets or sets an associated MediaTranscodeService
		/// </summary>
		[Category("Linking"), DefaultValue(typeof(MediaTranscodeServiceComponent), "null")]
		public MediaTranscodeServiceComponent MediaTranscodeService
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return mMediaTranscodeService; }
			set
			{
				// Assigning the same instance does nothing; otherwise the handlers move from the
				// old service to the new one, and assigning null only detaches.
				if (mMediaTranscodeService != value)
				{
					if (mMediaTranscodeService != null)
					{
						// Removing with a new delegate instance works because delegate removal
						// matches on target and method, not on reference.
						mMediaTranscodeService.ProgressChanged -= new EventHandler(mMediaTranscodeService_ProgressChanged);
						mMediaTranscodeService.StatusChanged -= new EventHandler(mMediaTranscodeService_StatusChanged);
					}

					mMediaTranscodeService = value;

					if (mMediaTranscodeService != null)
					{
						mMediaTranscodeService.ProgressChanged += new EventHandler(mMediaTranscodeService_ProgressChanged);
						mMediaTranscodeService.StatusChanged += new EventHandler(mMediaTranscodeService_StatusChanged);
					}
				}
			}
		}

		/// <summary>
		/// Called when the assigned MediaTranscodeServiceComponent signalized the status change.
		/// </summary>
		/// <param name="sender">MediaTranscodeServiceComponent</param>
		/// <param name="e">transcoding status has changed</param>
		private void mMediaTranscodeService_StatusChanged(object sender, EventArgs e)
		{
			// UpdateProgress runs before UpdateProgressType: when Running it sets Blocks style and
			// values, and UpdateProgressType then makes the bars visible.
			UpdateFileName();
			UpdateProgress();
			UpdateCancelButton();
			UpdateProgressType();
		}

		/// <summary>
		/// Called when the current progress was changed by the MediaTranscodeServiceComponent.
		/// </summary>
		/// <param name="sender">MediaTranscodeServiceComponent</param>
		/// <param name="e">transcoding progress has changed</param>
		private void mMediaTranscodeService_ProgressChanged(object sender, EventArgs e)
		{
			// The file name and cancel button change only on status events; progress events touch
			// just the bars and title.
			UpdateProgress();
		}

		#region displaying

		/// <summary>
		/// Shows the Form with defined owner Form.
		/// </summary>
		/// <param name="parentForm">Form - here you have to specify your parent form</param>
		public void Show(Form parentForm)
		{
			// The cast selects the base Form.Show(IWin32Window) overload instead of calling this
			// method again.
			Show((IWin32Window)parentForm);
		}

		/// <summary>
		/// Updates a background file name if the desired file name has changed.
		/// </summary>
		private void UpdateFileName()
		{
			if (MediaTranscodeService != null)
			{
				// With no target clip both labels are cleared rather than keeping the previous
				// clip's name.
				if (MediaTranscodeService.CurrentTranscodingTargetClip == null)
				{
					filenameText.Text = "";
					pathText.Text = "";
				}
				else
				{
					// For a target file "C:\out\clip.avi" this shows "clip.avi" as the name and
					// "C:\out" as the folder.
					filenameText.Text = System.IO.Path.GetFileName(MediaTranscodeService.CurrentTranscodingTargetClip.FileName);
					pathText.Text = System.IO.Path.GetDirectoryName(MediaTranscodeService.CurrentTranscodingTargetClip.FileName);
				}

				// Refresh repaints the labels immediately instead of waiting for the next paint
				// message.
				filenameText.Refresh();
				pathText.Refresh();
			}
		}

		/// <summary>
		/// Updates the kind of current progress.
		/// </summary>
		private void UpdateProgressType()
		{
			if (MediaTranscodeService != null)
			{
				MediaTranscodeServiceComponent.ProcessStatus processStatus = MediaTranscodeService.CurrentStatus;

				if (processStatus == MediaTranscodeServiceComponent.ProcessStatus.Running)
				{
					localProgressBar.Visible = true;
					totalProgressBar.Visible = true;
					processingTypeLabel.Visible = true;


					switch(MediaTranscodeService.CurrentProcessingType)
					{
						// Any processing type other than Transcode or Analysis leaves the label
						// blank.
						default:
						{
							processingTypeLabel.Text = "";
						}
						break;
						
						case MediaTranscodeServiceComponent.ProcessingType.Transcode:
						{
							processingTypeLabel.Text = Localize.Status_ExportMedia_3B622E3FB8734652BFFB2BAFD69EACDA;
						}
						break;
						
						case MediaTranscodeServiceComponent.ProcessingType.Analysis:
						{
							processingTypeLabel.Text = Localize.Status_VideoAnalyzing_BDEC8EF99B7C4C53A760944491AE002B;
						}
						break;
					}
				}
				else
				{
					// Outside Running the total bar goes back to Marquee and all progress widgets
					// are hidden; UpdateProgress switches it to Blocks again on the next Running
					// status.
					totalProgressBar.Style = ProgressBarStyle.Marquee;

					localProgressBar.Visible = false;
					totalProgressBar.Visible = false;
					processingTypeLabel.Visible = false;
				}

				totalProgressBar.Refresh();
				localProgressBar.Refresh();
			}
		}

		/// <summary>
		/// Updates the current progress bar.
		/// </summary>
		private void UpdateProgress()
		{
			if (MediaTranscodeService != null)
			{
				MediaTranscodeServiceComponent.ProcessStatus processStatus = MediaTranscodeService.CurrentStatus;

				if (processStatus == MediaTranscodeServiceComponent.ProcessStatus.Running)
				{
					totalProgressBar.Style = ProgressBarStyle.Blocks;
					// ProgressTotal is scaled as a fraction against the designer's Maximum of
					// 1000, e.g. 0.4567 gives 456. A fraction outside 0 to 1 gives a value the
					// ProgressBar rejects with an exception.
					totalProgressBar.Value = (int)(MediaTranscodeService.ProgressTotal * totalProgressBar.Maximum);

					localProgressBar.Style = ProgressBarStyle.Blocks;
					localProgressBar.Value = (int)(MediaTranscodeService.ProgressLocal * localProgressBar.Maximum);
															
					// With ProgressTotal 0.4567 the title reads "45.67% - " followed by the
					// localized export title.
					this.Text = string.Format("{0:0.00}% - {1}", MediaTranscodeService.ProgressTotal * 100.0f, Localize.Title_ExportMedia_727B66BDE3A840EDBB4D7055384B8828);
				}
				else
				{
					totalProgressBar.Style = ProgressBarStyle.Marquee;

					// When not running the title loses its percentage prefix.
					this.Text = Localize.Title_ExportMedia_727B66BDE3A840EDBB4D7055384B8828;
				}

				totalProgressBar.Refresh();
				localProgressBar.Refresh();	
			}
		}

		/// <summary>
		/// Updates the cancel button - is button enabled?
		/// </summary>
		private void UpdateCancelButton()
		{
			if (MediaTranscodeService != null)
			{
				MediaTranscodeServiceComponent.ProcessStatus processStatus = MediaTranscodeService.CurrentStatus;

				// The button is enabled only while Running, the same condition cancelButton_Click
				// checks before stopping.
				if (processStatus == MediaTranscodeServiceComponent.ProcessStatus.Running)
				{
					cancelButton.Enabled = true;
				}
				else
				{
					cancelButton.Enabled = false;
				}

				cancelButton.Refresh();
			}
		}

		#endregion displaying

		/// <summary>
		/// Sets position to owner's Form middle position.
		/// </summary>
		private void CenterOnOwner()
		{
			// Center to owner
			if (Owner != null)
			{
				// Example: owner at X 100 with width 800 and this form 480 wide gives 100 + (800 -
				// 480) / 2 = 260.
				int dialogLeft = Owner.Location.X + (Owner.Size.Width - this.Size.Width) / 2;
				int dialogTop = Owner.Location.Y + (Owner.Size.Height - this.Size.Height) / 2;

				// Negative coordinates, which occur when the owner is smaller than this form near
				// the origin, are clamped to 0.
				if (dialogLeft < 0)
					dialogLeft = 0;

				if (dialogTop < 0)
					dialogTop = 0;

				this.Location = new Point(dialogLeft, dialogTop);
			}
		}

		#region UI Events

		/// <summary>
		/// automatic called when Form was loaded
		/// </summary>
		/// <param name="sender">Form</param>
		/// <param name="e">neccessary</param>
		private void FormTranscode_Load(object sender, EventArgs e)
		{
			melveLia.MedullaClr.Medulla.VerboseEvent("FormTranscode::FormTranscode_Load");

			//-Set to Owner's middle position.
			CenterOnOwner();

			//-Display current information.
			UpdateProgressType();
			// Events report only later changes, so the current state is pulled once here.
			UpdateFileName();
			UpdateProgress();
			UpdateCancelButton();
		}

		/// <summary>
		/// Called when the cancel button was clicked.
		/// Causes the canceling of all outstanding operations.
		/// </summary>
		/// <param name="sender">Cancel Button</param>
		/// <param name="e"></param>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			melveLia.MedullaClr.Medulla.VerboseEvent("FormTranscode::cancelButton_Click");

			// The click does nothing unless the service is Running.
			if (MediaTranscodeService != null && MediaTranscodeService.CurrentStatus == MediaTranscodeServiceComponent.ProcessStatus.Running)
			{
				MediaTranscodeService.Stop();
			}
		}

		/// <summary>
		/// Called when the Form wants to be closed
		/// Checks if it is allowed to close.
		/// </summary>
		/// <param name="sender">this Form</param>
		/// <param name="e">necessary</param>
		private void FormTranscode_FormClosing(object sender, FormClosingEventArgs e)
		{
			melveLia.MedullaClr.Medulla.VerboseEvent("FormTranscode::FormTranscode_FormClosing");

			if (MediaTranscodeService != null && MediaTranscodeService.CurrentStatus == MediaTranscodeServiceComponent.ProcessStatus.Running)
			{
				// The stop is requested and this close is refused; a later close succeeds once the
				// status has left Running.
				MediaTranscodeService.Stop();
				e.Cancel = true;
			}
		}

		#endregion UI Events

		/// <summary>
		/// Cleans up all used resources.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			// PrvDispose runs only on the disposing path; components is created in
			// InitializeComponent, so it is set for any constructed form.
			if (disposing && (components != null))
			{
				PrvDispose();
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel contentPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonButton cancelButton;
		private ComponentFactory.Krypton.Toolkit.KryptonGroup infoGroup;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel bottomPanel;
		private System.Windows.Forms.ProgressBar totalProgressBar;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel fileNameLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel filenameText;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel pathLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel pathText;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel processingTypeLabel;
		private System.Windows.Forms.ProgressBar localProgressBar;

		/// <summary>
		/// Both bars get Maximum 1000, which the scaling in UpdateProgress relies on; ControlBox is
		/// off, so the window has no close box.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
			this.contentPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.processingTypeLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.localProgressBar = new System.Windows.Forms.ProgressBar();
			this.totalProgressBar = new System.Windows.Forms.ProgressBar();
			this.infoGroup = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.fileNameLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.filenameText = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.pathLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.pathText = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.cancelButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.bottomPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).BeginInit();
			this.contentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.infoGroup.Panel)).BeginInit();
			this.infoGroup.Panel.SuspendLayout();
			this.infoGroup.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonManager
			// 
			this.kryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.SparklePurple;
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.processingTypeLabel);
			this.contentPanel.Controls.Add(this.localProgressBar);
			this.contentPanel.Controls.Add(this.totalProgressBar);
			this.contentPanel.Controls.Add(this.infoGroup);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(0, 0);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size(464, 143);
			this.contentPanel.TabIndex = 0;
			// 
			// processingTypeLabel
			// 
			this.processingTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.processingTypeLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
			this.processingTypeLabel.Location = new System.Drawing.Point(13, 84);
			this.processingTypeLabel.Name = "processingTypeLabel";
			this.processingTypeLabel.Size = new System.Drawing.Size(33, 19);
			this.processingTypeLabel.TabIndex = 7;
			this.processingTypeLabel.Values.Text = "type";
			// 
			// localProgressBar
			// 
			this.localProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.localProgressBar.Location = new System.Drawing.Point(13, 107);
			this.localProgressBar.Maximum = 1000;
			this.localProgressBar.Name = "localProgressBar";
			this.localProgressBar.Size = new System.Drawing.Size(439, 8);
			this.localProgressBar.TabIndex = 6;
			// 
			// totalProgressBar
			// 
			this.totalProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.totalProgressBar.Location = new System.Drawing.Point(13, 125);
			this.totalProgressBar.Maximum = 1000;
			this.totalProgressBar.Name = "totalProgressBar";
			this.totalProgressBar.Size = new System.Drawing.Size(439, 12);
			this.totalProgressBar.TabIndex = 5;
			// 
			// infoGroup
			// 
			this.infoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.infoGroup.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
			this.infoGroup.Location = new System.Drawing.Point(12, 12);
			this.infoGroup.Name = "infoGroup";
			// 
			// infoGroup.Panel
			// 
			this.infoGroup.Panel.Controls.Add(this.tableLayoutPanel1);
			this.infoGroup.Size = new System.Drawing.Size(440, 59);
			this.infoGroup.TabIndex = 4;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.fileNameLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.filenameText, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.pathLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.pathText, 1, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(438, 57);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// fileNameLabel
			// 
			this.fileNameLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
			this.fileNameLabel.Location = new System.Drawing.Point(3, 3);
			this.fileNameLabel.Name = "fileNameLabel";
			this.fileNameLabel.Size = new System.Drawing.Size(44, 19);
			this.fileNameLabel.TabIndex = 0;
			this.fileNameLabel.Values.Text = "Name:";
			// 
			// filenameText
			// 
			this.filenameText.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
			this.filenameText.Location = new System.Drawing.Point(54, 3);
			this.filenameText.Name = "filenameText";
			this.filenameText.Size = new System.Drawing.Size(15, 19);
			this.filenameText.TabIndex = 1;
			this.filenameText.Values.Text = "-";
			// 
			// pathLabel
			// 
			this.pathLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
			this.pathLabel.Location = new System.Drawing.Point(3, 28);
			this.pathLabel.Name = "pathLabel";
			this.pathLabel.Size = new System.Drawing.Size(45, 19);
			this.pathLabel.TabIndex = 2;
			this.pathLabel.Values.Text = "Folder:";
			// 
			// pathText
			// 
			this.pathText.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
			this.pathText.Location = new System.Drawing.Point(54, 28);
			this.pathText.Name = "pathText";
			this.pathText.Size = new System.Drawing.Size(15, 19);
			this.pathText.TabIndex = 3;
			this.pathText.Values.Text = "-";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.AutoSize = true;
			this.cancelButton.Location = new System.Drawing.Point(342, 13);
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
			this.bottomPanel.Location = new System.Drawing.Point(0, 143);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(464, 49);
			this.bottomPanel.TabIndex = 5;
			// 
			// FormTranscode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(464, 192);
			this.ControlBox = false;
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.bottomPanel);
			this.Name = "FormTranscode";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.StateCommon.Border.Color1 = System.Drawing.Color.Coral;
			this.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
			this.StateCommon.Border.Width = 2;
			this.StateCommon.Header.Back.Color1 = System.Drawing.Color.Coral;
			this.Text = "Export Video";
			this.Load += new System.EventHandler(this.FormTranscode_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTranscode_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).EndInit();
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoGroup.Panel)).EndInit();
			this.infoGroup.Panel.ResumeLayout(false);
			this.infoGroup.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoGroup)).EndInit();
			this.infoGroup.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
			this.bottomPanel.ResumeLayout(false);
			this.bottomPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Windows Form Designer generated code

		/// <summary>
		/// Explicit interface member forwarding to Form.Close, so the FormClosing check also
		/// applies to callers using the interface.
		/// </summary>
		void IMediaTranscodeProgressForm.Close()
		{
			Close();
		}
	}
}
