// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which no package registry
// serves: a thin layer on Windows Forms. This file: KryptonTextBox.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	/// <summary>
	/// A border drawn around a borderless TextBox (the property TextBox) docked to fill it. The
	/// state bag (StateDisabled while disabled, StateActive while the inner box has the focus or
	/// AlwaysActive is set) over StateCommon gives the back colour, text colour and font of the inner
	/// box and the border around it. KeyDown, PreviewKeyDown and TextChanged of the
	/// inner box are raised as this control's own, with the same event args.
	/// </summary>
	public class KryptonTextBox : Control
	{
		// created before the base constructor runs, which may already ask for Text
		private readonly TextBox mTextBox = new TextBox();
		private readonly PaletteInputControlTriple mStateCommon = new PaletteInputControlTriple();
		private readonly PaletteInputControlTriple mStateActive = new PaletteInputControlTriple();
		private readonly PaletteInputControlTriple mStateDisabled = new PaletteInputControlTriple();
		private InputControlStyle mInputControlStyle = InputControlStyle.Standalone;
		private bool mAlwaysActive = true;
		private Color mBack;
		private BorderLook mBorder;
		private Padding mInset;

		public KryptonTextBox()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Selectable, false);
			mTextBox.BorderStyle = BorderStyle.None;
			mTextBox.Dock = DockStyle.Fill;
			mTextBox.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
			mTextBox.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs e) { OnPreviewKeyDown(e); };
			mTextBox.TextChanged += delegate(object sender, EventArgs e) { OnTextChanged(e); };
			mTextBox.GotFocus += delegate { Apply(); };
			mTextBox.LostFocus += delegate { Apply(); };
			Controls.Add(mTextBox);
			EventHandler changed = delegate { Apply(); };
			mStateCommon.Changed += changed;
			mStateActive.Changed += changed;
			mStateDisabled.Changed += changed;
			Apply();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TextBox TextBox
		{
			get { return mTextBox; }
		}

		[Category("Appearance")]
		public override string Text
		{
			get { return mTextBox.Text; }
			set { mTextBox.Text = value; }
		}

		[Category("Appearance")]
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign
		{
			get { return mTextBox.TextAlign; }
			set { mTextBox.TextAlign = value; }
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		public bool WordWrap
		{
			get { return mTextBox.WordWrap; }
			set { mTextBox.WordWrap = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart
		{
			get { return mTextBox.SelectionStart; }
			set { mTextBox.SelectionStart = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength
		{
			get { return mTextBox.SelectionLength; }
			set { mTextBox.SelectionLength = value; }
		}

		/// <summary>Show StateActive even without the focus.</summary>
		[Category("Visuals")]
		[DefaultValue(true)]
		public bool AlwaysActive
		{
			get { return mAlwaysActive; }
			set
			{
				if (mAlwaysActive != value)
				{
					mAlwaysActive = value;
					Apply();
				}
			}
		}

		[Category("Visuals")]
		[DefaultValue(InputControlStyle.Standalone)]
		public InputControlStyle InputControlStyle
		{
			get { return mInputControlStyle; }
			set { mInputControlStyle = value; }
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteInputControlTriple StateCommon
		{
			get { return mStateCommon; }
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteInputControlTriple StateActive
		{
			get { return mStateActive; }
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaletteInputControlTriple StateDisabled
		{
			get { return mStateDisabled; }
		}

		/// <summary>Focuses the inner text box.</summary>
		public new bool Focus()
		{
			return mTextBox.Focus();
		}

		private PaletteInputControlTriple State
		{
			get
			{
				if (!Enabled)
				{
					return mStateDisabled;
				}
				return mAlwaysActive || mTextBox.Focused ? mStateActive : null;
			}
		}

		/// <summary>Resolves the palette and applies it to the inner box and the padding around it.</summary>
		private void Apply()
		{
			Color back = Enabled ? SystemColors.Window : SystemColors.Control;
			Color text = Enabled ? SystemColors.WindowText : SystemColors.GrayText;
			Font font = null;
			Padding padding = new Padding(2);
			BorderLook border = new BorderLook(SystemColors.ControlDark, 1);

			PaletteInputControlTriple state = State;
			foreach (PaletteInputControlTriple layer in state == null ? new[] { mStateCommon } : new[] { mStateCommon, state })
			{
				back = Palette.Over(back, layer.Back.Color1);
				text = Palette.Over(text, layer.Content.Color1);
				font = Palette.Over(font, layer.Content.Font);
				layer.Border.OverlayOn(ref border);
			}

			// a TextBox takes no transparent back colour
			mBack = back.A == 255 ? back : Color.FromArgb(255, back);
			mBorder = border;
			mTextBox.BackColor = mBack;
			mTextBox.ForeColor = text;
			mTextBox.Font = font ?? Font;
			Padding room = border.Room;
			mInset = new Padding(padding.Left + room.Left, padding.Top + room.Top, padding.Right + room.Right, padding.Bottom + room.Bottom);
			Height = PreferredHeight;
			PerformLayout();
			Invalidate();
		}

		/// <summary>The inner box's single line and the border and padding around it.</summary>
		private int PreferredHeight
		{
			get { return mTextBox.PreferredHeight + mInset.Vertical; }
		}

		/// <summary>Inside the border and the content padding: where the inner box is docked.</summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = ClientRectangle;
				return new Rectangle(r.X + mInset.Left, r.Y + mInset.Top, Math.Max(0, r.Width - mInset.Horizontal), Math.Max(0, r.Height - mInset.Vertical));
			}
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, PreferredHeight, specified);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(Width, PreferredHeight);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Palette.DrawBox(e.Graphics, ClientRectangle, mBack, mBorder);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Apply();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			Apply();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			mTextBox.Focus();
		}
	}
}
