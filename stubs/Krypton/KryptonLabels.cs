// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which no package registry
// serves: a thin layer on Windows Forms. This file: KryptonLabel, KryptonLinkLabel, KryptonWrapLabel.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	/// <summary>
	/// A Label showing its image left of its text, sized to both (AutoSize on). Its font is the one
	/// set on it, otherwise the ambient font as its LabelStyle makes it (bold, title).
	/// </summary>
	public class KryptonLabel : Label
	{
		private const int ImageGap = 3;
		private const TextFormatFlags TextFlags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;

		private readonly ContentValues mValues;
		private readonly PaletteLabel mStateCommon = new PaletteLabel();
		private LabelStyle mLabelStyle = LabelStyle.NormalControl;
		private bool mFontSet;
		private Font mStyleFont;

		public KryptonLabel()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			mValues = new ContentValues(this, () => Image, value => Image = value);
			mStateCommon.Changed += delegate { Invalidate(); };
			AutoSize = true;
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContentValues Values
		{
			get { return mValues; }
		}

		[Category("Visuals")]
		[DefaultValue(LabelStyle.NormalControl)]
		public LabelStyle LabelStyle
		{
			get { return mLabelStyle; }
			set
			{
				if (mLabelStyle != value)
				{
					mLabelStyle = value;
					OnFontChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteLabel StateCommon
		{
			get { return mStateCommon; }
		}

		/// <summary>Font style the kind of label adds (the link label underlines).</summary>
		internal virtual FontStyle ExtraFontStyle
		{
			get { return FontStyle.Regular; }
		}

		public override Font Font
		{
			get
			{
				if (mFontSet)
				{
					return base.Font;
				}
				if (mStyleFont == null)
				{
					mStyleFont = Palette.StyleFont(mLabelStyle, base.Font, ExtraFontStyle);
				}
				return mStyleFont;
			}
			set
			{
				mFontSet = value != null;
				base.Font = value;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			mStyleFont = null;
			base.OnFontChanged(e);
			if (AutoSize)
			{
				Size = PreferredSize;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (AutoSize)
			{
				Size = PreferredSize;
			}
			Invalidate();
		}

		public new Image Image
		{
			get { return base.Image; }
			set
			{
				base.Image = value;
				if (AutoSize)
				{
					Size = PreferredSize;
				}
				Invalidate();
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = string.IsNullOrEmpty(Text) ? Size.Empty : TextRenderer.MeasureText(Text, Font, Size.Empty, TextFlags);
			if (Image != null)
			{
				size.Width += Image.Width + (size.Width > 0 ? ImageGap : 0);
				size.Height = Math.Max(size.Height, Image.Height);
			}
			return new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
			int x = r.X;
			if (Image != null)
			{
				int y = r.Y + (r.Height - Image.Height) / 2;
				// StateCommon is read only for its image effect. Text colour and font set on
				// StateCommon never reach the drawing, which uses ForeColor and Font. In Krypton,
				// StateCommon's short text colour and font do restyle the label's text.
				if (!Enabled || mStateCommon.Image.Effect == PaletteImageEffect.Disabled)
				{
					ControlPaint.DrawImageDisabled(e.Graphics, Image, x, y, BackColor);
				}
				else
				{
					e.Graphics.DrawImage(Image, x, y, Image.Width, Image.Height);
				}
				x += Image.Width + ImageGap;
			}
			if (!string.IsNullOrEmpty(Text))
			{
				TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height),
					Enabled ? ForeColor : SystemColors.GrayText, TextFlags);
			}
		}
	}

	/// <summary>A KryptonLabel shown as a link (underlined, link colour, hand cursor); a click raises LinkClicked.</summary>
	public class KryptonLinkLabel : KryptonLabel
	{
		/// <summary>
		/// One fixed colour is used however often the link has been clicked. Krypton's
		/// KryptonLinkLabel has a LinkVisited state with a palette colour of its own.
		/// </summary>
		private static readonly Color LinkColor = Color.FromArgb(0, 102, 204);

		private bool mForeColorSet;

		public KryptonLinkLabel()
		{
			Cursor = Cursors.Hand;
		}

		[Category("Action")]
		public event EventHandler LinkClicked;

		internal override FontStyle ExtraFontStyle
		{
			get { return FontStyle.Underline; }
		}

		public override Color ForeColor
		{
			get { return mForeColorSet ? base.ForeColor : LinkColor; }
			set
			{
				mForeColorSet = !value.IsEmpty;
				base.ForeColor = value;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			OnLinkClicked(e);
		}

		protected virtual void OnLinkClicked(EventArgs e)
		{
			EventHandler handler = LinkClicked;
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}

	/// <summary>
	/// A Label (AutoSize on) that wraps at its line breaks. StateCommon.Font and StateCommon.TextColor
	/// win over Font and ForeColor; without either the font is the one LabelStyle makes of the ambient one.
	/// </summary>
	public class KryptonWrapLabel : Label
	{
		private readonly PaletteWrapLabel mStateCommon = new PaletteWrapLabel();
		private LabelStyle mLabelStyle = LabelStyle.NormalControl;
		private bool mFontSet;
		private Font mStyleFont;

		public KryptonWrapLabel()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			mStateCommon.Changed += delegate
			{
				OnFontChanged(EventArgs.Empty);
				Invalidate();
			};
			AutoSize = true;
		}

		[Category("Visuals")]
		[DefaultValue(LabelStyle.NormalControl)]
		public LabelStyle LabelStyle
		{
			get { return mLabelStyle; }
			set
			{
				if (mLabelStyle != value)
				{
					mLabelStyle = value;
					OnFontChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteWrapLabel StateCommon
		{
			get { return mStateCommon; }
		}

		public override Font Font
		{
			get
			{
				if (mStateCommon.Font != null)
				{
					return mStateCommon.Font;
				}
				if (mFontSet)
				{
					return base.Font;
				}
				if (mStyleFont == null)
				{
					mStyleFont = Palette.StyleFont(mLabelStyle, base.Font, FontStyle.Regular);
				}
				return mStyleFont;
			}
			set
			{
				mFontSet = value != null;
				base.Font = value;
			}
		}

		public override Color ForeColor
		{
			get { return Palette.Over(base.ForeColor, mStateCommon.TextColor); }
			set { base.ForeColor = value; }
		}

		protected override void OnFontChanged(EventArgs e)
		{
			mStyleFont = null;
			base.OnFontChanged(e);
		}
	}
}
