using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace melveLia.VidTriUI
{
	/// <summary>
	/// Summary description for FormAbout.
	/// </summary>
	public class FormAbout : ComponentFactory.Krypton.Toolkit.KryptonForm
	{
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel appNameLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel logoImageLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton closeButton;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel versionLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel authorLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel copyrightLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonLinkLabel homepageLinkLabel;


		public FormAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // This runs after InitializeComponent so that the localized caption replaces the
            // designer's "OK".
            closeButton.Values.Text = Localize.Button_OK_86600CEF9A984B30BC1B0126BE826387;
            // get version and create information
            string sPerformer = "";
            string sLang;
            // A culture whose name equals the two-letter name is shown once; otherwise both are
            // shown, e.g. "de" and "de-DE" give " de (de-DE) ".
            if (Thread.CurrentThread.CurrentUICulture.Name == pSystemClr.Localize.TwoLetterISOName)
            {
                sLang = " " + Thread.CurrentThread.CurrentUICulture.Name + " ";
            }
            else
            {
                sLang = " " + pSystemClr.Localize.TwoLetterISOName
                    + " (" + Thread.CurrentThread.CurrentUICulture.Name + ") ";
            }

            PortableExecutableKinds peKind;
            ImageFileMachine machine;
            // GetPEKind reports the machine type of the entry assembly's manifest module; any
            // machine other than I386 is labelled 64Bit.
            MainAssembly.ManifestModule.GetPEKind(out peKind, out machine);
            string binary = (machine == ImageFileMachine.I386) ? " 32Bit " : " 64Bit ";

            appNameLabel.Text = AssemblyProduct;
            // Example trace: "2.1.0" + " 32Bit " + "" + " de (de-DE) " gives "2.1.0 32Bit  de
            // (de-DE) ", followed by " tryout" when CheckLiz() returns false.
            versionLabel.Text = String.Format("{0}{1}{2}{3}{4}", AssemblyMidVersion, binary, sPerformer, sLang, melveLia.VidTriService.VidTriMediaServiceComponent.CheckLiz() ? "" : " tryout");
            copyrightLabel.Text = AssemblyCopyright;
		}

		#region modaless support

        /// <summary>
        /// Hiding the close button turns off the close-on-click behaviour of all three handlers
        /// below.
        /// </summary>
        private Boolean ModalMode
        {
            get
            {
                return closeButton.Visible;
            }
            set
            {
                closeButton.Visible = value;
            }
        }

        private void PerformClose()
        {
            Close();
        }

		#endregion

		#region Assembly Attribute Accessors

        /// <summary>
        /// This uses the launched executable's assembly, not the one containing this form, so every
        /// accessor describes the running program.
        /// </summary>
        public static Assembly MainAssembly
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return Assembly.GetEntryAssembly();
            }
        }

        public static string AssemblyMidVersion
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return MainAssembly.GetName().Version.ToString(3);
            }
        }


		public static string AssemblyProduct
		{
			get 
			{
				// Get all Product attributes on this assembly
				object[] attributes = MainAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
				// If no attributes, return an empty string
				if(attributes.Length == 0) 
				{
                    return "";
                }
				// Return the value of the first attribute
				return ((AssemblyProductAttribute) attributes[0]).Product;
			}
		}

		public static string AssemblyCopyright
		{
			get 
			{
				// Get all Copyright attributes on this assembly
				object[] attributes = MainAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
				// If no attributes, return an empty string
				if(attributes.Length == 0)
                {
					return "";
                }
				// Return the value of the first attribute
				return ((AssemblyCopyrightAttribute) attributes[0]).Copyright;
			}
		}

		public static string AssemblyCompany
		{
			get 
			{
				// Get all Company attributes on this assembly
				object[] attributes = MainAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				// If no attributes, return an empty string
				if(attributes.Length == 0) 
                {
					return "";
                }
				// Return the value of the first attribute
				return ((AssemblyCompanyAttribute) attributes[0]).Company;
			}
		}
		#endregion


        private void closeButton_Click(object sender, EventArgs e)
        {
            melveLia.MedullaClr.Medulla.VerboseEvent("FormAbout::closeButton_Click");
            // The button is also the form's CancelButton, so pressing Escape raises this Click as
            // well.
            if (ModalMode)
            {
                PerformClose();
            }
        }

        private void kryptonPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Only presses on the bare panel arrive here, because child labels receive their own
            // mouse events.
            melveLia.MedullaClr.Medulla.VerboseEvent("FormAbout::kryptonPanel_MouseDown");
            if (ModalMode)
            {
                PerformClose();
            }
        }

        private void homepageLinkLabel_LinkClicked(object sender, EventArgs e)
        {
            melveLia.MedullaClr.Medulla.VerboseEvent("FormAbout::homepageLinkLabel_LinkClicked");
            try
            {
                String link = homepageLinkLabel.Text;
                // A non-empty string Tag overrides the shown text, so the label can display a
                // short form while opening the full address. A Tag of another type makes the cast
                // throw, and the catch below reports it.
                if (homepageLinkLabel.Tag!=null && !String.IsNullOrEmpty((String)homepageLinkLabel.Tag))
                {
                    link = (String)homepageLinkLabel.Tag;
                }
                // Process.Start passes the string to the shell, which opens it with the registered
                // handler.
                System.Diagnostics.Process.Start(link);

                if (ModalMode)
                {
                    PerformClose();
                }
            }
            catch (System.Exception ex)
            {
                // When the cast or the process start fails, the message is shown and the form
                // stays open.
                MessageBox.Show(ex.Message, "Error");
            }
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a disposing call releases the component container; a finalizer call goes
            // straight to the base.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.homepageLinkLabel = new ComponentFactory.Krypton.Toolkit.KryptonLinkLabel();
            this.copyrightLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.authorLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.versionLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.closeButton = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.appNameLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.logoImageLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.homepageLinkLabel);
            this.kryptonPanel.Controls.Add(this.copyrightLabel);
            this.kryptonPanel.Controls.Add(this.authorLabel);
            this.kryptonPanel.Controls.Add(this.versionLabel);
            this.kryptonPanel.Controls.Add(this.closeButton);
            this.kryptonPanel.Controls.Add(this.appNameLabel);
            this.kryptonPanel.Controls.Add(this.logoImageLabel);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.Size = new System.Drawing.Size(476, 189);
            this.kryptonPanel.TabIndex = 0;
            this.kryptonPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.kryptonPanel_MouseDown);
            // 
            // homepageLinkLabel
            // 
            this.homepageLinkLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalPanel;
            this.homepageLinkLabel.Location = new System.Drawing.Point(102, 104);
            this.homepageLinkLabel.Name = "homepageLinkLabel";
            this.homepageLinkLabel.Size = new System.Drawing.Size(100, 19);
            this.homepageLinkLabel.TabIndex = 6;
            this.homepageLinkLabel.Tag = "http://www.videosoft.example";
            this.homepageLinkLabel.Values.Text = "www.videosoft.example";
            this.homepageLinkLabel.LinkClicked += new System.EventHandler(this.homepageLinkLabel_LinkClicked);
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalPanel;
            this.copyrightLabel.Location = new System.Drawing.Point(102, 79);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new System.Drawing.Size(187, 19);
            this.copyrightLabel.TabIndex = 5;
            this.copyrightLabel.Values.Text = "Copyright 2012 by melveLia GmbH";
            // 
            // authorLabel
            // 
            this.authorLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalPanel;
            this.authorLabel.Location = new System.Drawing.Point(102, 150);
            this.authorLabel.Name = "authorLabel";
            this.authorLabel.Size = new System.Drawing.Size(151, 19);
            this.authorLabel.TabIndex = 4;
            this.authorLabel.Values.Text = "Created by Alex Miller";
            // 
            // versionLabel
            // 
            this.versionLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalPanel;
            this.versionLabel.Location = new System.Drawing.Point(102, 44);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(49, 19);
            this.versionLabel.TabIndex = 3;
            this.versionLabel.Values.Text = "Version";
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(328, 138);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(122, 30);
            this.closeButton.TabIndex = 2;
            this.closeButton.Values.Text = "OK";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // appNameLabel
            // 
            this.appNameLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.TitlePanel;
            this.appNameLabel.Location = new System.Drawing.Point(102, 12);
            this.appNameLabel.Name = "appNameLabel";
            this.appNameLabel.Size = new System.Drawing.Size(80, 28);
            this.appNameLabel.TabIndex = 1;
            this.appNameLabel.Values.Text = "melveLia";
            // 
            // logoImageLabel
            // 
            this.logoImageLabel.Location = new System.Drawing.Point(12, 12);
            this.logoImageLabel.Name = "logoImageLabel";
            this.logoImageLabel.Size = new System.Drawing.Size(70, 66);
            this.logoImageLabel.StateCommon.Image.Effect = ComponentFactory.Krypton.Toolkit.PaletteImageEffect.Disabled;
            this.logoImageLabel.TabIndex = 0;
            this.logoImageLabel.Values.Image = ((System.Drawing.Image)(resources.GetObject("logoImageLabel.Values.Image")));
            this.logoImageLabel.Values.Text = "";
            // 
            // FormAbout
            // 
            this.AcceptButton = this.closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(476, 189);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.StateCommon.Border.Color1 = System.Drawing.Color.Gold;
            this.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left)));
            this.StateCommon.Border.Width = 2;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
