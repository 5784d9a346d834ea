// Stand-in for melveLia's UI.Controls ValueSliderControl (not served by any registry): a horizontal
// slider from Minimum to Maximum, painted by hand: the track with its progress from 0 to Value,
// ticks every LargeChange, a rounded button, a label, the shapes' captions in their corners and,
// while dragging, the value beside the button. Mouse and arrow/page keys set Value. The other
// designer properties (animation, shadow, hover, orientation...) are kept as set.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace melveLia.UI.Controls
{
	public class ValueSliderControl : Control
	{
		public enum AnimateSpeed
		{
			Normal
		}

		public enum ButtonType
		{
			Default,
			None
		}

		public enum FlyOutStyle
		{
			None,
			Right
		}

		public enum TickMode
		{
			LargeStepped
		}

		public enum TrackType
		{
			Value
		}

		public delegate void ValueChangedDelegate(object sender, EventArgs e);

		private const int TickLength = 4;
		private const int Gap = 2;

		private readonly ValueSliderShapeCollection mShapes = new ValueSliderShapeCollection();
		private double mMinimum = 0;
		private double mMaximum = 100;
		private double mValue = 0;
		private double mSmallChange = 1;
		private double mLargeChange = 10;
		private bool mDragging;

		private bool mAnimated;
		private float mAnimationSize;
		private AnimateSpeed mAnimationSpeed = AnimateSpeed.Normal;
		private Image mBackGroundImage;
		private Color mButtonAccentColor = Color.Gray;
		private Color mButtonBorderColor = Color.Black;
		private Color mButtonColor = Color.DimGray;
		private uint mButtonCornerRadius = 4;
		private Size mButtonSize = new Size(20, 12);
		private ButtonType mButtonStyle = ButtonType.Default;
		private Font mFlyOutFont;
		private string mLabelText;
		private Point mLabelTextLocation;
		private Orientation mOrientation = Orientation.Horizontal;
		private bool mShowButtonOnHover;
		private FlyOutStyle mSliderFlyOut = FlyOutStyle.None;
		private bool mSmoothScrolling;
		private Color mTickColor = Color.DimGray;
		private TickStyle mTickStyle = TickStyle.TopLeft;
		private TickMode mTickType = TickMode.LargeStepped;
		private Color mTrackBorderColor = Color.Gray;
		private int mTrackDepth = 5;
		private Color mTrackFillColor = Color.White;
		private Color mTrackProgressColor = Color.SteelBlue;
		private bool mTrackShadow;
		private Color mTrackShadowColor = Color.DarkGray;
		private TrackType mTrackStyle = TrackType.Value;

		public event ValueChangedDelegate ValueChanged;

		public ValueSliderControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
			mShapes.Changed += delegate { Invalidate(); };
		}

		#region Value

		[Category("Behavior")]
		public double Minimum
		{
			get { return mMinimum; }
			set
			{
				mMinimum = value;
				mMaximum = Math.Max(mMaximum, value);
				Value = mValue;
				Invalidate();
			}
		}

		[Category("Behavior")]
		public double Maximum
		{
			get { return mMaximum; }
			set
			{
				mMaximum = value;
				mMinimum = Math.Min(mMinimum, value);
				Value = mValue;
				Invalidate();
			}
		}

		/// <summary>The value, clamped to [Minimum, Maximum]; ValueChanged is raised on a change.</summary>
		[Category("Behavior")]
		public double Value
		{
			get { return mValue; }
			set
			{
				value = Math.Max(mMinimum, Math.Min(mMaximum, value));
				if (mValue != value)
				{
					mValue = value;
					Invalidate();
					ValueChangedDelegate handler = ValueChanged;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
				}
			}
		}

		[Category("Behavior")]
		public double SmallChange
		{
			get { return mSmallChange; }
			set { mSmallChange = value; }
		}

		[Category("Behavior")]
		public double LargeChange
		{
			get { return mLargeChange; }
			set { Set(ref mLargeChange, value); }
		}

		#endregion

		#region Appearance

		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueSliderShapeCollection Shapes
		{
			get { return mShapes; }
		}

		[Category("Appearance")]
		public string LabelText
		{
			get { return mLabelText; }
			set { Set(ref mLabelText, value); }
		}

		[Category("Appearance")]
		public Point LabelTextLocation
		{
			get { return mLabelTextLocation; }
			set { Set(ref mLabelTextLocation, value); }
		}

		[Category("Slider Track")]
		public Color TrackFillColor
		{
			get { return mTrackFillColor; }
			set { Set(ref mTrackFillColor, value); }
		}

		[Category("Slider Track")]
		public Color TrackProgressColor
		{
			get { return mTrackProgressColor; }
			set { Set(ref mTrackProgressColor, value); }
		}

		[Category("Slider Track")]
		public Color TrackBorderColor
		{
			get { return mTrackBorderColor; }
			set { Set(ref mTrackBorderColor, value); }
		}

		/// <summary>Height of the track in pixels.</summary>
		[Category("Slider Track")]
		public int TrackDepth
		{
			get { return mTrackDepth; }
			set { Set(ref mTrackDepth, value); }
		}

		[Category("Slider Track")]
		public bool TrackShadow
		{
			get { return mTrackShadow; }
			set { Set(ref mTrackShadow, value); }
		}

		[Category("Slider Track")]
		public Color TrackShadowColor
		{
			get { return mTrackShadowColor; }
			set { Set(ref mTrackShadowColor, value); }
		}

		[Category("Slider Track")]
		public TrackType TrackStyle
		{
			get { return mTrackStyle; }
			set { Set(ref mTrackStyle, value); }
		}

		[Category("Slider Ticks")]
		public Color TickColor
		{
			get { return mTickColor; }
			set { Set(ref mTickColor, value); }
		}

		[Category("Slider Ticks")]
		public TickStyle TickStyle
		{
			get { return mTickStyle; }
			set { Set(ref mTickStyle, value); }
		}

		[Category("Slider Ticks")]
		public TickMode TickType
		{
			get { return mTickType; }
			set { Set(ref mTickType, value); }
		}

		[Category("Slider Button")]
		public ButtonType ButtonStyle
		{
			get { return mButtonStyle; }
			set { Set(ref mButtonStyle, value); }
		}

		[Category("Slider Button")]
		public Color ButtonColor
		{
			get { return mButtonColor; }
			set { Set(ref mButtonColor, value); }
		}

		[Category("Slider Button")]
		public Color ButtonBorderColor
		{
			get { return mButtonBorderColor; }
			set { Set(ref mButtonBorderColor, value); }
		}

		[Category("Slider Button")]
		public Color ButtonAccentColor
		{
			get { return mButtonAccentColor; }
			set { Set(ref mButtonAccentColor, value); }
		}

		[Category("Slider Button")]
		public Size ButtonSize
		{
			get { return mButtonSize; }
			set { Set(ref mButtonSize, value); }
		}

		[Category("Slider Button")]
		public uint ButtonCornerRadius
		{
			get { return mButtonCornerRadius; }
			set { Set(ref mButtonCornerRadius, value); }
		}

		[Category("Slider Button")]
		public bool ShowButtonOnHover
		{
			get { return mShowButtonOnHover; }
			set { Set(ref mShowButtonOnHover, value); }
		}

		/// <summary>Right: the value is shown beside the button while dragging.</summary>
		[Category("Slider Button")]
		public FlyOutStyle SliderFlyOut
		{
			get { return mSliderFlyOut; }
			set { Set(ref mSliderFlyOut, value); }
		}

		/// <summary>Font of the fly-out value; the control's Font when null.</summary>
		[Category("Slider Button")]
		public Font FlyOutFont
		{
			get { return mFlyOutFont; }
			set { Set(ref mFlyOutFont, value); }
		}

		[Category("Appearance")]
		public Image BackGroundImage
		{
			get { return mBackGroundImage; }
			set { Set(ref mBackGroundImage, value); }
		}

		[Category("Appearance")]
		public Orientation Orientation
		{
			get { return mOrientation; }
			set { Set(ref mOrientation, value); }
		}

		[Category("Behavior")]
		public bool SmoothScrolling
		{
			get { return mSmoothScrolling; }
			set { Set(ref mSmoothScrolling, value); }
		}

		[Category("Animation")]
		public bool Animated
		{
			get { return mAnimated; }
			set { Set(ref mAnimated, value); }
		}

		[Category("Animation")]
		public float AnimationSize
		{
			get { return mAnimationSize; }
			set { Set(ref mAnimationSize, value); }
		}

		[Category("Animation")]
		public AnimateSpeed AnimationSpeed
		{
			get { return mAnimationSpeed; }
			set { Set(ref mAnimationSpeed, value); }
		}

		#endregion

		#region Input

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!Enabled || e.Handled)
			{
				return;
			}
			switch (e.KeyCode)
			{
				case Keys.Right:
				case Keys.Up:
					Value += mSmallChange;
					break;
				case Keys.Left:
				case Keys.Down:
					Value -= mSmallChange;
					break;
				case Keys.PageUp:
					Value += mLargeChange;
					break;
				case Keys.PageDown:
					Value -= mLargeChange;
					break;
				default:
					return;
			}
			e.Handled = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Enabled && e.Button == MouseButtons.Left)
			{
				Focus();
				mDragging = true;
				Capture = true;
				Value = XToValue(e.X);
				Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (mDragging && Enabled)
			{
				Value = XToValue(e.X);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			EndDrag();
		}

		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			if (!Capture)
			{
				EndDrag();
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			EndDrag();
			base.OnEnabledChanged(e);
		}

		private void EndDrag()
		{
			if (mDragging)
			{
				mDragging = false;
				Capture = false;
				Invalidate();
			}
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle track = TrackBounds();
			int centerY = track.Top + track.Height / 2;
			int half = Math.Max(mButtonSize.Height, mTrackDepth) / 2;

			// track and its progress from 0 (clamped into range) to Value
			using (Brush fill = new SolidBrush(mTrackFillColor))
			{
				g.FillRectangle(fill, track);
			}
			float zeroX = ValueToX(Math.Max(mMinimum, Math.Min(mMaximum, 0.0)));
			float valueX = ValueToX(mValue);
			using (Brush progress = new SolidBrush(mTrackProgressColor))
			{
				g.FillRectangle(progress, Math.Min(zeroX, valueX), track.Top, Math.Abs(valueX - zeroX), track.Height);
			}
			using (Pen border = new Pen(mTrackBorderColor))
			{
				g.DrawRectangle(border, track);
			}

			// ticks every LargeChange, above the track
			if (mTickStyle == TickStyle.TopLeft && mLargeChange > 0 && mMaximum > mMinimum)
			{
				int count = (int)Math.Floor((mMaximum - mMinimum) / mLargeChange + 1e-9);
				if (count <= track.Width / 2)
				{
					using (Pen tick = new Pen(mTickColor))
					{
						for (int i = 0; i <= count; i++)
						{
							float x = ValueToX(mMinimum + i * mLargeChange);
							g.DrawLine(tick, x, centerY - half - Gap - TickLength, x, centerY - half - Gap);
						}
					}
				}
			}

			// label and shapes
			if (!string.IsNullOrEmpty(mLabelText))
			{
				TextRenderer.DrawText(g, mLabelText, Font, mLabelTextLocation, ForeColor, TextFormatFlags.NoPrefix);
			}
			foreach (ValueSliderShape shape in mShapes)
			{
				DrawShape(g, shape);
			}

			// button, and the value beside it while dragging
			RectangleF button = new RectangleF(valueX - mButtonSize.Width / 2f, centerY - mButtonSize.Height / 2f, mButtonSize.Width, mButtonSize.Height);
			if (mButtonStyle != ButtonType.None && button.Width > 0 && button.Height > 0)
			{
				SmoothingMode smoothing = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using (GraphicsPath path = RoundedRectangle(button, mButtonCornerRadius))
				using (Brush fill = new SolidBrush(mButtonColor))
				using (Pen border = new Pen(mButtonBorderColor))
				{
					g.FillPath(fill, path);
					g.DrawPath(border, path);
				}
				g.SmoothingMode = smoothing;
			}
			if (mDragging && mSliderFlyOut == FlyOutStyle.Right)
			{
				Font font = mFlyOutFont ?? Font;
				string text = Math.Round(mValue).ToString(CultureInfo.CurrentCulture);
				Size size = TextRenderer.MeasureText(g, text, font);
				int x = (int)button.Right + Gap;
				if (x + size.Width > ClientSize.Width)
				{
					x = (int)button.Left - Gap - size.Width;
				}
				TextRenderer.DrawText(g, text, font, new Point(x, centerY - size.Height / 2), ForeColor, TextFormatFlags.NoPrefix);
			}
		}

		/// <summary>Draws the shape's Text1 in the corner (or edge middle) named by its Anchor.</summary>
		private void DrawShape(Graphics g, ValueSliderShape shape)
		{
			if (string.IsNullOrEmpty(shape.Text1))
			{
				return;
			}
			Size size = TextRenderer.MeasureText(g, shape.Text1, Font);
			Rectangle client = ClientRectangle;
			bool left = (shape.Anchor & AnchorStyles.Left) != 0;
			bool right = (shape.Anchor & AnchorStyles.Right) != 0;
			bool top = (shape.Anchor & AnchorStyles.Top) != 0;
			bool bottom = (shape.Anchor & AnchorStyles.Bottom) != 0;
			int x = left == right ? (client.Width - size.Width) / 2 : left ? 0 : client.Width - size.Width;
			int y = top == bottom ? (client.Height - size.Height) / 2 : top ? 0 : client.Height - size.Height;
			TextRenderer.DrawText(g, shape.Text1, Font, new Point(x, y), shape.ForeColor, TextFormatFlags.NoPrefix);
		}

		private static GraphicsPath RoundedRectangle(RectangleF r, float radius)
		{
			GraphicsPath path = new GraphicsPath();
			float d = Math.Min(2 * radius, Math.Min(r.Width, r.Height));
			if (d <= 0)
			{
				path.AddRectangle(r);
				return path;
			}
			path.AddArc(r.Left, r.Top, d, d, 180, 90);
			path.AddArc(r.Right - d, r.Top, d, d, 270, 90);
			path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
			path.AddArc(r.Left, r.Bottom - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		#endregion

		/// <summary>The track: vertically centred, inset so the button fits at both ends.</summary>
		private Rectangle TrackBounds()
		{
			int inset = mButtonSize.Width / 2 + 1;
			return new Rectangle(inset, (ClientSize.Height - mTrackDepth) / 2, Math.Max(1, ClientSize.Width - 2 * inset - 1), mTrackDepth);
		}

		private float ValueToX(double value)
		{
			Rectangle track = TrackBounds();
			double range = mMaximum - mMinimum;
			double t = range > 0 ? (value - mMinimum) / range : 0;
			return (float)(track.Left + t * track.Width);
		}

		private double XToValue(int x)
		{
			Rectangle track = TrackBounds();
			return mMinimum + (double)(x - track.Left) / track.Width * (mMaximum - mMinimum);
		}

		private void Set<T>(ref T field, T value)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				field = value;
				Invalidate();
			}
		}
	}
}
