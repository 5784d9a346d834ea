/*
 * Shows a button with a comment label above it on a panel whose background blinks between two
 * translucent reds, driven by the designer's 400 ms timer. Clicks on the inner button are
 * re-raised as this control's own Click.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace melveLia.VidTriUI
{
    public partial class OverlayButtonControl : UserControl
    {
        public OverlayButtonControl()
        {
            InitializeComponent();
            // Needed before BackColor takes a partly transparent color, since WinForms rejects an
            // alpha below 255 otherwise and the first timer tick would throw.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            AutoSize = true;
        }

        public string CommentText
        {
            [DebuggerStepThrough]
            get { return commentLabel.Text; }
            set { commentLabel.Text = value; }
        }

        public string ButtonText
        {
            [DebuggerStepThrough]
            get { return button.Text; }
            set { button.Text = value; }
        }

        public Image ButtonImage
        {
            [DebuggerStepThrough]
            get { return button.Values.Image; }
            set { button.Values.Image = value; }
        }

        void BlinkStateA()
        {
            button.OverrideDefault.Content.ShortText.Color1 = Color.White;
            commentLabel.StateCommon.TextColor = Color.White;
            BackColor = Color.FromArgb(100, Color.Red);
        }


        void BlinkStateB()
        {
            button.OverrideDefault.Content.ShortText.Color1 = Color.White;
            commentLabel.StateCommon.TextColor = Color.White;
            BackColor = Color.FromArgb(160, Color.OrangeRed);
        }

        int TickCount;

        private void blinkTimer_Tick(object sender, EventArgs e)
        {
            TickCount++;
            // Every third tick shows state B and the rest state A: at 400 ms, ticks 1 and 2 show
            // the 100-alpha red and tick 3 shows the 160-alpha orange-red, a 1.2 s cycle.
            if (TickCount % 3 == 0)
                BlinkStateB();
            else
                BlinkStateA();
            button.Refresh();

        }

        private void button_Click(object sender, EventArgs e)
        {
            // Lets callers subscribe to this control's Click instead of reaching the private
            // button.
            OnClick(e);
        }
    }
}
