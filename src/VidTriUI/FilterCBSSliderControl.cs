/*
 * Binds one slider to one colour-correction parameter of a VidTriMediaServiceComponent, chosen by
 * Parameter. The slider shows the service's interpolated value on a -100..100 scale, and user
 * changes are written back as keyframe values divided by the slider Maximum. UpdateStat pulls the
 * value through GetValue, and valueSliderControl_ValueChanged pushes it through SetValue.
 * DisableNotifyCount is raised around each direction so that slider and service events do not echo
 * into each other. When the control is created through ISupportInitialize, refreshing waits until
 * EndInit, and the service events are unsubscribed when Service is cleared on dispose.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using melveLia.UI.Controls;
using melveLia.VidTriService;

namespace melveLia.VidTriUI
{
	using Medulla = melveLia.MedullaClr.Medulla;

	/// <summary>
	/// This control is used to set a optionparameter: contrast, brightness, saturation or whitebalance.
	/// </summary>
	public class FilterCBSSliderControl : UserControl, ISupportInitialize
	{
		private System.ComponentModel.IContainer components;
		private melveLia.UI.Controls.ValueSliderControl valueSliderControl;
		/// <summary>
		/// Nesting counter. While it is above zero, slider ValueChanged and service
		/// FilterCBSParameterChanged notifications are ignored, so a value written in one direction
		/// does not bounce back.
		/// </summary>
		private int DisableNotifyCount = 0;
		/// <summary>
		/// Set by PrvDispose so that the Parameter setter stops refreshing from the service during
		/// teardown.
		/// </summary>
		private bool mDisposing = false;
		/// <summary>
		/// Possible parameter types.
		/// </summary>
		public enum ParameterType
		{
			/// <summary>
			/// Contrast
			/// </summary>
			Contrast,
			/// <summary>
			/// Brightness
			/// </summary>
			Brightness,
			/// <summary>
			/// Saturation
			/// </summary>
			Saturation,
			/// <summary>
			/// WhiteBalance
			/// </summary>
			WhiteBalance
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches from the service events before the child components are released.
				PrvDispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.valueSliderControl = new melveLia.UI.Controls.ValueSliderControl();
			this.SuspendLayout();
			// 
			// valueSliderControl
			// 
			this.valueSliderControl.Animated = false;
			this.valueSliderControl.AnimationSize = 0.2F;
			this.valueSliderControl.AnimationSpeed = melveLia.UI.Controls.ValueSliderControl.AnimateSpeed.Normal;
			this.valueSliderControl.BackColor = System.Drawing.Color.Transparent;
			this.valueSliderControl.BackGroundImage = null;
			this.valueSliderControl.ButtonAccentColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.valueSliderControl.ButtonBorderColor = System.Drawing.Color.Black;
			this.valueSliderControl.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.valueSliderControl.ButtonCornerRadius = ((uint)(6u));
			this.valueSliderControl.ButtonSize = new System.Drawing.Size(20, 12);
			this.valueSliderControl.ButtonStyle = melveLia.UI.Controls.ValueSliderControl.ButtonType.Default;
			this.valueSliderControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.valueSliderControl.FlyOutFont = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.valueSliderControl.LabelText = null;
			this.valueSliderControl.LabelTextLocation = new System.Drawing.Point(4, 0);
			this.valueSliderControl.LargeChange = 10D;
			this.valueSliderControl.Location = new System.Drawing.Point(0, 0);
			this.valueSliderControl.Maximum = 100D;
			this.valueSliderControl.Minimum = -100D;
			this.valueSliderControl.Name = "valueSliderControl";
			this.valueSliderControl.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.valueSliderControl.ShowButtonOnHover = false;
			this.valueSliderControl.Size = new System.Drawing.Size(103, 52);
			this.valueSliderControl.SliderFlyOut = melveLia.UI.Controls.ValueSliderControl.FlyOutStyle.Right;
			this.valueSliderControl.SmallChange = 1D;
			this.valueSliderControl.SmoothScrolling = true;
			this.valueSliderControl.TabIndex = 1;
			this.valueSliderControl.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.valueSliderControl.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.valueSliderControl.TickType = melveLia.UI.Controls.ValueSliderControl.TickMode.LargeStepped;
			this.valueSliderControl.TrackBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.valueSliderControl.TrackDepth = 5;
			this.valueSliderControl.TrackFillColor = System.Drawing.Color.Transparent;
			this.valueSliderControl.TrackProgressColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(101)))), ((int)(((byte)(188)))));
			this.valueSliderControl.TrackShadow = true;
			this.valueSliderControl.TrackShadowColor = System.Drawing.Color.DarkGray;
			this.valueSliderControl.TrackStyle = melveLia.UI.Controls.ValueSliderControl.TrackType.Value;
			this.valueSliderControl.Value = 10D;
			this.valueSliderControl.ValueChanged += new melveLia.UI.Controls.ValueSliderControl.ValueChangedDelegate(this.valueSliderControl_ValueChanged);
			this.valueSliderControl.EnabledChanged += new System.EventHandler(this.valueSliderControl_EnabledChanged);
			// 
			// FilterCBSSliderControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.Controls.Add(this.valueSliderControl);
			this.MinimumSize = new System.Drawing.Size(100, 50);
			this.Name = "FilterCBSSliderControl";
			this.Size = new System.Drawing.Size(103, 52);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public FilterCBSSliderControl() {
			InitializeComponent();
		}

		private void PrvDispose()
		{
			mDisposing = true;
			Service = null;
		}

		/// <summary>
		/// False only between BeginInit and EndInit. While it is false, service events and
		/// Parameter changes skip refreshing, and SetValue writes nothing.
		/// </summary>
		private bool Initialized = true;

		#region ISupportInitialize Members

		public void BeginInit()
		{
			Initialized = false;
		}

		public void EndInit()
		{
			Initialized = true;

			// Runs once here, after the designer has assigned every property, including Parameter
			// and Service.
			if (!DesignMode) {
				Setup();
				UpdateStat();
			}
		}

		#endregion

		VidTriMediaServiceComponent mService = null;

		/// <summary>
		/// Media service component.
		/// </summary>
		[Category("Linking")]
		public VidTriMediaServiceComponent Service {
			[DebuggerStepThrough]
			get { return mService; }
			set {
				// Moves both event subscriptions from the old service to the new one. Assigning
				// the same instance again changes nothing, and assigning null only unsubscribes.
				if (mService != value) {
					if (mService != null) {
						mService.FilterCBSParameterChanged -= mService_FilterCBSParameterChanged;
						mService.ProcessingEnabledChanged -= mService_ProcessingEnabledChanged;
					}

					mService = value;

					if (mService != null) {
						mService.FilterCBSParameterChanged += this.mService_FilterCBSParameterChanged;
						mService.ProcessingEnabledChanged += mService_ProcessingEnabledChanged;
					}
				}
			}
		}

		private void mService_ProcessingEnabledChanged(object sender, EventArgs e)
		{
			if (Initialized && !DesignMode) {
				UpdateStat();
			}
		}

		private void mService_FilterCBSParameterChanged(object sender, EventArgs e)
		{
			// Skipped while this control is writing its own value, so the service's notification
			// for that write does not reload the slider.
			if (Initialized && !DesignMode && DisableNotifyCount == 0) {
				UpdateStat();
			}
		}

		private ParameterType mParameter;

		/// <summary>
		/// Parameter option.
		/// </summary>
		[Category("Style")]
		public ParameterType Parameter {
			[DebuggerStepThrough]
			get { return mParameter; }
			set {
				if (mParameter != value) {
					mParameter = value;
					// Outside the BeginInit/EndInit window the shapes and value are rebuilt at
					// once; inside it, EndInit does this.
					if (Initialized && !mDisposing) {
						Setup();
						UpdateStat();
					}
				}
			}
		}

		[Category("Style")]
		[DefaultValue(typeof(Color), "Control")]
		public new Color BackColor {
			get { return base.BackColor; }
			set {
				base.BackColor = value;
				this.valueSliderControl.BackColor = value;
			}
		}

		[Browsable(true)]
		[Localizable(true)]
		[Category("Slider Style")]
		[DefaultValue(typeof(string), "")]
		public string InnerLabelText {
			get { return valueSliderControl.LabelText; }
			set { valueSliderControl.LabelText = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof(Color), "ControlText")]
		[Category("Slider Style")]
		public Color InnerLabelColor {
			get { return valueSliderControl.ForeColor; }
			set { valueSliderControl.ForeColor = value; }
		}

		[Category("Slider Style")]
		[Browsable(true)]
		[DefaultValue(typeof(Color), "64,64,64")]
		public Color TickColor {
			get { return valueSliderControl.TickColor; }
			set { valueSliderControl.TickColor = value; }
		}

		private float GetValue()
		{
			// The returned value is on a scale where 1 maps to the slider Maximum. An enum value
			// outside the four cases throws NotSupportedException.
			switch(Parameter) {
				case ParameterType.Contrast:
					return mService.GetContrastInterpolateValue();
				case ParameterType.Brightness:
					return mService.GetBrightnessInterpolateValue();
				case ParameterType.Saturation:
					return mService.GetSaturationInterpolateValue();
				case ParameterType.WhiteBalance:
					return mService.GetWhiteBalanceInterpolateValue();
				default:
					throw (new System.NotSupportedException("Option"));
			}
		}

		private void SetValue(float value)
		{
			if(!Initialized || DesignMode) {
				return;
			}
			try {
				// Stays raised for the whole service call and is lowered in finally even if the
				// call throws, so the FilterCBSParameterChanged caused by this write is ignored.
				++DisableNotifyCount;
				switch(Parameter) {
					case ParameterType.Contrast:
						mService.SetContrastKeyframeValue(value);
						break;
					case ParameterType.Brightness:
						mService.SetBrightnessKeyframeValue(value);
						break;
					case ParameterType.Saturation:
						mService.SetSaturationKeyframeValue(value);
						break;
					case ParameterType.WhiteBalance:
						mService.SetWhiteBalanceKeyframeValue(value);
						break;
					default:
						throw (new System.NotSupportedException("Option"));
				}
			}
			finally {
				--DisableNotifyCount;
			}
		}

		private void Setup()
		{
			// Shapes are rebuilt from scratch on every call, and only WhiteBalance gets labels, so
			// switching to another parameter leaves the slider without shapes.
			this.valueSliderControl.Shapes.Clear();

			switch(Parameter) {
				case ParameterType.WhiteBalance: {
						ValueSliderShape ShapeA = new ValueSliderShape();
						ValueSliderShape ShapeB = new ValueSliderShape();

						ShapeA.Text1 = Localize.Title_LooksWarm_A044758B04964CCA9E0062519812D0C5;
						ShapeB.Text1 = Localize.Title_LooksCold_2FA2B119B10E4353A0EBB2F67B945FF4;

						// The label colour is copied at this point; a later InnerLabelColor change
						// reaches these shapes only when Setup runs again.
						ShapeA.ForeColor = InnerLabelColor;
						ShapeB.ForeColor = InnerLabelColor;

						// The warm label sits at the right end under the track and the cold label
						// at the left end.
						ShapeA.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
						ShapeB.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

						this.valueSliderControl.Shapes.Add(ShapeA);
						this.valueSliderControl.Shapes.Add(ShapeB);
					}
					break;
			}
		}

		private void UpdateStat()
		{
			// Without a service the slider is disabled and its current value is left unchanged.
			if(mService == null) {
				valueSliderControl.Enabled = false;
				return;
			}

			valueSliderControl.Enabled = mService.ProcessingEnabled;

			++DisableNotifyCount;
			// Scales the service value to the slider range, e.g. 0.25 * 100 gives 25. The counter
			// keeps the resulting ValueChanged from being written back.
			valueSliderControl.Value = valueSliderControl.Maximum * GetValue();
			--DisableNotifyCount;
		}

		private void valueSliderControl_ValueChanged(object sender, EventArgs e)
		{
			if(DisableNotifyCount == 0 && Service != null && DisableNotifyCount == 0) {
				// Rounds to whole slider steps before scaling back, e.g. 37.6 becomes 38 and is
				// sent as 0.38.
				double Value = Math.Round(this.valueSliderControl.Value);
				float fValue = (float)(Value / valueSliderControl.Maximum);
				Medulla.VerboseEvent("OptionSliderControl::ValueChanged " + this.Parameter + " = " + fValue);

				++DisableNotifyCount;
				SetValue(fValue);
				--DisableNotifyCount;
			}
		}

		private void valueSliderControl_EnabledChanged(object sender, EventArgs e)
		{
			// A disabled slider hides its button and fly-out and drops the track shadow; enabling
			// it restores the settings from InitializeComponent.
			if(valueSliderControl.Enabled) {
				this.valueSliderControl.SliderFlyOut = ValueSliderControl.FlyOutStyle.Right;
				this.valueSliderControl.ButtonStyle = ValueSliderControl.ButtonType.Default;
				this.valueSliderControl.ShowButtonOnHover = false;
				this.valueSliderControl.TrackShadow = true;
			}
			else {
				this.valueSliderControl.SliderFlyOut = ValueSliderControl.FlyOutStyle.None;
				this.valueSliderControl.ButtonStyle = ValueSliderControl.ButtonType.None;
				this.valueSliderControl.ShowButtonOnHover = true;
				this.valueSliderControl.TrackShadow = false;
			}
		}
	}
}
