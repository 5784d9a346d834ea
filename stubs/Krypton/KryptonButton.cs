// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which no package registry
// serves: a thin layer on Windows Forms. This file: KryptonButton and the Values of buttons and labels.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	/// <summary>The values of a button or label: Text is the control's Text, Image its Image.</summary>
	public class ContentValues
	{
		private readonly Control mOwner;
		private readonly Func<Image> mGetImage;
		private readonly Action<Image> mSetImage;

		internal ContentValues(Control owner, Func<Image> getImage, Action<Image> setImage)
		{
			mOwner = owner;
			mGetImage = getImage;
			mSetImage = setImage;
		}

		[Category("Visuals")]
		public string Text
		{
			get { return mOwner.Text; }
			set { mOwner.Text = value; }
		}

		[Category("Visuals")]
		public Image Image
		{
			get { return mGetImage(); }
			set { mSetImage(value); }
		}
	}

	/// <summary>
	/// A Button painted from its palette: the state bag (StateDisabled while disabled, StateNormal
	/// otherwise; OverrideDefault on top while it is the default button) over StateCommon over the
	/// defaults of its ButtonStyle.
	/// </summary>
	public class KryptonButton : Button, IButtonControl
	{
		private const int ImageGap = 4;

		private readonly ContentValues mValues;
		private readonly PaletteTriple mStateCommon = new PaletteTriple();
		private readonly PaletteTriple mStateNormal = new PaletteTriple();
		private readonly PaletteTriple mStateDisabled = new PaletteTriple();
		private readonly PaletteTriple mOverrideDefault = new PaletteTriple();
		private ButtonStyle mButtonStyle = ButtonStyle.Standalone;
		private bool mCanFocus = true;

		// resolved look
		private Color mBack;
		private Color mTextColor;
		private Font mTextFont;
		private BorderLook mBorder;

		public KryptonButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			// the palette back is painted over the parent's background (rounded corners show it)
			base.BackColor = Color.Transparent;
			mValues = new ContentValues(this, () => Image, value => Image = value);
			EventHandler changed = delegate { Apply(); };
			mStateCommon.Changed += changed;
			mStateNormal.Changed += changed;
			mStateDisabled.Changed += changed;
			mOverrideDefault.Changed += changed;
			Apply();
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContentValues Values
		{
			get { return mValues; }
		}

		[Category("Visuals")]
		[DefaultValue(ButtonStyle.Standalone)]
		public ButtonStyle ButtonStyle
		{
			get { return mButtonStyle; }
			set
			{
				if (mButtonStyle != value)
				{
					mButtonStyle = value;
					Apply();
				}
			}
		}

		/// <summary>False makes the button not selectable: a click does not take the focus.</summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public new bool CanFocus
		{
			get { return mCanFocus && base.CanFocus; }
			set
			{
				mCanFocus = value;
				SetStyle(ControlStyles.Selectable, value);
			}
		}

		/// <summary>
		/// Clicks the button (also as a form's Accept/CancelButton); one that can't take the focus still clicks.
		/// </summary>
		public new void PerformClick()
		{
			if (Visible && Enabled)
			{
				OnClick(EventArgs.Empty);
			}
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteTriple StateCommon
		{
			get { return mStateCommon; }
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteTriple StateNormal
		{
			get { return mStateNormal; }
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteTriple StateDisabled
		{
			get { return mStateDisabled; }
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteTriple OverrideDefault
		{
			get { return mOverrideDefault; }
		}

		/// <summary>Resolves the palette into the look and applies the padding.</summary>
		private void Apply()
		{
			bool lowProfile = mButtonStyle == ButtonStyle.LowProfile;
			// The starting colours are system colours, so an unset palette gives a plain Windows
			// look rather than the theme colours of a Krypton palette. LowProfile here never draws
			// a back or a border, whereas Krypton's low-profile button shows them while the mouse
			// is over it or it is pressed.
			Color back = lowProfile ? Color.Transparent : SystemColors.Control;
			Color text = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
			Font font = null;
			Padding padding = new Padding(6, 3, 6, 3);
			BorderLook border = new BorderLook(SystemColors.ControlDark, 1);
			border.Draw = !lowProfile;

			// Only the normal, disabled and default states are layered here, so hovering, pressing
			// or focusing the button never changes its colours. Krypton's KryptonButton also has
			// StateTracking, StatePressed and OverrideFocus for those moments.
			PaletteTriple state = Enabled ? mStateNormal : mStateDisabled;
			PaletteTriple[] layers = Enabled && IsDefault
				? new[] { mStateCommon, state, mOverrideDefault }
				: new[] { mStateCommon, state };
			foreach (PaletteTriple layer in layers)
			{
				back = Palette.Over(back, layer.Back.Color1);
				text = Palette.Over(text, layer.Content.ShortText.Color1);
				font = Palette.Over(font, layer.Content.ShortText.Font);
				padding = Palette.Over(padding, layer.Content.Padding);
				layer.Border.OverlayOn(ref border);
			}

			bool resize = !Equals(mTextFont, font) || mBorder.Room != border.Room || Padding != padding;
			mBack = back;
			mTextColor = text;
			mTextFont = font;
			mBorder = border;
			Padding = padding;
			if (resize && AutoSize && Parent != null)
			{
				Parent.PerformLayout(this, "Bounds");
			}
			Invalidate();
		}

		private Font TextFont
		{
			get { return mTextFont ?? Font; }
		}

		private Size ContentSize()
		{
			Size size = string.IsNullOrEmpty(Text)
				? Size.Empty
				: TextRenderer.MeasureText(Text, TextFont, Size.Empty, TextFormatFlags.NoPrefix);
			if (Image != null)
			{
				size.Width += Image.Width + (size.Width > 0 ? ImageGap : 0);
				size.Height = Math.Max(size.Height, Image.Height);
			}
			return size;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			Size content = ContentSize();
			Padding room = mBorder.Room;
			return new Size(content.Width + Padding.Horizontal + room.Horizontal,
				content.Height + Padding.Vertical + room.Vertical);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Palette.DrawBox(g, ClientRectangle, mBack, mBorder);

			Rectangle content = ClientRectangle;
			Padding room = mBorder.Room;
			content = new Rectangle(content.X + room.Left + Padding.Left, content.Y + room.Top + Padding.Top,
				content.Width - room.Horizontal - Padding.Horizontal, content.Height - room.Vertical - Padding.Vertical);
			Size size = ContentSize();
			int x = content.X + Math.Max(0, (content.Width - size.Width) / 2);
			if (Image != null)
			{
				int y = content.Y + (content.Height - Image.Height) / 2;
				if (Enabled)
				{
					g.DrawImage(Image, x, y, Image.Width, Image.Height);
				}
				else
				{
					ControlPaint.DrawImageDisabled(g, Image, x, y, mBack);
				}
				x += Image.Width + ImageGap;
			}
			if (!string.IsNullOrEmpty(Text))
			{
				Rectangle textBounds = new Rectangle(x, content.Y, Math.Max(0, content.Right - x), content.Height);
				TextRenderer.DrawText(g, Text, TextFont, textBounds, mTextColor,
					TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
			}
			if (Focused && ShowFocusCues)
			{
				Rectangle focus = ClientRectangle;
				focus.Inflate(-3, -3);
				ControlPaint.DrawFocusRectangle(g, focus);
			}
		}

		public override void NotifyDefault(bool value)
		{
			base.NotifyDefault(value);
			Apply();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Apply();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}
	}
}
