/*
 * Places a FilterCBSSliderControl under a caption label and exposes settings from both as its own
 * designer properties. From the slider it exposes the service, parameter and inner label color;
 * from the label it exposes the text and image. Each property reads and writes straight through to
 * the child control and keeps no copy. BeginInit and EndInit forward to the slider so batch
 * initialization from a parent's designer code reaches it, and disposal clears the Service link.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using melveLia.VidTriService;
using System.Drawing;

namespace melveLia.VidTriUI
{
	/// <summary>
	/// A FilterCBSSliderControl with a caption label on top.
	/// 
	/// class GroupedFilterCBSSliderControl
	/// </summary>
	public class GroupedFilterCBSSliderControl : UserControl, System.ComponentModel.ISupportInitialize
	{
		#region Initialize / Uninitialize
		/// <summary>
		/// Starts true, is false between BeginInit and EndInit, and true again afterwards.
		/// </summary>
		bool Initialized	= true;

		public GroupedFilterCBSSliderControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting Service to null goes through the slider's own property, so the slider handles
		/// releasing its link.
		/// </summary>
		void PrvDispose()
		{
			//-delete all existing outsourcing
			Service				= null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				PrvDispose();
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion // Initialize / Uninitialize

		#region ISupportInitialize
		public void BeginInit()
		{
			Initialized		= false;
			((System.ComponentModel.ISupportInitialize)(this.filterCBSSlider)).BeginInit();
		}

		public void EndInit()
		{
			Initialized		= true;
			((System.ComponentModel.ISupportInitialize)(this.filterCBSSlider)).EndInit();
		}
		#endregion // ISupport

		#region Control linking

		/// <summary>
		/// get / set the currently assigned melveLia.VidTriService.VidTriMediaServiceComponent
		/// </summary>
		[Category("Linking")]
		public VidTriMediaServiceComponent Service
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.filterCBSSlider.Service;
			}
			set
			{
				this.filterCBSSlider.Service = value;
			}
		}

		#endregion Control linking

		#region Control appearance

		[Category("Style")]
		public FilterCBSSliderControl.ParameterType Parameter
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.filterCBSSlider.Parameter;
			}
			set
			{
				this.filterCBSSlider.Parameter = value;
			}
		}

		/// <summary>
		/// The default matches the label text set in InitializeComponent, so the designer does not
		/// serialize an unchanged caption.
		/// </summary>
		[Category("Style")][DefaultValue(typeof(String),"Contrast")]
		public String LabelText
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.label.Text;
			}
			set
			{
				this.label.Text = value;
			}
		}

		[Category("Style")]
		[DefaultValue(typeof(Image), "null")]
		public Image LabelImage
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.label.Values.Image;
			}
			set
			{
				this.label.Values.Image = value;
			}
		}

		/// <summary>
		/// The default ControlText is the color the designer treats as unchanged for the slider's
		/// inner label.
		/// </summary>
		[Category("Slider Style")]
		[DefaultValue(typeof(Color), "ControlText")]
		[Browsable(true)]
		public Color InnerLabelColor
		{
			get
			{
				return this.filterCBSSlider.InnerLabelColor;
			}
			set
			{
				this.filterCBSSlider.InnerLabelColor = value;
			}
		}

		#endregion Control appearance

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private FilterCBSSliderControl filterCBSSlider;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel label;

		/// <summary>
		/// The slider is added before the label; WinForms docks the last-added control first, so
		/// the label takes the top strip and the slider fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.label = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.filterCBSSlider = new FilterCBSSliderControl();
			((System.ComponentModel.ISupportInitialize)(this.filterCBSSlider)).BeginInit();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Dock = System.Windows.Forms.DockStyle.Top;
			this.label.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.BoldControl;
			this.label.Location = new System.Drawing.Point(0, 0);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(150, 19);
			this.label.TabIndex = 1;
			this.label.Values.Text = "Contrast";
			// 
			// filterCBSSlider
			// 
			this.filterCBSSlider.AutoSize = true;
			this.filterCBSSlider.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.filterCBSSlider.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterCBSSlider.Location = new System.Drawing.Point(0, 19);
			this.filterCBSSlider.MinimumSize = new System.Drawing.Size(100, 50);
			this.filterCBSSlider.Name = "filterCBSSlider";
			this.filterCBSSlider.Size = new System.Drawing.Size(150, 131);
			this.filterCBSSlider.TabIndex = 0;
			// 
			// GroupedFilterCBSSliderControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.filterCBSSlider);
			this.Controls.Add(this.label);
			this.Name = "GroupedFilterCBSSliderControl";
			((System.ComponentModel.ISupportInitialize)(this.filterCBSSlider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Component Designer generated code
	}

}
