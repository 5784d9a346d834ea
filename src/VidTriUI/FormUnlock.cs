/*
 * Modal dialog that takes a serial number and unlocks the full version, optionally showing
 * purchase details loaded from an Unlock configuration. Each edit of the serial box clears the
 * failure flag, re-runs the format check in ValidSerial, recolours the box and enables or disables
 * the Unlock button. Clicking Unlock calls ActivatePA, which may register the serial through
 * VidTriMediaServiceComponent and closes the form only on success. The cancel button carries
 * DialogResult.Cancel, so it ends the dialog without unlocking. LoadConfigFrom or
 * LoadDefaultConfigFrom fill the purchase title, text, link caption and target through SetUnlock.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using melveLia.MedullaClr;
using melveLia.VidTriService;

namespace melveLia.VidTriUI {
	using Medulla = melveLia.MedullaClr.Medulla;
	
	public class FormUnlock : KryptonForm {
		
		#region Designer
		
		protected override void Dispose( bool disposing ) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			bottomPanel = new KryptonPanel();
			bottomTableLayoutPanel = new TableLayoutPanel();
			cancelButton = new KryptonButton();
			okButton = new KryptonButton();
			serialGroupBox = new KryptonGroupBox();
			serialTextBox = new KryptonTextBox();
			shopTitleLabel = new KryptonWrapLabel();
			contentTableLayoutPanel = new TableLayoutPanel();
			shopLinkButton = new KryptonButton();
			innerTableLayoutPanel = new TableLayoutPanel();
			shopTextBox = new KryptonWrapLabel();
			contentPanel = new KryptonPanel();
			((ISupportInitialize)(bottomPanel)).BeginInit();
			bottomPanel.SuspendLayout();
			bottomTableLayoutPanel.SuspendLayout();
			((ISupportInitialize)(serialGroupBox)).BeginInit();
			((ISupportInitialize)(serialGroupBox.Panel)).BeginInit();
			serialGroupBox.Panel.SuspendLayout();
			serialGroupBox.SuspendLayout();
			contentTableLayoutPanel.SuspendLayout();
			innerTableLayoutPanel.SuspendLayout();
			((ISupportInitialize)(contentPanel)).BeginInit();
			contentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.bottomTableLayoutPanel);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(3, 225);
			this.bottomPanel.MinimumSize = new System.Drawing.Size(0, 20);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Padding = new System.Windows.Forms.Padding(14, 4, 14, 4);
			this.bottomPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ButtonStrip;
			this.bottomPanel.Size = new System.Drawing.Size(436, 51);
			this.bottomPanel.TabIndex = 0;
			// 
			// bottomTableLayoutPanel
			// 
			this.bottomTableLayoutPanel.AutoSize = true;
			this.bottomTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.bottomTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.bottomTableLayoutPanel.ColumnCount = 2;
			this.bottomTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.bottomTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.bottomTableLayoutPanel.Controls.Add(this.cancelButton, 1, 0);
			this.bottomTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.bottomTableLayoutPanel.Location = new System.Drawing.Point(14, 4);
			this.bottomTableLayoutPanel.Name = "bottomTableLayoutPanel";
			this.bottomTableLayoutPanel.Padding = new System.Windows.Forms.Padding(8, 2, 8, 2);
			this.bottomTableLayoutPanel.RowCount = 1;
			this.bottomTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.bottomTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
			this.bottomTableLayoutPanel.Size = new System.Drawing.Size(186, 43);
			this.bottomTableLayoutPanel.TabIndex = 1;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.cancelButton.AutoSize = true;
			this.cancelButton.CanFocus = false;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(11, 7);
			this.cancelButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(164, 29);
			this.cancelButton.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.cancelButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(4);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Values.Text = "Continue with Demo Version";
			// 
			// okButton
			// 
			this.okButton.AutoSize = true;
			this.okButton.CanFocus = false;
			this.okButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.okButton.Location = new System.Drawing.Point(284, 3);
			this.okButton.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
			this.okButton.MinimumSize = new System.Drawing.Size(110, 0);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(110, 26);
			this.okButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(16, 4, 16, 4);
			this.okButton.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.okButton.StateDisabled.Back.Color1 = System.Drawing.Color.DimGray;
			this.okButton.StateDisabled.Border.Color1 = System.Drawing.Color.Gray;
			this.okButton.StateDisabled.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
			this.okButton.StateDisabled.Content.ShortText.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.okButton.StateNormal.Back.Color1 = System.Drawing.Color.Lime;
			this.okButton.TabIndex = 0;
			this.okButton.Values.Text = "Unlock";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// serialGroupBox
			// 
			this.serialGroupBox.CaptionStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.TitleControl;
			this.serialGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.serialGroupBox.Location = new System.Drawing.Point(8, 92);
			this.serialGroupBox.Margin = new System.Windows.Forms.Padding(8, 8, 8, 4);
			this.serialGroupBox.MinimumSize = new System.Drawing.Size(300, 20);
			this.serialGroupBox.Name = "serialGroupBox";
			// 
			// serialGroupBox.Panel
			// 
			this.serialGroupBox.Panel.Controls.Add(this.serialTextBox);
			this.serialGroupBox.Panel.Padding = new System.Windows.Forms.Padding(1);
			this.serialGroupBox.Size = new System.Drawing.Size(392, 60);
			this.serialGroupBox.TabIndex = 0;
			this.serialGroupBox.Values.Heading = "Enter Serial Number";
			// 
			// serialTextBox
			// 
			this.serialTextBox.AlwaysActive = false;
			this.serialTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.serialTextBox.Location = new System.Drawing.Point(1, 1);
			this.serialTextBox.MinimumSize = new System.Drawing.Size(200, 0);
			this.serialTextBox.Name = "serialTextBox";
			this.serialTextBox.Size = new System.Drawing.Size(386, 28);
			this.serialTextBox.StateActive.Border.Color1 = System.Drawing.SystemColors.HotTrack;
			this.serialTextBox.StateActive.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
			this.serialTextBox.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
			this.serialTextBox.StateCommon.Border.Rounding = 2;
			this.serialTextBox.StateCommon.Border.Width = 2;
			this.serialTextBox.StateCommon.Content.Font = new System.Drawing.Font("Verdana", 12F);
			this.serialTextBox.TabIndex = 0;
			this.serialTextBox.WordWrap = false;
			this.serialTextBox.TextChanged += new System.EventHandler(this.serialTextBox_TextChanged);
			// 
			// shopTitleLabel
			// 
			this.shopTitleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.shopTitleLabel.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold);
			this.shopTitleLabel.ForeColor = System.Drawing.Color.White;
			this.shopTitleLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.TitlePanel;
			this.shopTitleLabel.Location = new System.Drawing.Point(8, 2);
			this.shopTitleLabel.Margin = new System.Windows.Forms.Padding(8, 2, 8, 2);
			this.shopTitleLabel.Name = "shopTitleLabel";
			this.shopTitleLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 8);
			this.shopTitleLabel.Size = new System.Drawing.Size(392, 35);
			this.shopTitleLabel.Text = "Purchase the full version";
			this.shopTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// contentTableLayoutPanel
			// 
			this.contentTableLayoutPanel.AutoSize = true;
			this.contentTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.contentTableLayoutPanel.ColumnCount = 1;
			this.contentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.contentTableLayoutPanel.Controls.Add(this.shopTitleLabel, 0, 0);
			this.contentTableLayoutPanel.Controls.Add(this.shopLinkButton, 0, 1);
			this.contentTableLayoutPanel.Controls.Add(this.serialGroupBox, 0, 2);
			this.contentTableLayoutPanel.Controls.Add(this.innerTableLayoutPanel, 0, 3);
			this.contentTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentTableLayoutPanel.Location = new System.Drawing.Point(14, 4);
			this.contentTableLayoutPanel.Name = "contentTableLayoutPanel";
			this.contentTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.contentTableLayoutPanel.RowCount = 4;
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.contentTableLayoutPanel.Size = new System.Drawing.Size(408, 214);
			this.contentTableLayoutPanel.TabIndex = 2;
			// 
			// shopLinkButton
			// 
			this.shopLinkButton.AutoSize = true;
			this.shopLinkButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.shopLinkButton.Location = new System.Drawing.Point(12, 41);
			this.shopLinkButton.Margin = new System.Windows.Forms.Padding(12, 2, 12, 12);
			this.shopLinkButton.Name = "shopLinkButton";
			this.shopLinkButton.Size = new System.Drawing.Size(384, 31);
			this.shopLinkButton.StateCommon.Border.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.shopLinkButton.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
			this.shopLinkButton.StateCommon.Border.Rounding = 4;
			this.shopLinkButton.StateCommon.Border.Width = 2;
			this.shopLinkButton.StateCommon.Content.Padding = new System.Windows.Forms.Padding(-1, 2, -1, 4);
			this.shopLinkButton.StateNormal.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.shopLinkButton.TabIndex = 2;
			this.shopLinkButton.Values.Text = "Click here to Enter the Online-Shop...";
			this.shopLinkButton.Click += new System.EventHandler(this.shopLinkLabel_LinkClicked);
			// 
			// innerTableLayoutPanel
			// 
			this.innerTableLayoutPanel.ColumnCount = 2;
			this.innerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.innerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.innerTableLayoutPanel.Controls.Add(this.shopTextBox, 0, 0);
			this.innerTableLayoutPanel.Controls.Add(this.okButton, 1, 0);
			this.innerTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.innerTableLayoutPanel.Location = new System.Drawing.Point(3, 159);
			this.innerTableLayoutPanel.Name = "innerTableLayoutPanel";
			this.innerTableLayoutPanel.RowCount = 1;
			this.innerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.innerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
			this.innerTableLayoutPanel.Size = new System.Drawing.Size(402, 47);
			this.innerTableLayoutPanel.TabIndex = 3;
			// 
			// shopTextBox
			// 
			this.shopTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.shopTextBox.Font = new System.Drawing.Font("Segoe UI", 8.5F);
			this.shopTextBox.ForeColor = System.Drawing.Color.White;
			this.shopTextBox.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.TitleControl;
			this.shopTextBox.Location = new System.Drawing.Point(8, 8);
			this.shopTextBox.Margin = new System.Windows.Forms.Padding(8);
			this.shopTextBox.Name = "shopTextBox";
			this.shopTextBox.Size = new System.Drawing.Size(265, 31);
			this.shopTextBox.Text = "Serial number activates demo\r\nversion to full version.\r\n";
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.contentTableLayoutPanel);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(3, 3);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Padding = new System.Windows.Forms.Padding(14, 4, 14, 4);
			this.contentPanel.Size = new System.Drawing.Size(436, 222);
			this.contentPanel.TabIndex = 5;
			// 
			// FormUnlock
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Gold;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(442, 279);
			this.ControlBox = false;
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.bottomPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUnlock";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.StateCommon.Border.Draw = ComponentFactory.Krypton.Toolkit.InheritBool.False;
			this.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
			this.Load += new System.EventHandler(this.FormUnlock_Load);
			((ISupportInitialize)(bottomPanel)).EndInit();
			bottomPanel.ResumeLayout(false);
			bottomPanel.PerformLayout();
			bottomTableLayoutPanel.ResumeLayout(false);
			bottomTableLayoutPanel.PerformLayout();
			((ISupportInitialize)(serialGroupBox.Panel)).EndInit();
			serialGroupBox.Panel.ResumeLayout(false);
			serialGroupBox.Panel.PerformLayout();
			((ISupportInitialize)(serialGroupBox)).EndInit();
			serialGroupBox.ResumeLayout(false);
			contentTableLayoutPanel.ResumeLayout(false);
			contentTableLayoutPanel.PerformLayout();
			innerTableLayoutPanel.ResumeLayout(false);
			innerTableLayoutPanel.PerformLayout();
			((ISupportInitialize)(contentPanel)).EndInit();
			contentPanel.ResumeLayout(false);
			contentPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		
		private IContainer components;
		private KryptonPanel bottomPanel;
		private KryptonGroupBox serialGroupBox;
		private KryptonTextBox serialTextBox;
		private TableLayoutPanel bottomTableLayoutPanel;
		private KryptonButton okButton;
		private KryptonButton cancelButton;
		private KryptonWrapLabel shopTitleLabel;
		private TableLayoutPanel contentTableLayoutPanel;
		private KryptonWrapLabel shopTextBox;
		private KryptonButton shopLinkButton;
		private TableLayoutPanel innerTableLayoutPanel;
		private KryptonPanel contentPanel;
		
		#endregion
		
		/// <summary>
		/// Set after a failed activation so the box shows red even though the format passes;
		/// cleared again by any text change.
		/// </summary>
		bool InvalidKey;
		string mPurchaseLink;
		/// <summary>
		/// When false, ActivatePA only checks the format: it neither registers the serial nor shows
		/// a success message.
		/// </summary>
		bool mModifyPA = true;

		/// <summary>
		/// The two update calls run after InitializeComponent so the empty box starts white and
		/// Unlock starts disabled.
		/// </summary>
		public FormUnlock() {
			InitializeComponent();
			
			PurchaseLink = "http://www.vendor.example";
			
			serialGroupBox.Values.Heading = Localize.Info_EnterSerialNumber_D0D7E62D3DF6438585AB34A6F13DE2D5;
			cancelButton.Values.Text  = Localize.Info_ContinueDemoVersion_4DDE59E467EC40048147173FBCDAA26D;
			
			UpdateSerialControlState();
			UpdateOkButtonState();
		}

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Behavior")]
		public string PurchaseInfoText {
			get { return shopTextBox.Text; }
			set { shopTextBox.Text = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Behavior")]
		public string PurchaseLinkText {
			get { return shopLinkButton.Text; }
			set { shopLinkButton.Text = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Behavior")]
		public string PurchaseTitle {
			get { return shopTitleLabel.Text; }
			set { shopTitleLabel.Text = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Behavior")]
		public string PurchaseLink {
			get { return mPurchaseLink; }
			set { mPurchaseLink = value; }
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Behavior")]
		public string Serial {
			// Surrounding whitespace is dropped here, so a pasted serial with a trailing newline
			// still passes the length check.
			get { return serialTextBox.Text.Trim(); }
			set { serialTextBox.Text = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Behavior")]
		public bool ModifyPA {
			get { return mModifyPA;  }
			set { mModifyPA = value; }
		}

		#endregion

		void SetUnlock(Unlock ul) {
			PurchaseInfoText = ul.PurchaseInfoText;
			PurchaseLinkText = ul.PurchaseLinkText;
			PurchaseTitle	 = ul.PurchaseTitle;
			PurchaseLink	 = ul.PurchaseLink;
		}

		/// <summary>
		/// Format check only: 34 characters, seven dash-separated groups of four (7×4 + 6 dashes =
		/// 34), with the last group's third and fourth characters equal to "P0" after upper-casing.
		/// For example, a last group "xyp0" passes, while "P0xy" fails.
		/// </summary>
		bool ValidSerial(string txt) {
			if (string.IsNullOrEmpty(txt))
				return false;
			if (txt.Length != 34)
				return false;
			var parts = txt.ToUpper().Split('-');
			if (parts == null || parts.Length != 7)
				return false;
			foreach(var part in parts) {
				if (part.Length != 4)
					return false;
			}
			if (parts[parts.Length - 1].Substring(2) != "P0")
				return false;
			return true;
		}

		void UpdateSerialControlState() {
			// The text must be non-empty to turn red. A well-formed serial that the service
			// rejected shows coral while focused and white when not.
			bool valid = !InvalidKey && ValidSerial(Serial);
			serialTextBox.StateCommon.Back.Color1 = valid ? Color.LightGreen : Color.White;
			if (string.IsNullOrEmpty(Serial))
				serialTextBox.StateActive.Back.Color1 = Color.White;
			else
				serialTextBox.StateActive.Back.Color1 = valid ? Color.LightGreen : Color.LightCoral;
		}

		void UpdateOkButtonState() {
			// This ignores InvalidKey, so Unlock stays enabled after a rejection until the text
			// changes.
			okButton.Enabled = ValidSerial(Serial);
		}

		/// <summary>
		/// Returns false and marks the key invalid when the format check or the service
		/// registration fails. The serial is upper-cased before registration.
		/// </summary>
		bool ActivatePA(string serial) {
			string errCaption = Localize.Title_Information_58C9BE9A8F304891AFA16494DC05C8D8;
			bool isvalid = ValidSerial(serial);
			if (isvalid && ModifyPA)
				isvalid = VidTriMediaServiceComponent.AddSerial(serial.ToUpper());
			if (!isvalid) {
				InvalidKey = true;
				UpdateSerialControlState();
				MessageBox.Show(Localize.Dialog_InvalidSerial_22DC1CC6A61D42F990998A0F44041D51, errCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				serialTextBox.Focus();
			} else if (isvalid && ModifyPA)
				MessageBox.Show(Localize.Dialog_SuccessfullyUnlocked_EE6F2DFA6A1E437796AC7077BE201254, errCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return isvalid;
		}

		/// <summary>
		/// A path that does not exist is retried as the bare file name in the entry assembly's
		/// folder. Load or parse errors are only traced, leaving the current texts unchanged.
		/// </summary>
		public void LoadConfigFrom(string fileName) {
			if (!File.Exists(fileName)) {
				string apath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				fileName = Path.Combine(apath, Path.GetFileName(fileName));
			}
			if (File.Exists(fileName)) {
				try {
					Unlock unlock = Unlock.LoadFromFile(fileName);
					unlock.AutoComplete();
					SetUnlock(unlock);
				} catch (Exception ex) {
					Trace.WriteLine(ex.Message);
				}
			}
		}

		public void LoadDefaultConfigFrom() {
			Unlock unlock = new Unlock();
			unlock.AutoComplete();
			SetUnlock(unlock);
		}
		
		#region Eventhandlers

		void FormUnlock_Load(object sender, EventArgs e) {
			Medulla.VerboseEvent("FormUnlock::FormUnlock_Load");
			this.CancelButton = cancelButton;
			// Focusing the serial box and then the shop button leaves the shop button with the
			// initial focus.
			serialTextBox.Focus();
			shopLinkButton.Focus();
		}

		void shopLinkLabel_LinkClicked(object sender, EventArgs e) {
			Medulla.VerboseEvent("FormUnlock::shopLinkLabel_LinkClicked");
			try {
				Process.Start(PurchaseLink);
				// Keeps the UI thread busy for a second after launching the purchase link.
				Thread.Sleep(1000);
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, Localize.Title_Error_7866AE3950D24762939DF1163877635E, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		void serialTextBox_TextChanged(object sender, EventArgs e) {
			Medulla.VerboseEvent("FormUnlock::serialTextBox_TextChanged");
			InvalidKey = false;
			UpdateSerialControlState();
			UpdateOkButtonState();
		}

		void okButton_Click(object sender, EventArgs e) {
			Medulla.VerboseEvent("FormUnlock::okButton_Click");
			// The form stays open on failure so the user can correct the serial.
			if (ActivatePA(Serial))
				Close();
		}
		
		#endregion
		
	}
	
}
