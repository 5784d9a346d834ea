/*
 * Shows one time code in an embedded Krypton text box, lets the user type it or step it with keys
 * and the mouse wheel, and draws its own rounded background and border. ValueBase picks which of
 * three time codes (needle, cut-in, cut-out) EditTimeCode reads and writes. Each one keeps a local
 * override that falls back first to a linked MediaPropertyComponent and then to defaults built
 * from the edit range and frame rate. Input goes through SetEditTimeCode, which clamps and snaps
 * the value before writing it, and UpdateTextBox then rewrites the text. Writes are pushed to the
 * linked component, and DisableNotifyCount keeps the change events that come back from that push
 * from re-entering the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using ComponentFactory.Krypton.Toolkit;
using melveLia.MedullaClr.MediaClr;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.VidTriUI
{
    public partial class TimeCodeEditControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Selects which of the three time codes EditTimeCode routes to; any value other than CutIn
        /// or CutOut is treated as Needle.
        /// </summary>
        public enum TimeValueBase { Needle, CutIn, CutOut };

        public TimeCodeEditControl()
        {
            // The designer code must run first so that textBox exists before PrvInit subscribes to
            // its inner TextBox and styles it.
            InitializeComponent();
            PrvInit();
        }

        /// <summary>
        /// Starts true so property setters refresh at once when no BeginInit/EndInit pair is used;
        /// while false, setters store values without repainting or rewriting the text.
        /// </summary>
        private bool Initialized = true;
        /// <summary>
        /// Re-entrancy counter: non-zero while this control is writing to the text box or pushing a
        /// value into MediaProperty, so the change events raised by that write are ignored and no
        /// second push starts.
        /// </summary>
        private int DisableNotifyCount;
        private void PrvInit()
        {
            // SupportsTransparentBackColor has to be enabled before BackColor is set to
            // Transparent, otherwise WinForms rejects the transparent color.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            base.BackColor = Color.Transparent;

            // Focus and wheel events are taken from the native TextBox inside the Krypton wrapper;
            // focus changes only trigger a repaint so the border can switch color.
            textBox.TextBox.GotFocus += TextBox_GotFocus;
            textBox.TextBox.LostFocus += TextBox_LostFocus;
            textBox.TextBox.MouseWheel += TextBox_MouseWheel;
            UpdateDesign();
        }

        /// <summary>
        /// Setting MediaProperty to null runs the setter's unsubscribe branch, so the linked
        /// component no longer holds handlers pointing at this disposed control.
        /// </summary>
        private void PrvDispose()
        {
            MediaProperty = null;
        }

        public void BeginInit()
        {
            // Paired with EndInit by designer-generated code; between the two calls, setters skip
            // Invalidate and UpdateTextBox.
            Initialized = false;
        }

        public void EndInit()
        {
            Initialized = true;
            // Applies every style and size change that was deferred during initialization in one
            // pass.
            UpdateDesign();
            UpdateTextSize();
        }

        private MediaPropertyComponent mMediaProperty;
        [Category("Linking")]
        public MediaPropertyComponent MediaProperty
        {
            get { return mMediaProperty; }
            set
            {
                // Re-assigning the same instance is a no-op, so handlers are never attached twice;
                // otherwise handlers move from the old component to the new one.
                if (!ReferenceEquals(mMediaProperty, value))
                {
                    if (mMediaProperty != null)
                    {
                        mMediaProperty.MediaRangeChanged -= mMediaProperty_MediaRangeChanged;
                        mMediaProperty.MediaTimeChanged -= mMediaProperty_MediaTimeChanged;
                        mMediaProperty.MediaChanged -= mMediaProperty_MediaChanged;
                    }

                    mMediaProperty = value;

                    if (mMediaProperty != null)
                    {
                        mMediaProperty.MediaRangeChanged += mMediaProperty_MediaRangeChanged;
                        mMediaProperty.MediaTimeChanged += mMediaProperty_MediaTimeChanged;
                        mMediaProperty.MediaChanged += mMediaProperty_MediaChanged;
                    }
                }
            }
        }

        /// <summary>
        /// All three media handlers only refresh the text. They do nothing in the designer, before
        /// EndInit, or while this control's own push is raising the event.
        /// </summary>
        void mMediaProperty_MediaChanged(object sender, EventArgs e)
        {
            if (!DesignMode && Initialized && DisableNotifyCount == 0)
            {
                UpdateTextBox();
            }
        }

        void mMediaProperty_MediaTimeChanged(object sender, EventArgs e)
        {
            if (!DesignMode && Initialized && DisableNotifyCount == 0)
            {
                UpdateTextBox();
            }
        }

        void mMediaProperty_MediaRangeChanged(object sender, EventArgs e)
        {
            if (!DesignMode && Initialized && DisableNotifyCount == 0)
            {
                UpdateTextBox();
            }
        }


        private TimeValueBase mValueBase;
        [Category("Edit")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeValueBase ValueBase
        {
            get { return mValueBase; }
            set
            {
                // Unlike the time code setters, this refreshes the text immediately, because the
                // displayed value is EditTimeCode and that now routes to a different field.
                if (mValueBase != value)
                {
                    mValueBase = value;

                    if (Initialized)
                    {
                        UpdateTextBox();
                    }
                }
            }
        }

        /// <summary>
        /// Holds TimeCode.Disabled when there is no local override, and the getter then falls back
        /// to the media time and finally to frame zero at the current rate.
        /// </summary>
        private TimeCode mNeedleTimeCode = TimeCode.Disabled;
        [Category("Edit")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode NeedleTimeCode
        {
            get
            {
                TimeCode tc = mNeedleTimeCode;

                // Fallback chain: local value, then the linked component's media time, then a zero
                // time code built from FrameRate's Den and Num.
                if (tc == TimeCode.Disabled && MediaProperty != null)
                {
                    tc = MediaProperty.MediaTimeCode;
                }

                if (tc == TimeCode.Disabled)
                {
                    tc = TimeCode.From(0, FrameRate.Den, FrameRate.Num);
                }

                return tc;
            }
            set
            {
                // A value equal to the component's current one is stored as Disabled, so the field
                // holds only values that differ from the component.
                if (MediaProperty != null && MediaProperty.MediaTimeCode == value)
                {
                    value = TimeCode.Disabled;
                }

                if (mNeedleTimeCode != value)
                {
                    mNeedleTimeCode = value;

                    // When linked and initialized, the value is written to the component and the
                    // local field is cleared again, so later reads follow the component. If the
                    // counter is already raised, or during initialization, the value stays as a
                    // local override.
                    if (Initialized && DisableNotifyCount == 0 && MediaProperty != null && mNeedleTimeCode != TimeCode.Disabled)
                    {
                        DisableNotifyCount++;
                        MediaProperty.MediaTimeCode = value;
                        mNeedleTimeCode = TimeCode.Disabled;
                        DisableNotifyCount--;
                    }

                    if (Initialized)
                    {
                        // Only repaints; callers that change the value through input call
                        // UpdateTextBox themselves afterwards, since the echoed component event is
                        // suppressed.
                        Invalidate();
                    }
                }
            }
        }

        private TimeCode mCutInTimeCode = TimeCode.Disabled;
        [Category("Edit")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode CutInTimeCode
        {
            get
            {
                TimeCode tc = mCutInTimeCode;

                // Cut-in falls back to the component's cut-in and then to the start of the edit
                // range.
                if (tc == TimeCode.Disabled && MediaProperty != null)
                {
                    tc = MediaProperty.MediaCutInTimeCode;
                }

                if (tc == TimeCode.Disabled)
                {
                    tc = EditStartTimeCode;
                }

                return tc;
            }
            set
            {
                // Same override rule as NeedleTimeCode: equal to the component's value means no
                // local override.
                if (MediaProperty != null && MediaProperty.MediaCutInTimeCode == value)
                {
                    value = TimeCode.Disabled;
                }

                if (mCutInTimeCode != value)
                {
                    mCutInTimeCode = value;

                    // Pushes the cut-in to the component and drops the local copy; the counter
                    // keeps the MediaRangeChanged echo from refreshing the text mid-push.
                    if (Initialized && DisableNotifyCount == 0 && MediaProperty != null && mCutInTimeCode != TimeCode.Disabled)
                    {
                        DisableNotifyCount++;
                        MediaProperty.MediaCutInTimeCode = value;
                        mCutInTimeCode = TimeCode.Disabled;
                        DisableNotifyCount--;
                    }

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        private TimeCode mCutOutTimeCode = TimeCode.Disabled;
        [Category("Edit")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode CutOutTimeCode
        {
            get
            {
                TimeCode tc = mCutOutTimeCode;

                // Cut-out falls back to the component's cut-out and then to the end of the edit
                // range.
                if (tc == TimeCode.Disabled && MediaProperty != null)
                {
                    tc = MediaProperty.MediaCutOutTimeCode;
                }

                if (tc == TimeCode.Disabled)
                {
                    tc = EditEndTimeCode;
                }

                return tc;
            }
            set
            {
                if (MediaProperty != null && MediaProperty.MediaCutOutTimeCode == value)
                {
                    value = TimeCode.Disabled;
                }

                if (mCutOutTimeCode != value)
                {
                    mCutOutTimeCode = value;

                    // Pushes the cut-out to the component and clears the local override, mirroring
                    // the other two time code setters.
                    if (Initialized && DisableNotifyCount == 0 && MediaProperty != null && mCutOutTimeCode != TimeCode.Disabled)
                    {
                        DisableNotifyCount++;
                        MediaProperty.MediaCutOutTimeCode = value;
                        mCutOutTimeCode = TimeCode.Disabled;
                        DisableNotifyCount--;
                    }

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        [Category("Edit")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode EditTimeCode
        {
            get
            {
                // Read and write both route through ValueBase, so input handlers only ever work
                // with EditTimeCode and need not know which time code is being edited.
                switch (ValueBase)
                {
                    default: return NeedleTimeCode;
                    case TimeValueBase.CutIn: return CutInTimeCode;
                    case TimeValueBase.CutOut: return CutOutTimeCode;
                }
            }
            set
            {
                switch (ValueBase)
                {
                    default: NeedleTimeCode = value; break;
                    case TimeValueBase.CutIn: CutInTimeCode = value; break;
                    case TimeValueBase.CutOut: CutOutTimeCode = value; break;
                }
            }
        }

        /// <summary>
        /// Rational.Quadratic serves as the "not set" marker: the getter then uses the online
        /// component's rate, or RateNtsc2997 when there is none.
        /// </summary>
        private Rational mFrameRate = Rational.Quadratic;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Timing")]
        public Rational FrameRate
        {
            get
            {
                if (mFrameRate == Rational.Quadratic)
                {
                    if (MediaProperty != null && MediaProperty.Online)
                    {
                        return MediaProperty.FrameRate;
                    }
                    else
                    {
                        return Rational.RateNtsc2997;
                    }
                }
                else
                {
                    return mFrameRate;
                }
            }
            set
            {
                // A rate equal to the component's is stored as the marker, so the control keeps
                // following the component if the component's rate changes later.
                if (MediaProperty != null && MediaProperty.FrameRate == value)
                {
                    value = Rational.Quadratic;
                }


                if (mFrameRate != value)
                {
                    mFrameRate = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// double.MinValue marks "not set", and the getter then returns 0; the setter stores any
        /// value as given and does not compare it with the component.
        /// </summary>
        private double mEditStartTime = double.MinValue;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Timing")]
        public double EditStartTime
        {
            get
            {
                if (mEditStartTime == double.MinValue)
                {
                    return 0;
                }
                else
                {
                    return mEditStartTime;
                }
            }
            set
            {

                if (mEditStartTime != value)
                {
                    mEditStartTime = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }
        [Category("Timing")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double EditEndTime
        {
            get
            {
                // Derived only: start plus duration, so with the defaults (start 0, offline
                // duration 5) the edit range ends at 5 seconds.
                return EditStartTime + EditDurationTime;
            }
        }

        /// <summary>
        /// double.MinValue marks "not set": the getter then returns the online component's
        /// MediaDuration, or 5 seconds when offline or unlinked.
        /// </summary>
        private double mEditDurationTime = double.MinValue;
        [Category("Timing")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double EditDurationTime
        {
            get
            {
                if (mEditDurationTime == double.MinValue)
                {
                    if (MediaProperty != null && MediaProperty.Online)
                    {
                        return MediaProperty.MediaDuration;
                    }
                    else
                    {
                        return 5;
                    }
                }
                else
                {
                    return mEditDurationTime;
                }
            }
            set
            {
                // A duration equal to the online component's is stored as the marker, so the
                // control keeps following the component's duration.
                if (MediaProperty != null && MediaProperty.Online && MediaProperty.MediaDuration == value)
                {
                    value = double.MinValue;
                }

                if (mEditDurationTime != value)
                {
                    mEditDurationTime = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        [Category("Timing")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode EditStartTimeCode
        {
            get
            {
                Rational r = FrameRate;

                // Den and Num are passed in that order, matching the other TimeCode.From calls, so
                // each edit boundary time code is built at the current frame rate.
                return TimeCode.FromRoundSeconds(EditStartTime, r.Den, r.Num);
            }
        }

        [Category("Timing")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode EditEndTimeCode
        {
            get
            {
                Rational r = FrameRate;

                return TimeCode.FromRoundSeconds(EditEndTime, r.Den, r.Num);
            }
        }

        [Category("Timing")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeCode EditLastTimeCode
        {
            get
            {
                Rational r = FrameRate;

                // Steps back by Den/Num seconds before converting; at a rate of 30000/1001 and an
                // end of 5 s this converts about 4.9666 s.
                return TimeCode.FromRoundSeconds(EditEndTime - ((double)r.Den) / (double)r.Num, r.Den, r.Num);
            }
        }

        /// <summary>
        /// Pen width of the rounded border in pixels; also counted twice into the minimum width and
        /// height computed in UpdateTextSize. Values of 0 or less skip the border.
        /// </summary>
        private int mBorderSize = 1;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(int), "1")]
        public int BorderSize
        {
            get { return mBorderSize; }
            set
            {
                if (mBorderSize != value)
                {
                    mBorderSize = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Passed to CreateRoundRectanglePath as the width and height of each corner's arc bounding
        /// box.
        /// </summary>
        private int mEdgeRound = 6;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(int), "6")]
        public int EdgeRound
        {
            get { return mEdgeRound; }
            set
            {
                if (mEdgeRound != value)
                {
                    mEdgeRound = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        private Color mTextColor = Color.Silver;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(Color), "Silver")]
        public Color TextColor
        {
            get { return mTextColor; }
            set
            {
                if (mTextColor != value)
                {
                    mTextColor = value;

                    if (Initialized)
                    {
                        // Color properties that affect the text box palette call UpdateDesign;
                        // border colors are read only while painting, so those setters just
                        // invalidate.
                        UpdateDesign();
                        Invalidate();
                    }
                }
            }
        }

        private Color mTextColorSelected = Color.WhiteSmoke;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(Color), "WhiteSmoke")]
        public Color TextColorSelected
        {
            get { return mTextColorSelected; }
            set
            {
                if (mTextColorSelected != value)
                {
                    mTextColorSelected = value;

                    if (Initialized)
                    {
                        UpdateDesign();
                        Invalidate();
                    }
                }
            }
        }

        private Color mTextColorDisabled = Color.FromArgb(64,64,64);
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(Color), "64, 64, 64")]
        public Color TextColorDisabled
        {
            get { return mTextColorDisabled; }
            set
            {
                if (mTextColorDisabled != value)
                {
                    mTextColorDisabled = value;

                    if (Initialized)
                    {
                        UpdateDesign();
                        Invalidate();
                    }
                }
            }
        }

        private Color mBackgroundColor = Color.Black;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(Color), "Black")]
        public Color BackgroundColor
        {
            get { return mBackgroundColor; }
            set
            {
                if (mBackgroundColor != value)
                {
                    mBackgroundColor = value;

                    if (Initialized)
                    {
                        UpdateDesign();
                        Invalidate();
                    }
                }
            }
        }

        private Color mBorderColor = Color.Black;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return mBorderColor; }
            set
            {
                if (mBorderColor != value)
                {
                    mBorderColor = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        private Color mBorderColorFocused = Color.Bisque;
        [Browsable(true)]
        [Category("Style")]
        [DefaultValue(typeof(Color), "Bisque")]
        public Color BorderColorFocused
        {
            get { return mBorderColorFocused; }
            set
            {
                if (mBorderColorFocused != value)
                {
                    mBorderColorFocused = value;

                    if (Initialized)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Hides the inherited settable BackColor behind a getter only, so the Transparent value
        /// set in PrvInit cannot be changed through this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor
        {
            get { return base.BackColor; }
        }


        private void UpdateDesign()
        {
            // Maps the style properties onto the Krypton palette: common state for font, normal
            // text and back color, active state for the selected text color, and disabled state
            // for the disabled text color.
            textBox.StateCommon.Content.Font = Font;
            textBox.StateCommon.Content.Color1 = TextColor;

            textBox.StateCommon.Back.Color1 = BackgroundColor;

            textBox.StateActive.Content.Color1 = TextColorSelected;
            textBox.StateDisabled.Content.Color1 = TextColorDisabled;
        }

        private void UpdateTextBox()
        {
            // Skipped while a push is in progress; the raised counter also makes the media events
            // triggered by assigning Text return early.
            if (DisableNotifyCount == 0)
            {
                DisableNotifyCount++;

                textBox.Text = MedullaMedia.SmpteTimeCodeTextFrom(EditTimeCode);

                DisableNotifyCount--;
            }
        }

        private void UpdateTextSize()
        {
            // Reading Handle creates the window handle if it does not exist yet, so the text can
            // be measured with a real device context.
            using (Graphics gr = Graphics.FromHwnd(Handle))
            {
                // Measures the widest fixed layout the text uses; the result only depends on Font,
                // not on the current value.
                SizeF sz = gr.MeasureString("00:00:00:00", Font);

                // Width adds horizontal padding, a border on each side and 4 extra pixels.
                // Example: a 60x13 measurement with zero padding and BorderSize 1 gives a minimum
                // size of 66x15.
                MinimumSize = new Size((int)(sz.Width) + Padding.Horizontal + BorderSize * 2 + 4, (int)(sz.Height) + Padding.Vertical + BorderSize * 2);
            }
        }

        private void SelectFrameDigits()
        {
            // In the 11-character layout that the default text uses, index 9 with length 2 selects
            // the final pair of digits, so repeated stepping keeps that field highlighted.
            textBox.SelectionStart = 9;
            textBox.SelectionLength = 2;
        }

        private void ParseTextbox()
        {
            TimeCode tc;

            // On a parse failure nothing is written; the Enter handler then calls UpdateTextBox,
            // which overwrites the typed text with the current value.
            if (MedullaMedia.TryParseSmpteTimeCode(out tc, textBox.Text, FrameRate))
            {
                SetEditTimeCode(tc);
            }
        }

        private void SetEditTimeCode(TimeCode tc)
        {
            Rational r = FrameRate;
            double startLimit, endLimit;

            // The limits depend on what is edited: the needle stays in the edit range minus IRate
            // at the end, the cut-in stays at least IRate before the cut-out, and the cut-out
            // stays at least IRate after the cut-in.
            switch (ValueBase)
            {
                default: startLimit = EditStartTime; endLimit = EditEndTime - r.IRate; break;
                case TimeValueBase.CutIn: startLimit = EditStartTime; endLimit = CutOutTimeCode.Time - r.IRate; break;
                case TimeValueBase.CutOut: startLimit = CutInTimeCode.Time + r.IRate; endLimit = EditEndTime; break;
            }


            // Out-of-range values are replaced by the limit rounded to a whole number of Den
            // units. Example at 30000/1001 with a limit of 1.0 s: 1.0*30000/1001 is about 29.97,
            // plus 0.5 truncates to 30, giving a Value of 30*1001 = 30030.
            if (tc.Time < startLimit)
            {
                long work = (long)(0.5 + startLimit * r.Num / r.Den);

                tc = TimeCode.From(work * r.Den, r.Den, r.Num);
            }
            else if (tc.Time >= endLimit)
            {
                long work = (long)(0.5 + endLimit * r.Num / r.Den);

                tc = TimeCode.From(work * r.Den, r.Den, r.Num);
            }

            // Snaps down to a whole multiple of Step; for example, with Step 1001 a Value of 5000
            // becomes 5000 - 996 = 4004.
            tc.Value -= (tc.Value % tc.Step);

            // Goes through EditTimeCode so the setter for the current ValueBase applies its
            // override and push rules.
            EditTimeCode = tc;
        }

        private void FrameForward()
        {
            TimeCode tc = EditTimeCode;

            // Moves by exactly one Step; SetEditTimeCode then clamps the result, so stepping past
            // either limit stops at the limit.
            tc.Value += tc.Step;

            SetEditTimeCode(tc);
        }

        private void FrameBackward()
        {
            TimeCode tc = EditTimeCode;

            tc.Value -= tc.Step;

            SetEditTimeCode(tc);
        }

        private void SecoundForward()
        {
            TimeCode tc = EditTimeCode;
            // Adds Step - 1 before removing the remainder, which rounds Scale up to a multiple of
            // Step. Example: Scale 30000, Step 1001 gives 31000, remainder 970, so the step is
            // 30030 (30 Steps).
            long work = tc.Scale + tc.Step - 1;

            tc.Value += (work - (work % tc.Step));

            SetEditTimeCode(tc);
        }

        private void SecoundBackward()
        {
            TimeCode tc = EditTimeCode;
            long work = tc.Scale + tc.Step - 1;

            // Uses the same rounded-up amount as SecoundForward, so moving forward and then back
            // returns to the same Value when neither move was clamped.
            tc.Value -= (work - (work % tc.Step));

            SetEditTimeCode(tc);
        }

        private void ToStart()
        {
            // Both jumps still go through clamping, so for CutOut, Home lands one IRate after the
            // cut-in and not at the range start.
            SetEditTimeCode(EditStartTimeCode);
        }

        private void ToEnd()
        {
            SetEditTimeCode(EditEndTimeCode);
        }


        /// <summary>
        /// Left empty so the framework does not paint the background in a separate pass; OnPaint
        /// paints it itself before the rounded shapes.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = ClientRectangle;

            // The transparent parent background is painted first, then the rounded fill and the
            // border on top of it; the embedded text box covers the middle.
            base.OnPaintBackground(e);

            DrawBackground(e.Graphics, rect);
            DrawBorder(e.Graphics, rect);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // The text box font is copied from the control's Font, and the minimum size is
            // recomputed because the measured sample text changes with the font.
            UpdateDesign();
            UpdateTextSize();

            base.OnFontChanged(e);
        }

        private GraphicsPath CreateRoundRectanglePath(Graphics g, Rectangle bounds, int radius)
        {
            //Parameter preload
            bounds.Width -= 1;
            bounds.Height -= 1;

            //Create path
            GraphicsPath roundRect = new GraphicsPath();
            // Corners go clockwise from the top-left, with start angles 180, 270, 0 and 90;
            // GraphicsPath joins each arc to the following line segment.
            roundRect.AddArc(bounds.Left, bounds.Top, radius, radius, 180, 90);
            roundRect.AddLine(bounds.Left + radius, bounds.Top, bounds.Right - radius, bounds.Top);
            roundRect.AddArc(bounds.Right - radius, bounds.Top, radius, radius, 270, 90);
            roundRect.AddLine(bounds.Right, bounds.Top + radius, bounds.Right, bounds.Bottom - radius);
            roundRect.AddArc(bounds.Right - radius, bounds.Bottom - radius, radius, radius, 0, 90);
            roundRect.AddLine(bounds.Right - radius, bounds.Bottom, bounds.Left + radius, bounds.Bottom);
            roundRect.AddArc(bounds.Left, bounds.Bottom - radius, radius, radius, 90, 90);
            roundRect.AddLine(bounds.Left, bounds.Bottom - radius, bounds.Left, bounds.Top + radius);
            roundRect.CloseFigure();

            return roundRect;
        }

        private void DrawBackground(Graphics g, Rectangle bounds)
        {
            using (Brush br = new SolidBrush(BackgroundColor))
            {
                using (GraphicsPath roundRect = CreateRoundRectanglePath(g, bounds, EdgeRound))
                {
                    // Anti-aliasing is set on the shared Graphics just before filling, so the
                    // rounded corners blend with the transparent background painted beneath.
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.FillPath(br, roundRect);
                }
            }
        }

        private void DrawBorder(Graphics g, Rectangle bounds)
        {
            if (BorderSize > 0)
            {
                // The color follows the inner TextBox's focus, which is why the focus handlers
                // invalidate the control.
                using (Pen pen = new Pen(textBox.TextBox.Focused ? BorderColorFocused : BorderColor, BorderSize))
                {
                    using (GraphicsPath roundRect = CreateRoundRectanglePath(g, bounds, EdgeRound))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.DrawPath(pen, roundRect);
                    }
                }
            }
        }


        private void TextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // A zero or negative Delta steps backward, so each wheel notch moves one frame in the
            // direction of the sign.
            if (e.Delta > 0)
            {
                FrameForward();
                // The text is refreshed explicitly because the media event from the push is
                // suppressed by the counter and the setters only invalidate.
                UpdateTextBox();
                SelectFrameDigits();
            }
            else
            {
                FrameBackward();
                UpdateTextBox();
                SelectFrameDigits();
            }
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void textBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Marking these keys as input keys makes them reach KeyDown in the text box instead of
            // being taken for dialog navigation or the default button.
            switch (e.KeyCode)
            {
                case Keys.Return:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Right:
                    e.IsInputKey = true;
                    break;
                default:
                    // Keys not listed are passed on to the control's own PreviewKeyDown
                    // processing.
                    base.OnPreviewKeyDown(e);
                    break;
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Up steps backward and Down steps forward; both then refresh the text and
                // reselect the last digit pair.
                case Keys.Up:
                    e.Handled = true;
                    FrameBackward();
                    UpdateTextBox();
                    SelectFrameDigits();
                    break;

                case Keys.Down:
                    e.Handled = true;
                    FrameForward();
                    UpdateTextBox();
                    SelectFrameDigits();
                    break;

                // PageUp and PageDown move by the rounded-up Scale amount computed in
                // SecoundBackward and SecoundForward.
                case Keys.PageUp:
                    e.Handled = true;
                    SecoundBackward();
                    UpdateTextBox();
                    SelectFrameDigits();
                    break;

                case Keys.PageDown:
                    e.Handled = true;
                    SecoundForward();
                    UpdateTextBox();
                    SelectFrameDigits();
                    break;

                case Keys.Home:
                    e.Handled = true;
                    ToStart();
                    UpdateTextBox();
                    SelectFrameDigits();
                    break;

                case Keys.End:
                    e.Handled = true;
                    ToEnd();
                    UpdateTextBox();
                    SelectFrameDigits();
                    break;

                // Enter commits the typed text: a valid parse is clamped and written, and the text
                // is then rewritten either way. Because Keys.Return has the same value, it is the
                // key marked as input in PreviewKeyDown.
                case Keys.Enter:
                    e.Handled = true;
                    ParseTextbox();
                    UpdateTextBox();
                    break;

                default:
                    // Unhandled keys are passed on to this control's own KeyDown processing, so a
                    // KeyDown handler on the control still sees them.
                    base.OnKeyDown(e);
                    break;
            }
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components comes from the designer partial and can be null when no designer
                // component needed it.
                if (components != null)
                {
                    components.Dispose();
                }
                // Unhooks the media component events before the base class disposes the child
                // controls.
                PrvDispose();
            }
            base.Dispose(disposing);
        }
    }
}
