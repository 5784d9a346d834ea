/*
 * Draws a horizontal time ruler for one media item, with frame ticks, timecode labels, a
 * cut-in/cut-out range and a playhead needle, and lets the user move them with mouse, wheel and
 * keys. Times are kept in seconds and mapped to pixels through DisplayStartTime and
 * DisplayPixelPerSecound, which AutoFit derives from the usable width and the edit duration.
 * Everything except the needle is rendered into a cached bitmap; any change that affects it calls
 * ClearPaintCache, and OnPaint rebuilds the bitmap lazily and then draws the needle live on top. A
 * linked MediaPropertyComponent feeds times in through its events, and needle or cut edits are
 * written back to it, with DisableNotifyCount stopping each direction from echoing the other. In
 * several fields the sentinel double.MinValue or zero means "follow the media or the built-in
 * default" rather than a stored value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;

using melveLia.MedullaClr.MediaClr;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.VidTriUI
{
  /// <summary>
  /// Implements ISupportInitialize so that, between BeginInit and EndInit, property setters only
  /// store values and neither invalidate nor react to media events.
  /// </summary>
  public class TimeRulerControl : UserControl, ISupportInitialize
  {
    #region - Constructor/Destructor -

    /// <summary>
    /// InitializeComponent has to run first because it creates the components container, and
    /// Dispose runs PrvDispose only when that container exists.
    /// </summary>
    public TimeRulerControl()
    {
      InitializeComponent();
      PrvInit();
    }

    private void PrvInit()
    {
      // SupportsTransparentBackColor must be enabled before BackColor is set to Transparent, or
      // WinForms rejects the colour; ResizeRedraw makes every resize repaint the whole control.
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      // Writes through base because this class hides BackColor with a read-only property, so the
      // control stays transparent and OnPaint can let the parent show through the rounded corners.
      base.BackColor = Color.Transparent;

      // Label font; DrawRulerLabel measures a sample timecode in it to decide how far apart labels
      // must be.
      mNoniusFont = new Font(FontFamily.GenericSansSerif, 7.0F);

      // Both bobs get a back reference to this ruler and share one TimeChanged handler, which
      // copies both cut times to the media whenever either one moves.
      CutIn = new TimeRulerBobItem(TimeRulerBobItem.RulerBobType.CutIn);
      CutOut = new TimeRulerBobItem(TimeRulerBobItem.RulerBobType.CutOut);
      CutIn.Ruler = this;
      CutOut.Ruler = this;

      CutIn.TimeChanged += new EventHandler(CutIn_TimeRangeChanged);
      CutOut.TimeChanged += new EventHandler(CutIn_TimeRangeChanged);
    }

    /// <summary>
    /// Assigning null through the MediaProperty setter detaches all four media event handlers, so
    /// the media component no longer calls into a disposed control; then the cached bitmap and both
    /// bobs are released.
    /// </summary>
    private void PrvDispose()
    {
      MediaProperty = null;

      ClearPaintCache();

      if (CutIn != null)
      {
        CutIn.Dispose();
      }
      if (CutOut != null)
      {
        CutOut.Dispose();
      }
      CutIn = null;
      CutOut = null;
    }

    #endregion

    #region - Notify Change -

    /// <summary>
    /// Pushes the bob Time values, not the resolved CutInTime/CutOutTime, into the media. The
    /// counter is raised for the duration of the writes so that any media event arriving meanwhile
    /// is ignored by this control instead of being written back into the bobs.
    /// </summary>
    private void CutIn_TimeRangeChanged(object sender, EventArgs e)
    {
      if (!DesignMode && Initialized && DisableNotifyCount == 0 && MediaProperty != null)
      {
        DisableNotifyCount++;

        MediaProperty.MediaCutInTime = CutIn.Time;
        MediaProperty.MediaCutOutTime = CutOut.Time;

        DisableNotifyCount--;
      }
    }

    #endregion

    #region - ISupportInitialize Members -

    /// <summary>
    /// Non-zero while this control is copying values between itself and the media; every media
    /// handler and the NeedleTime push check it. It is a counter, so nested raises stay balanced.
    /// </summary>
    private int DisableNotifyCount;
    /// <summary>
    /// Starts true so a ruler created in code without BeginInit/EndInit repaints on property
    /// changes straight away.
    /// </summary>
    private bool Initialized = true;

    /// <summary>
    /// While Initialized is false, setters skip ClearPaintCache and Invalidate, and media events
    /// are ignored entirely.
    /// </summary>
    public void BeginInit()
    {
      Initialized = false;
    }

    /// <summary>
    /// Does not repaint by itself; the next paint builds the bitmap from the values stored during
    /// initialization.
    /// </summary>
    public void EndInit()
    {
      Initialized = true;
    }

    #endregion

    #region - MediaUpdate - 

    /// <summary>
    /// Linked media; most timing getters fall back to it when their own field holds the sentinel.
    /// </summary>
    private MediaPropertyComponent mMediaProperty;

    [Category("Linking")]
    public MediaPropertyComponent MediaProperty
    {
      [DebuggerStepThrough()]
      get
      {
        return mMediaProperty;
      }
      // Unsubscribes from the old component before subscribing to the new one; reassigning the
      // same instance does nothing, so handlers are never attached twice. No repaint happens here;
      // the display changes on the next media event or paint.
      set
      {
        if (mMediaProperty != value)
        {
          if (mMediaProperty != null)
          {
            mMediaProperty.MediaDurationChanged -= new EventHandler(mMediaProperty_MediaDurationChanged);
            mMediaProperty.MediaRangeChanged -= new EventHandler(mMediaProperty_MediaRangeChanged);
            mMediaProperty.MediaTimeChanged -= new EventHandler(mMediaProperty_MediaTimeChanged);
            mMediaProperty.MediaChanged -= new EventHandler(mMediaProperty_MediaChanged);
          }

          mMediaProperty = value;

          if (mMediaProperty != null)
          {
            mMediaProperty.MediaDurationChanged += new EventHandler(mMediaProperty_MediaDurationChanged);
            mMediaProperty.MediaRangeChanged += new EventHandler(mMediaProperty_MediaRangeChanged);
            mMediaProperty.MediaTimeChanged += new EventHandler(mMediaProperty_MediaTimeChanged);
            mMediaProperty.MediaChanged += new EventHandler(mMediaProperty_MediaChanged);
          }
        }
      }
    }

    /// <summary>
    /// Full resync after the media itself changes: both local overrides are reset so FrameRate and
    /// EditDurationTime follow the new media, then cut and needle times are pulled in. The duration
    /// is reset before the cut times are assigned because the CutOutTime setter compares against
    /// EditEndTime; with the raised counter NeedleTime does not push the value back to the media.
    /// </summary>
    void mMediaProperty_MediaChanged(object sender, EventArgs e)
    {
      if (!DesignMode && Initialized && DisableNotifyCount == 0)
      {
        ClearPaintCache();
        DisableNotifyCount++;

        FrameRate = 0;

        EditDurationTime = double.MinValue;
        CutInTime = MediaProperty.MediaCutInTime;
        CutOutTime = MediaProperty.MediaCutOutTime;
        NeedleTime = MediaProperty.MediaTime;

        DisableNotifyCount--;

        Invalidate();
      }
    }

    /// <summary>
    /// The NeedleTime setter still invalidates here, but the raised counter keeps it from writing
    /// the same time back into the media.
    /// </summary>
    void mMediaProperty_MediaTimeChanged(object sender, EventArgs e)
    {
      if (!DesignMode && Initialized && DisableNotifyCount == 0)
      {
        DisableNotifyCount++;

        NeedleTime = MediaProperty.MediaTime;

        DisableNotifyCount--;
      }
    }

    /// <summary>
    /// Copies the media's cut points into the bobs; a cut equal to the edit start or end is stored
    /// by the setters as the sentinel, so it keeps following that bound.
    /// </summary>
    void mMediaProperty_MediaRangeChanged(object sender, EventArgs e)
    {
      if (!DesignMode && Initialized && DisableNotifyCount == 0)
      {
        DisableNotifyCount++;

        CutInTime = MediaProperty.MediaCutInTime;
        CutOutTime = MediaProperty.MediaCutOutTime;

        DisableNotifyCount--;
      }
    }

    /// <summary>
    /// Scale, ticks and labels all depend on the duration, so the cached bitmap is dropped and the
    /// local duration override reset to follow the media.
    /// </summary>
    void mMediaProperty_MediaDurationChanged(object sender, EventArgs e)
    {
      if (!DesignMode && Initialized && DisableNotifyCount == 0)
      {
        ClearPaintCache();
        DisableNotifyCount++;

        EditDurationTime = double.MinValue;

        DisableNotifyCount--;
        Invalidate();
      }
    }

    #endregion


    #region - Period Data -

    /// <summary>
    /// Used only when AutoFit is off; otherwise the scale is computed from width and duration.
    /// </summary>
    private double mDisplayPixelPerSecound = 100d;
    private double mDisplayStartTime = 0;
    /// <summary>
    /// Zero means "use the media rate, or 29.97 when offline"; see FrameRate.
    /// </summary>
    private double mFrameRate = 0;
    /// <summary>
    /// Zero means one frame per step; see NeedleCursorStep.
    /// </summary>
    private double mNeedleCursorStep = 0;

    /// <summary>
    /// double.MinValue means unset: the start then reads as 0 and the duration comes from the media
    /// or defaults to 5 seconds.
    /// </summary>
    private double mEditStartTime = double.MinValue;
    private double mEditDurationTime = double.MinValue;

    private bool mAutoFit = true;
    private bool mAutoSnap = true;
    private bool mNeedleToCutLocation = false;

    #endregion

    #region - Connection Properties -

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Timing")]
    public double DisplayPixelPerSecound
    {
      [DebuggerStepThrough()]
      get
      {
        if (AutoFit)
        {
          double range = EditDurationTime;
          if (range > 0)
          {
            // Example: client width 416 minus horizontal padding 16 gives 400 usable pixels; with
            // a 5-second duration that is 80 pixels per second. A duration of zero or less falls
            // through to the stored value.
            return (ClientSize.Width - Padding.Horizontal) / range;
          }
        }
        return mDisplayPixelPerSecound;
      }
      set
      {
        // Writes are ignored entirely while AutoFit is on. The 0.001 floor keeps the many
        // divisions by this scale away from zero.
        if (!AutoFit)
        {
          value = Math.Max(0.001, value);
          if (mDisplayPixelPerSecound != value)
          {
            mDisplayPixelPerSecound = value;
            if (Initialized)
            {
              ClearPaintCache();
              Invalidate();
            }
          }
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Timing")]
    public double DisplayStartTime
    {
      [DebuggerStepThrough()]
      get
      {
        // Time shown at the left edge of the display bounds; the time/pixel transforms and tick
        // loops all offset by it.
        return mDisplayStartTime;
      }
      set
      {
        if (mDisplayStartTime != value)
        {
          mDisplayStartTime = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }
    [DefaultValue(25)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Timing")]
    public double FrameRate
    {
      [DebuggerStepThrough()]
      get
      {
        // Stored zero means "follow": the online media's rate, otherwise a fixed 29.97.
        if (mFrameRate == 0)
        {
          if (MediaProperty != null && MediaProperty.Online)
          {
            return MediaProperty.FrameRate.Rate;
          }
          else
          {
            return 29.97;
          }
        }
        return mFrameRate;
      }
      set
      {
        // A value equal to the media's own rate is stored as zero, so the ruler keeps following
        // the media if its rate later changes.
        if (MediaProperty != null)
        {
          if (MediaProperty.FrameRate.Rate == value)
          {
            value = 0;
          }
        }
        if (mFrameRate != value)
        {
          mFrameRate = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Timing")]
    public double NeedleCursorStep
    {
      [DebuggerStepThrough()]
      get
      {
        // Zero derives one frame from FrameRate; at 25 fps each wheel notch or arrow key moves the
        // needle 0.04 s.
        if (mNeedleCursorStep == 0)
        {
          return 1d / FrameRate;
        }
        return mNeedleCursorStep;
      }
      set
      {
        mNeedleCursorStep = value;
      }
    }

    [Category("Timing")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double EditStartTime
    {
      [DebuggerStepThrough()]
      get
      {
        // Unset start reads as 0; the edit span is the range every clamp and tick loop is confined
        // to.
        if (mEditStartTime == double.MinValue)
        {
          return 0;
        }
        return mEditStartTime;
      }
      set
      {
        if (mEditStartTime != value)
        {
          mEditStartTime = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Category("Timing")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double EditEndTime
    {
      [DebuggerStepThrough()]
      get
      {
        // Example: start 0 and duration 5 give an end of 5; with no media online the duration is
        // the 5-second default.
        return EditStartTime + EditDurationTime;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Timing")]
    public double EditDurationTime
    {
      [DebuggerStepThrough()]
      get
      {
        // Sentinel means the online media's duration, else 5 seconds.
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
        return mEditDurationTime;
      }
      set
      {
        // A value equal to the media duration is stored as the sentinel, so the ruler keeps
        // following the media if its duration changes later.
        if (MediaProperty != null && MediaProperty.Online)
        {
          if (MediaProperty.MediaDuration == value)
          {
            value = double.MinValue;
          }
        }
        if (mEditDurationTime != value)
        {
          mEditDurationTime = value;

          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Category("Timing")]
    [Browsable(true)]
    [DefaultValue(typeof(bool), "true")]
    public bool AutoFit
    {
      [DebuggerStepThrough()]
      get
      {
        return mAutoFit;
      }
      set
      {
        // Toggling changes the scale returned by DisplayPixelPerSecound, so the whole cached image
        // must be redrawn.
        if (mAutoFit != value)
        {
          mAutoFit = value;

          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [DefaultValue(typeof(bool), "true")]
    [Description("Die Nadel rastet auf die CutIO-Position ein")]
    [Browsable(true)]
    [Category("Edit")]
    public bool AutoSnap
    {
      [DebuggerStepThrough()]
      get
      {
        return mAutoSnap;
      }
      // Read through InternalAutoSnap, which also honours the Alt key; no repaint is needed
      // because it only affects later drags.
      set
      {
        mAutoSnap = value;
      }
    }

    [DefaultValue(typeof(bool), "false")]
    [Category("Edit")]
    [Browsable(true)]
    [Description("Die Nadel auf die gerade veränderte Cut In/Out Position setzen")]
    public bool NeedleToCutLocation
    {
      [DebuggerStepThrough()]
      get
      {
        return mNeedleToCutLocation;
      }
      // When set, dragging a cut knob moves the needle onto the cut and hides it during the drag,
      // and the cut no longer snaps to the needle.
      set
      {
        mNeedleToCutLocation = value;
      }
    }

    /// <summary>
    /// Created in PrvInit and released in PrvDispose; the public CutInTime/CutOutTime properties
    /// resolve their sentinels on top of them.
    /// </summary>
    [Category("Edit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    internal TimeRulerBobItem CutIn
    {
      get;
      private set;
    }

    [Category("Edit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    internal TimeRulerBobItem CutOut
    {
      get;
      private set;
    }

    private bool mCutIOVisible = true;

    [Category("Edit")]
    [Browsable(true)]
    [DefaultValue(typeof(bool), "true")]
    public bool CutIOVisible
    {
      [DebuggerStepThrough()]
      get
      {
        return mCutIOVisible;
      }
      // Hiding the cut range also removes its knobs and strip from HitTest, so they cannot be
      // dragged.
      set
      {
        if (mCutIOVisible != value)
        {
          mCutIOVisible = value;

          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Category("Edit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double CutInTime
    {
      [DebuggerStepThrough()]
      get
      {
        // An unset cut-in reads as the edit start.
        if (CutIn.Time == double.MinValue)
        {
          return EditStartTime;
        }
        return CutIn.Time;
      }
      set
      {
        // Setting exactly the edit start stores the sentinel, e.g. start 0 and value 0 store
        // double.MinValue, so the cut keeps tracking the start if it later moves. SetCutIn writes
        // the bob directly and skips this mapping.
        if (value == EditStartTime)
        {
          value = double.MinValue;
        }
        CutIn.Time = value;
      }
    }

    [Category("Edit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double CutOutTime
    {
      [DebuggerStepThrough()]
      get
      {
        // An unset cut-out reads as the edit end.
        if (CutOut.Time == double.MinValue)
        {
          return EditEndTime;
        }
        return CutOut.Time;
      }
      set
      {
        // Example: with duration 5, setting 5 stores the sentinel; if the media duration then
        // becomes 8, CutOutTime reads 8 without being set again.
        if (value == EditEndTime)
        {
          value = double.MinValue;
        }
        CutOut.Time = value;
      }
    }

    /// <summary>
    /// double.MinValue means the needle follows MediaProperty.MediaTime.
    /// </summary>
    private double mNeedleTime = double.MinValue;

    [Category("Edit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double NeedleTime
    {
      [DebuggerStepThrough()]
      get
      {
        // The result is always clamped into the edit span; with no media and the sentinel,
        // ClampTimeSE turns double.MinValue into EditStartTime.
        double needle = mNeedleTime;
        if (mNeedleTime == double.MinValue && MediaProperty != null)
        {
          needle = MediaProperty.MediaTime;
        }
        return ClampTimeSE(needle);
      }
      set
      {
        if (mNeedleTime != value)
        {
          mNeedleTime = value;
          // Pushes user changes to the media, unless a media sync is already running. When the
          // media is online, the local field goes back to the sentinel so later reads come from
          // the media; offline, the value stays local.
          if (Initialized && DisableNotifyCount == 0)
          {
            if (MediaProperty != null && mNeedleTime != double.MinValue)
            {
              DisableNotifyCount++;
              MediaProperty.MediaTime = value;
              if (MediaProperty.Online)
              {
                mNeedleTime = double.MinValue;
              }
              DisableNotifyCount--;
            }
          }
          // Invalidates even during a media sync, so playback-driven moves still redraw the
          // needle.
          if (Initialized)
          {
            Invalidate();
          }
        }
      }
    }


    #endregion

    #region - Interne Geschichten -

    /// <summary>
    /// Drag in progress, set on mouse down and cleared on mouse up or when the control is disabled.
    /// </summary>
    internal enum EditMode
    {
      None,
      MouseMoveCurrentNeedle,
      MouseMoveCutIn,
      MouseMoveCutOut,
      MouseMoveCutRange
    }

    /// <summary>
    /// Part under the pointer; HitTest decides the precedence between overlapping parts.
    /// </summary>
    internal enum HitType
    {
      Non,
      CurrentKnob,
      CutInKnob,
      CutOutKnob,
      CutRange
    }

    private EditMode mEdit = EditMode.None;
    private EditMode Edit
    {
      [DebuggerStepThrough()]
      get
      {
        return mEdit;
      }
      set
      {
        if (mEdit != value)
        {
          mEdit = value;

          // The needle is hidden only while a cut knob is dragged with NeedleToCutLocation on;
          // every other mode shows it.
          switch (mEdit)
          {
            case EditMode.None:
              InternalHideNeedle = false;
              break;

            case EditMode.MouseMoveCurrentNeedle:
              InternalHideNeedle = false;
              break;

            case EditMode.MouseMoveCutIn:
              InternalHideNeedle = NeedleToCutLocation;
              break;

            case EditMode.MouseMoveCutOut:
              InternalHideNeedle = NeedleToCutLocation;
              break;

            case EditMode.MouseMoveCutRange:
              InternalHideNeedle = false;
              break;
          }

          if (Initialized)
          {
            UpdateCursor();
          }
        }
      }
    }

    private HitType mHoverType = HitType.Non;
    private HitType Hover
    {
      [DebuggerStepThrough()]
      get
      {
        return mHoverType;
      }
      // Set from OnMouseMove only when no drag is running and no button is held; the repaint and
      // cursor update follow the change.
      set
      {
        if (mHoverType != value)
        {
          mHoverType = value;
          if (Initialized)
          {
            UpdateCursor();
            if (Initialized)
            {
              Invalidate();
            }
          }
        }
      }
    }

    private bool mInternalHideNeedle = false;
    /// <summary>
    /// OnPaint skips DrawNeedle while this is true.
    /// </summary>
    private bool InternalHideNeedle
    {
      [DebuggerStepThrough()]
      get
      {
        return mInternalHideNeedle;
      }
      set
      {
        if (mInternalHideNeedle != value)
        {
          mInternalHideNeedle = value;
          if (Initialized)
          {
            Invalidate();
          }
        }
      }
    }

    private bool InternalAutoSnap
    {
      [DebuggerStepThrough()]
      get
      {
        // Read on every mouse move, so pressing or releasing Alt mid-drag switches snapping off or
        // on immediately.
        return AutoSnap && (ModifierKeys & Keys.Alt) == 0;
      }
    }

    private bool InternalCutRangeMoveable
    {
      [DebuggerStepThrough()]
      get
      {
        // The range can be dragged only when it is narrower than the edit span; cut 0..5 on an
        // edit of 0..5 gives false because there is no room to move. DrawCutRangeFill also uses
        // this to decide whether to draw the grab strip.
        return CutIOVisible && (CutInTime > EditStartTime || CutOutTime < EditEndTime);
      }
    }
    #endregion


    #region - Look Properties -

    /// <summary>
    /// Appearance values; all are baked into the cached background bitmap except the needle colour.
    /// </summary>
    private Color mBackgroundColor = Color.Black;
    private Color mBorderColor = Color.Black;
    private Color mBorderColorFocused = Color.Bisque;

    private Color mCutRangeColor = Color.Turquoise;
    private Color mCutRangeColorSelected = Color.Orange;
    private Color mNoniusColor = Color.DimGray;
    private Color mNoniusTextColor = Color.DarkGray;
    private int mBorderSize = 1;
    private int mEdgeRound = 6;

    private Color mCurrentNeedleColor = Color.Red;

    /// <summary>
    /// GlossHeight is a fraction of the header height and GlossStart a fraction of the full client
    /// height; see DrawGloss.
    /// </summary>
    private float mGlossHeight = 0.7f;
    private float mGlossOpacity = 0;
    private float mGlossStart = 0;

    private Image mCurrentKnobImage = null;
    private Point mCurrentKnobOffset = new Point(0, 0);

    private Font mNoniusFont;
    /// <summary>
    /// Height in pixels of the band at the top of the display bounds that holds the labels, knobs
    /// and range strip.
    /// </summary>
    private int mHeaderHeight = 18;

    [Browsable(true)]
    [Category("Nonius")]
    [DefaultValue(typeof(Color), "Black")]
    public Color BackgroundColor
    {
      [DebuggerStepThrough()] get { return mBackgroundColor; }
      // Every colour, size and gloss property below follows this pattern: a real change clears the
      // cached bitmap and invalidates, because the value is painted into that bitmap.
      [DebuggerStepThrough()] set
      {
        if (mBackgroundColor != value)
        {
          mBackgroundColor = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(typeof(Color), "Black")]
    [Category("Nonius")]
    public Color BorderColor
    {
      [DebuggerStepThrough()] get { return mBorderColor; }
      [DebuggerStepThrough()] set
      {
        if (mBorderColor != value)
        {
          mBorderColor = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Browsable(true)]
    [Category("Nonius")]
    [DefaultValue(typeof(Color), "Bisque")]
    public Color BorderColorFocused
    {
      // Used by DrawBorder while the control has focus; the focus handlers clear the cache so the
      // border switches colour.
      [DebuggerStepThrough()] get { return mBorderColorFocused; }
      [DebuggerStepThrough()] set
      {
        if (mBorderColorFocused != value)
        {
          mBorderColorFocused = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [DefaultValue(typeof(Color), "Turquoise")]
    [Category("Nonius")]
    [Browsable(true)]
    public Color CutRangeColor
    {
      [DebuggerStepThrough()] get { return mCutRangeColor; }
      [DebuggerStepThrough()] set
      {
        if (mCutRangeColor != value)
        {
          mCutRangeColor = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(typeof(Color), "Orange")]
    [Category("Nonius")]
    public Color CutRangeColorSelected
    {
      [DebuggerStepThrough()] get { return mCutRangeColorSelected; }
      [DebuggerStepThrough()] set
      {
        if (mCutRangeColorSelected != value)
        {
          mCutRangeColorSelected = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Category("Nonius")]
    [Browsable(true)]
    [DefaultValue(typeof(Color), "DimGray")]
    public Color NoniusColor
    {
      [DebuggerStepThrough()] get { return mNoniusColor; }
      [DebuggerStepThrough()] set
      {
        if (mNoniusColor != value)
        {
          mNoniusColor = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [DefaultValue(typeof(int), "1")]
    [Browsable(true)]
    [Category("Nonius")]
    public int BorderSize
    {
      // Zero or less skips the border entirely.
      [DebuggerStepThrough()] get { return mBorderSize; }
      [DebuggerStepThrough()] set
      {
        if (mBorderSize != value)
        {
          mBorderSize = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [DefaultValue(typeof(int), "6")]
    [Browsable(true)]
    [Category("Nonius")]
    public int EdgeRound
    {
      // Passed as the arc width and height to CreateRoundRectanglePath, so the default 6 draws
      // corners with a 3-pixel radius.
      [DebuggerStepThrough()] get { return mEdgeRound; }
      [DebuggerStepThrough()] set
      {
        if (mEdgeRound != value)
        {
          mEdgeRound = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(typeof(Color), "DarkGray")]
    [Category("Nonius")]
    public Color NoniusTextColor
    {
      [DebuggerStepThrough()] get { return mNoniusTextColor; }
      [DebuggerStepThrough()] set
      {
        if (mNoniusTextColor != value)
        {
          mNoniusTextColor = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Category("Nonius")]
    [Browsable(true)]
    [DefaultValue(typeof(Color), "Red")]
    public Color NeedleColor
    {
      [DebuggerStepThrough()] get { return mCurrentNeedleColor; }
      // Only invalidates: the needle is drawn live in OnPaint, not into the cached bitmap.
      [DebuggerStepThrough()] set
      {
        if (mCurrentNeedleColor != value)
        {
          mCurrentNeedleColor = value;
          if (Initialized)
          {
            Invalidate();
          }
        }
      }
    }

    [Category("Nonius")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image NeedleKnobImage
    {
      [DebuggerStepThrough()] get { return mCurrentKnobImage; }
      [DebuggerStepThrough()] set
      {
        if (mCurrentKnobImage != value)
        {
          mCurrentKnobImage = value;
          if (Initialized)
          {
            Invalidate();
          }
        }
      }
    }

    [DefaultValue(typeof(Size), "0;0")]
    [Category("Nonius")]
    [Browsable(true)]
    public Point NeedleKnobOffset
    {
      [DebuggerStepThrough()] get { return mCurrentKnobOffset; }
      [DebuggerStepThrough()] set
      {
        if (mCurrentKnobOffset != value)
        {
          mCurrentKnobOffset = value;
          if (Initialized)
          {
            Invalidate();
          }
        }
      }
    }

    [Browsable(true)]
    [Category("Nonius")]
    [DefaultValue(typeof(float), "0.0")]
    public float GlossOpacity
    {
      [DebuggerStepThrough()] get { return mGlossOpacity; }
      // Becomes the alpha of the gradient's lower colour as GlossOpacity * 255, e.g. 0.5 gives
      // 127; values outside 0..1 give an alpha outside 0..255, which Color.FromArgb rejects when
      // the bitmap is built.
      [DebuggerStepThrough()] set
      {
        if (mGlossOpacity != value)
        {
          mGlossOpacity = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(typeof(float), "0.0")]
    [Category("Nonius")]
    public float GlossStart
    {
      [DebuggerStepThrough()] get { return mGlossStart; }
      // Fraction of the full client height at which the gloss band begins.
      [DebuggerStepThrough()] set
      {
        if (mGlossStart != value)
        {
          mGlossStart = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [Category("Nonius")]
    [Browsable(true)]
    [DefaultValue(typeof(float), "0.7")]
    public float GlossHeight
    {
      [DebuggerStepThrough()] get { return mGlossHeight; }
      // Fraction of the header height used as gloss band height; the default 0.7 with an 18-pixel
      // header gives 12 pixels.
      [DebuggerStepThrough()] set
      {
        if (mGlossHeight != value)
        {
          mGlossHeight = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("frameStep")]
    public Font NoniusFont
    {
      [DebuggerStepThrough()]
      get
      {
        return mNoniusFont;
      }
      set
      {
        // The label spacing is measured in this font, so a larger font spreads labels further
        // apart.
        if (mNoniusFont != value)
        {
          mNoniusFont = value;
          if (Initialized)
          {
            ClearPaintCache();
            Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// Read-only and not serialized, so the transparent colour set in PrvInit cannot be overridden
    /// by the designer.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Color BackColor
    {
      get
      {
        return base.BackColor;
      }
    }

    /// <summary>
    /// Client area minus padding; with the default padding and a 416x60 client this is (8, 12, 400,
    /// 44). The time/pixel transforms measure from its left edge.
    /// </summary>
    private Rectangle DisplayBounds
    {
      [DebuggerStepThrough()]
      get
      {
        return new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
      }
    }
    /// <summary>
    /// Top band of the display bounds; with the example above, (8, 12, 400, 18).
    /// </summary>
    private Rectangle DisplayHeaderBounds
    {
      [DebuggerStepThrough()]
      get
      {
        return new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, mHeaderHeight);
      }
    }

    /// <summary>
    /// Area below the header, down to the bottom padding; with the example above, (8, 30, 400, 26).
    /// </summary>
    private Rectangle DisplayContentBounds
    {
      [DebuggerStepThrough()]
      get
      {
        Padding p = Padding;
        return new Rectangle(p.Left, Padding.Top + mHeaderHeight, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical - mHeaderHeight);
      }
    }

    private Rectangle CutInClickBox
    {
      [DebuggerStepThrough()]
      get
      {
        // The box spans 16 pixels left and 8 right of the cut-in column, leaning towards the side
        // where the cut-in triangle is drawn.
        int px = TimeToPixelPosition(CutInTime);
        return new Rectangle(px - 8 - 8, Padding.Top, 8 + 16, mHeaderHeight);
      }
    }

    private Rectangle CutOutClickBox
    {
      [DebuggerStepThrough()]
      get
      {
        // Mirror of the cut-in box: 8 pixels left and 16 right of the cut-out column.
        int px = TimeToPixelPosition(CutOutTime);
        return new Rectangle(px - 8, Padding.Top, 16 + 8, mHeaderHeight);
      }
    }

    private Rectangle NeedleClickBox
    {
      [DebuggerStepThrough()]
      get
      {
        // 24 pixels wide centred on the needle, from y 0 down 1200 pixels, so a click anywhere in
        // that column of the control hits the needle.
        int px = TimeToPixelPosition(NeedleTime);
        return new Rectangle(px - 12, 0, 12 + 12, 1200);
      }
    }

    private Rectangle CutRangeClickBox
    {
      [DebuggerStepThrough()]
      get
      {
        int px1 = TimeToPixelPosition(CutInTime);
        int px2 = TimeToPixelPosition(CutOutTime);
        // A 6-pixel strip at the bottom of the header, one pixel wider than the range on each
        // side.
        return new Rectangle(px1 - 1, Padding.Top + mHeaderHeight - 6, px2 - px1 + 2, 6);
      }
    }
    #endregion

    #region - Override -

    protected override Padding DefaultPadding
    {
      get
      {
        // Left 8, top 12, right 8, bottom 4; these insets define DisplayBounds when Padding has
        // not been set.
        return new Padding(8, 12, 8, 4);
      }
    }

    #endregion

    #region - Value Calc -

    /// <summary>
    /// Hides Control.Update: the cached bitmap is dropped and the control invalidated before the
    /// base call, so the base call paints synchronously with a freshly built background.
    /// </summary>
    public new void Update()
    {
      ClearPaintCache();
      Invalidate();
      base.Update();
    }

    private double ClampTimeSE(double tm)
    {
      // Allows the full span, end included.
      return Math.Max(Math.Min(tm, EditEndTime), EditStartTime);
    }

    private double ClampTimeSL(double tm)
    {
      // Upper limit is one frame before the end, e.g. 4.96 s at 25 fps with end 5, so the needle
      // and cut-in always sit on a frame inside the span.
      return Math.Max(Math.Min(tm, EditEndTime - 1d / FrameRate), EditStartTime);
    }

    private double ClampTimeFE(double tm)
    {
      // Lower limit is one frame after the start, e.g. 0.04 s at 25 fps with start 0, so the
      // cut-out always leaves at least one frame.
      return Math.Max(Math.Min(tm, EditEndTime), EditStartTime + 1d / FrameRate);
    }

    #endregion

    #region - Transform -

    private double TimeFromPixelPosition(int position)
    {
      Rectangle bounds = DisplayBounds;
      // Example: bounds left 8, 80 pixels per second, start 0; pixel 168 gives (168 - 8) / 80 = 2
      // seconds.
      return (position - bounds.Left) / DisplayPixelPerSecound + DisplayStartTime;
    }

    private int TimeToPixelPosition(double time)
    {
      Rectangle bounds = DisplayBounds;
      // Inverse of TimeFromPixelPosition, rounded to the nearest pixel: 2 seconds at 80 pixels per
      // second returns 160 + 8 = 168.
      return (int)(0.5 + (time - DisplayStartTime) * DisplayPixelPerSecound) + bounds.Left;
    }
    #endregion

    #region - BobItem -

    private TimeRulerBobItem FindBobAtTime(double time, double toleranz)
    {
      // Compares the raw bob times inclusively; cut-in is tested first, so it wins when both lie
      // within tolerance.
      if (CutIn.Time >= time - toleranz && CutIn.Time <= time + toleranz)
      {
        return CutIn;
      }
      if (CutOut.Time >= time - toleranz && CutOut.Time <= time + toleranz)
      {
        return CutOut;
      }
      return null;
    }

    private TimeRulerBobItem FindBobAtTime(double time)
    {
      // Converts a 16-pixel radius to seconds; at 80 pixels per second the tolerance is 0.2 s.
      return FindBobAtTime(time, 16 / DisplayPixelPerSecound);
    }
    #endregion

    #region - MouseCapture Auswertung und Cursorzeugs -

    private HitType HitTest(Point location)
    {
      // Precedence is needle, cut-out knob, cut-in knob, then range strip; when the knob boxes
      // overlap on a narrow range the cut-out knob wins.
      if (NeedleClickBox.Contains(location))
      {
        return HitType.CurrentKnob;
      }
      if (CutIOVisible)
      {
        if (CutOut.Editable)
        {
          if (CutOutClickBox.Contains(location))
          {
            return HitType.CutOutKnob;
          }
        }
        if (CutIn.Editable)
        {
          if (CutInClickBox.Contains(location))
          {
            return HitType.CutInKnob;
          }
        }
        // The range strip needs both bobs editable and room to move.
        if (CutIn.Editable && CutOut.Editable)
        {
          if (CutRangeClickBox.Contains(location) && InternalCutRangeMoveable)
          {
            return HitType.CutRange;
          }
        }
      }
      return HitType.Non;
    }

    private void UpdateCursor()
    {
      Cursor cursor = Cursors.Default;
      if (Enabled)
      {
        // A running drag decides the cursor before hover does, so it does not flicker while the
        // pointer leaves the knob mid-drag.
        switch (Edit)
        {
          case EditMode.MouseMoveCurrentNeedle:
            cursor = Cursors.Hand;
            break;

          case EditMode.MouseMoveCutIn:
            cursor = Cursors.SizeWE;
            break;

          case EditMode.MouseMoveCutOut:
            cursor = Cursors.SizeWE;
            break;

          case EditMode.MouseMoveCutRange:
            cursor = Cursors.Hand;
            break;

          default:
            switch (Hover)
            {
              case HitType.CurrentKnob:
                cursor = Cursors.Hand;
                break;

              case HitType.CutInKnob:
                cursor = Cursors.SizeWE;
                break;

              case HitType.CutOutKnob:
                cursor = Cursors.SizeWE;
                break;

              case HitType.CutRange:
                cursor = Cursors.Hand;
                break;
            }
            break;
        }
      }
      else
      {
        // A disabled control shows the wait cursor.
        cursor = Cursors.WaitCursor;
      }
      Cursor = cursor;
    }

    #endregion
    #region - Wert manipulation -

    private double RoundToFrameTime(double time)
    {
      double frameRate = FrameRate;
      // Rounds to the nearest frame: at 25 fps, 1.23 s gives 30.75 + 0.5 = 31.25, truncated to 31,
      // which returns 1.24 s.
      long frameIndex = (long)(0.5 + time * frameRate);
      return frameIndex / frameRate;
    }

    public void SetNeedleTime(double time)
    {
      // Clamp then round: at 25 fps with end 5, an input of 6 becomes 4.96 and stays frame 124,
      // i.e. 4.96 s.
      NeedleTime = RoundToFrameTime(ClampTimeSL(time));
    }
    public void SetCutIn(double time)
    {
      // Writes the bob directly, so a cut placed exactly on the edit start by dragging stays an
      // explicit value rather than the sentinel.
      CutIn.Time = RoundToFrameTime(ClampTimeSL(time));
    }
    public void SetCutOut(double time)
    {
      // Uses the cut-out clamp, at least one frame after the start and at most the end.
      CutOut.Time = RoundToFrameTime(ClampTimeFE(time));
    }

    /// <summary>
    /// Shifts both cuts by deltaTime, keeping the width; an overrun at either bound pushes the
    /// whole range back. Example: edit 0..5, cut 1..2, delta -1.5 gives -0.5..0.5, so both move up
    /// by 0.5 to 0..1.
    /// </summary>
    private void MoveCutRange(double deltaTime)
    {
      double cutInTime = CutInTime;
      double cutOutTime = CutOutTime;

      cutInTime += deltaTime;
      cutOutTime += deltaTime;

      if (cutInTime < EditStartTime)
      {
        cutOutTime += EditStartTime - cutInTime;
        cutInTime = EditStartTime;
      }
      if (cutOutTime > EditEndTime)
      {
        cutInTime += EditEndTime - cutOutTime;
        cutOutTime = EditEndTime;
      }

      // Both setters clamp and round again, so the final positions land on frames inside the span.
      SetCutIn(cutInTime);
      SetCutOut(cutOutTime);
    }

    /// <summary>
    /// Both bobs return to the sentinel, so the range again covers the whole edit span and follows
    /// it.
    /// </summary>
    public void FullCutIORange()
    {
      ResetCutIn();
      ResetCutOut();
    }

    public void ResetCutIn()
    {
      CutIn.Time = double.MinValue;
    }

    public void ResetCutOut()
    {
      CutOut.Time = double.MinValue;
    }
    #endregion

    #region Maus Event
    private Point mLastMouseLocation;
    /// <summary>
    /// Anchor for range dragging; OnMouseMove advances it by the shift actually applied.
    /// </summary>
    private Point mStartMouseLocation;
    private double mStartMouseEditTime;

    /// <summary>
    /// Any mouse button starts an interaction, because e.Button is not checked here. The anchor
    /// time is taken before the hit test so a range drag measures from the press point.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      mLastMouseLocation = e.Location;

      mStartMouseLocation = e.Location;
      mStartMouseEditTime = TimeFromPixelPosition(e.X);

      if (Enabled)
      {
        Focus();

        switch (HitTest(e.Location))
        {
          // A press on empty ruler starts needle scrubbing, just like a press on the needle
          // itself.
          case HitType.Non:
            Edit = EditMode.MouseMoveCurrentNeedle;
            SetNeedleTime(TimeFromPixelPosition(e.X));
            break;

          case HitType.CurrentKnob:
            Edit = EditMode.MouseMoveCurrentNeedle;
            SetNeedleTime(TimeFromPixelPosition(e.X));
            break;

          case HitType.CutInKnob:
            Edit = EditMode.MouseMoveCutIn;
            if (NeedleToCutLocation)
            {
              SetNeedleTime(TimeFromPixelPosition(e.X));
            }
            break;

          case HitType.CutOutKnob:
            Edit = EditMode.MouseMoveCutOut;
            if (NeedleToCutLocation)
            {
              SetNeedleTime(TimeFromPixelPosition(e.X));
            }
            break;

          case HitType.CutRange:
            Edit = EditMode.MouseMoveCutRange;
            // Update rebuilds the bitmap at once so the range strip repaints in
            // CutRangeColorSelected, which DrawCutRangeFill picks while this mode is active.
            Update();
            break;
        }
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Clearing the mode before Update makes the rebuilt bitmap show the range in its normal
      // colour again.
      Edit = EditMode.None;
      Update();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      switch (Edit)
      {
        case EditMode.MouseMoveCurrentNeedle:
          {
            // While scrubbing, the needle snaps onto a cut bob within 16 pixels unless Alt is
            // held.
            double needle = TimeFromPixelPosition(e.X);
            if (InternalAutoSnap)
            {
              TimeRulerBobItem snap = FindBobAtTime(needle);
              if (snap != null)
              {
                needle = snap.Time;
              }
            }
            SetNeedleTime(needle);
            break;
          }
        case EditMode.MouseMoveCutIn:
          {
            double frameDuration = 1 / FrameRate;

            double cutIn = TimeFromPixelPosition(e.X);

            // The cut-in snaps to the needle within 8 pixels; this is skipped when the needle
            // itself follows the cut.
            if (!NeedleToCutLocation && InternalAutoSnap)
            {
              if (Math.Abs(cutIn - NeedleTime) < 8 / DisplayPixelPerSecound)
              {
                cutIn = NeedleTime;
              }
            }

            SetCutIn(cutIn);

            // Keeps the cut-out at least one frame after the cut-in: at 25 fps, dragging the
            // cut-in to 3.00 with the cut-out at 3.02 pushes the cut-out to 3.04.
            if (CutOutTime < CutInTime + frameDuration)
            {
              SetCutOut(CutInTime + frameDuration);
            }
            if (NeedleToCutLocation)
            {
              SetNeedleTime(CutInTime);
            }
            break;
          }
        case EditMode.MouseMoveCutOut:
          {
            double frameDuration = 1 / FrameRate;

            double cutOut = TimeFromPixelPosition(e.X);

            if (!NeedleToCutLocation && InternalAutoSnap)
            {
              if (Math.Abs(cutOut - NeedleTime) < 8 / DisplayPixelPerSecound)
              {
                cutOut = NeedleTime;
              }
            }

            SetCutOut(cutOut);

            // Mirror of the cut-in case: the cut-in is pushed to stay at least one frame before
            // the cut-out.
            if (CutInTime > CutOutTime - frameDuration)
            {
              SetCutIn(CutOutTime - frameDuration);
            }
            if (NeedleToCutLocation)
            {
              SetNeedleTime(CutOutTime);
            }
            break;
          }
        case EditMode.MouseMoveCutRange:
          {
            // Example: anchor 2.0 and pointer at 2.5 give a 0.5 shift; if the cut-in moves from
            // 1.0 to 1.5 the anchor becomes 2.5. When a bound stops the range, the anchor advances
            // only by the shift actually applied, so the range does not move back until the
            // pointer returns past where it stopped.
            double currentTime = TimeFromPixelPosition(e.X);
            double beforeTime = CutInTime;
            MoveCutRange(currentTime - mStartMouseEditTime);
            mStartMouseEditTime += CutInTime - beforeTime;
            break;
          }
        default:
          // Hover is only tracked with no button down, so holding a button elsewhere does not
          // change highlight or cursor.
          if (e.Button == MouseButtons.None)
          {
            Hover = HitTest(e.Location);
          }
          break;
      }
      mLastMouseLocation = e.Location;
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      if (Enabled)
      {
        // A double-click on the strip restores the full range; on a knob it resets only that cut
        // to follow its edit bound.
        switch (HitTest(e.Location))
        {
          case HitType.CutRange:
            FullCutIORange();
            break;

          case HitType.CutInKnob:
            ResetCutIn();
            break;

          case HitType.CutOutKnob:
            ResetCutOut();
            break;
        }
      }
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      // Only the sign counts: a Delta of 240 still moves a single step.
      if (e.Delta > 0)
      {
        FrameForward();
      }
      else if (e.Delta < 0)
      {
        FrameBackward();
      }
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      // A disabled ruler draws without content ticks, labels and cut range, so the cached bitmap
      // has to be rebuilt; any drag is aborted as well.
      ClearPaintCache();
      base.OnEnabledChanged(e);

      if (!Enabled)
      {
        Edit = EditMode.None;
      }
      UpdateCursor();
    }
    #endregion


    #region - Zeichen -

    /// <summary>
    /// Left empty so that the default erase does not paint over the area before OnPaint draws it.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    { }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (BackgroundBitmap == null)
      {
        UpdateBackgroundImage();
      }
      // Paints the parent's background first; with the transparent BackColor it shows through the
      // rounded corners left transparent in the bitmap.
      base.OnPaintBackground(e);

      e.Graphics.DrawImageUnscaledAndClipped(BackgroundBitmap, ClientRectangle);

      // The needle is drawn live over the bitmap, so moving it never forces a rebuild.
      if (Enabled && !InternalHideNeedle)
      {
        DrawNeedle(e.Graphics, NeedleTime, DisplayBounds);
      }
    }
    #endregion

    #region - Key Event -

    protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
    {
      // Marking these as input keys routes them to OnKeyDown instead of letting the form use them
      // for focus navigation.
      switch (e.KeyCode)
      {
        case Keys.Prior:
        case Keys.Next:
        case Keys.End:
        case Keys.Home:
        case Keys.Left:
        case Keys.Right:
          e.IsInputKey = true;
          break;
        default:
          base.OnPreviewKeyDown(e);
          break;
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        // Left/Right step by NeedleCursorStep, Page Up/Down by one second, Home/End jump to the
        // cut points; Refresh paints at once so each auto-repeat step is visible.
        case Keys.Left:
          e.Handled = true;
          FrameBackward();
          Refresh();
          break;
        case Keys.Right:
          e.Handled = true;
          FrameForward();
          Refresh();
          break;
        case Keys.Prior:
          e.Handled = true;
          SecoundBackward();
          Refresh();
          break;
        case Keys.Next:
          e.Handled = true;
          SecoundForward();
          Refresh();
          break;
        case Keys.Home:
          e.Handled = true;
          SeekToCutIn();
          Refresh();
          break;
        case Keys.End:
          e.Handled = true;
          SeekToCutOut();
          Refresh();
          break;
        default:
          base.OnKeyDown(e);
          break;
      }
    }
    #endregion


    #region - Event Handler -

    protected override void OnSizeChanged(EventArgs e)
    {
      // The cached bitmap has the old client size, so it must be rebuilt; ResizeRedraw takes care
      // of the invalidation.
      ClearPaintCache();
      base.OnSizeChanged(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      // The border colour depends on Focused, which is baked into the bitmap.
      ClearPaintCache();
      if (Initialized)
      {
        Invalidate();
      }
      base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      ClearPaintCache();
      if (Initialized)
      {
        Invalidate();
      }
      base.OnLostFocus(e);
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      // All display, header, content and click boxes are derived from Padding.
      ClearPaintCache();
      if (Initialized)
      {
        Invalidate();
      }
      base.OnPaddingChanged(e);
    }

    #endregion

    #region - Paint Handler - 

    /// <summary>
    /// Uses radius as the width and height of each corner arc. Width and height shrink by one so
    /// the right and bottom edges fall on the last pixel column and row, and a stroked border stays
    /// inside the bitmap.
    /// </summary>
    private GraphicsPath CreateRoundRectanglePath(Graphics g, Rectangle bounds, int radius)
    {
      bounds.Width -= 1;
      bounds.Height -= 1;

      GraphicsPath roundrectangle;
      roundrectangle = new GraphicsPath();

      roundrectangle.AddArc(bounds.Left, bounds.Top, radius, radius, 180, 90);
      roundrectangle.AddLine(bounds.Left + radius, bounds.Top, bounds.Right - radius, bounds.Top);
      roundrectangle.AddArc(bounds.Right - radius, bounds.Top, radius, radius, 270, 90);
      roundrectangle.AddLine(bounds.Right, bounds.Top + radius, bounds.Right, bounds.Bottom - radius);
      roundrectangle.AddArc(bounds.Right - radius, bounds.Bottom - radius, radius, radius, 0, 90);
      roundrectangle.AddLine(bounds.Right - radius, bounds.Bottom, bounds.Left + radius, bounds.Bottom);
      roundrectangle.AddArc(bounds.Left, bounds.Bottom - radius, radius, radius, 90, 90);
      roundrectangle.AddLine(bounds.Left, bounds.Bottom - radius, bounds.Left, bounds.Top + radius);
      roundrectangle.CloseFigure();

      return roundrectangle;
    }

    private void DrawGloss(Graphics g, Rectangle bounds)
    {
      // The band starts at GlossStart of the full height and is GlossHeight of the header tall;
      // the defaults give y 0 and 12 pixels.
      bounds.Y = (int)(bounds.Top + bounds.Height * GlossStart);
      bounds.Height = (int)(mHeaderHeight * GlossHeight);
      // A vertical gradient from white at alpha 100 down to white at the GlossOpacity alpha,
      // clipped to a rounded band with fixed 6-pixel corners.
      using (Brush brush = new LinearGradientBrush(bounds, Color.FromArgb(100, Color.White), Color.FromArgb((int)(GlossOpacity * 255), Color.White), 90f, false))
      {
        using (GraphicsPath path = CreateRoundRectanglePath(g, bounds, 6))
        {
          g.SmoothingMode = SmoothingMode.AntiAlias;
          g.FillPath(brush, path);
        }
      }
    }

    private void DrawBackground(Graphics g, Rectangle bounds)
    {
      // Fills the whole client rectangle, not only the padded display area.
      using (Brush backgroundBrush = new SolidBrush(BackgroundColor))
      {
        using (GraphicsPath path = CreateRoundRectanglePath(g, bounds, EdgeRound))
        {
          g.SmoothingMode = SmoothingMode.AntiAlias;
          g.FillPath(backgroundBrush, path);
        }
      }
    }

    private void DrawBorder(Graphics g, Rectangle bounds)
    {
      if (BorderSize > 0)
      {
        // Colour chosen when the bitmap is built, which is why focus changes clear the cache.
        Color border = Focused ? BorderColorFocused : BorderColor;
        using (Pen borderPen = new Pen(border, BorderSize))
        {
          using (GraphicsPath path = CreateRoundRectanglePath(g, bounds, EdgeRound))
          {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPath(borderPen, path);
          }
        }
      }
    }

    /// <summary>
    /// Returns the tick interval in whole frames so that ticks lie at least pixelDistance apart,
    /// preferring whole-second multiples and then 2/5/10/20/50/100 frames. Example at 25 fps: at 80
    /// px/s one frame is 3.2 pixels, 16 pixels span 5 frames, so the step is 5; at 10 px/s, 16
    /// pixels span 40 frames, which passes the one-second tier and gives 25.
    /// </summary>
    private double GetFrameStep(int pixelDistance)
    {
      double step = 1;

      double density = DisplayPixelPerSecound / FrameRate;

      double frameTime = pixelDistance / density;
      if (frameTime > 1)
      {
        // The second-based tiers round the frame rate up, so 29.97 fps makes a one-second step 30
        // frames; the 30-second tier uses a 20-second step.
        if (frameTime >= FrameRate * 60)
        {
          step = Math.Ceiling(FrameRate * 60);
        }
        else if (frameTime >= FrameRate * 30)
        {
          step = Math.Ceiling(FrameRate * 20);
        }
        else if (frameTime >= FrameRate * 10)
        {
          step = Math.Ceiling(FrameRate * 10);
        }
        else if (frameTime >= FrameRate * 5)
        {
          step = Math.Ceiling(FrameRate * 5);
        }
        else if (frameTime >= FrameRate * 2)
        {
          step = Math.Ceiling(FrameRate * 2);
        }
        else if (frameTime >= FrameRate)
        {
          step = Math.Ceiling(FrameRate);
        }

        // Raises the step to the frame-count tier when that is larger than the second-based one.
        if (frameTime >= 100)
        {
          step = Math.Max(100, step);
        }
        else if (frameTime >= 50)
        {
          step = Math.Max(50, step);
        }
        else if (frameTime >= 20)
        {
          step = Math.Max(20, step);
        }
        else if (frameTime >= 10)
        {
          step = Math.Max(10, step);
        }
        else if (frameTime >= 5)
        {
          step = Math.Max(5, step);
        }
        else if (frameTime >= 2)
        {
          step = Math.Max(2, step);
        }
      }
      // Never below one frame, and always a whole number of frames.
      step = Math.Floor(step);
      step = Math.Max(1, step);
      return step;
    }

    private void DrawRuler(Graphics g)
    {
      Rectangle head = DisplayHeaderBounds;
      Rectangle bounds = DisplayBounds;
      Rectangle cont = DisplayContentBounds;

      Rectangle rulerbar = head;

      // Major ticks aim for 16 pixels apart, minor ticks for 4.
      double framestep = GetFrameStep(16);
      double frameNoniushalfstep = GetFrameStep(4);

      // A 4-pixel band along the bottom of the header holds the major ticks.
      rulerbar.Y = head.Bottom - 4;
      rulerbar.Height = head.Bottom - rulerbar.Y;

      //Kopf Linie
      using (Brush col = new SolidBrush(NoniusColor))
      {
        g.FillRectangle(col, head.Left, head.Bottom - 1, bounds.Width, 1);
      }

      // A disabled ruler still shows the header line and header ticks but no content ticks, minor
      // ticks, edit limits or labels.
      DrawNoniusFrameLines(g, rulerbar, Color.FromArgb(180, NoniusColor), framestep);
      if (Enabled)
      {
        DrawNoniusFrameLines(g, cont, Color.FromArgb(80, NoniusColor), framestep);
      }

      // Minor ticks go in a 3-pixel band only when they are finer than the major ticks.
      if (framestep != frameNoniushalfstep && Enabled)
      {
        DrawNoniusFrameLines(g, new Rectangle(head.Left, head.Bottom - 3, head.Width, 3), Color.FromArgb(120, NoniusColor), frameNoniushalfstep);
      }

      if (Enabled)
      {
        DrawNoniusStartEndLines(g, head, NoniusColor);
        DrawNoniusStartEndLines(g, cont, NoniusColor);
      }

      if (Enabled)
      {
        DrawRulerLabel(g, framestep);
      }
    }

    /// <summary>
    /// Draws one vertical line per tick of frameStep frames inside the edit span. The loop counts
    /// in ticks, starting at the first tick at or after the edit start, aligned to multiples of
    /// frameStep from time zero. It stops after the edit end, past the right edge, or after 5000
    /// ticks, which bounds the work when the step is tiny against the span.
    /// </summary>
    private void DrawNoniusFrameLines(Graphics g, Rectangle bounds, Color lineColor, double frameStep)
    {
      using (Pen nonipen = new Pen(lineColor))
      {
        //Sichtbare Frame
        double startTime = DisplayStartTime;

        // Visbereich in Frames
        double startVisTime = -startTime * FrameRate / frameStep;
        double startEditTime = (EditStartTime - startTime) * FrameRate / frameStep;
        double endEditTime = (EditEndTime - startTime) * FrameRate / frameStep;
        double pixelPerFrame = DisplayPixelPerSecound / FrameRate;

        g.SmoothingMode = SmoothingMode.HighSpeed;
        // Advances the start to the first whole tick index not before the edit start. Example:
        // display start 0, edit 0..5, 25 fps, step 5 gives indices 0 to 25, i.e. 26 lines.
        startVisTime += Math.Max(0, Math.Ceiling(startEditTime - startVisTime));
        int maxcnt = 5000;
        for (long i = 0; i < maxcnt; i++)
        {
          double frame = startVisTime + i;
          if (frame > endEditTime)
          {
            break;
          }

          if (frame >= startEditTime && frame <= endEditTime)
          {
            // Back from tick index to a frame count, rounded to a whole frame before converting to
            // a pixel column.
            long fr = (long)(0.5 + frame * frameStep);
            int x = bounds.Left + (int)(0.5 + fr * pixelPerFrame - startTime);
            if (x > bounds.Right)
            {
              break;
            }
            g.DrawLine(nonipen, x, bounds.Top, x, bounds.Bottom);
          }
        }
      }
    }

    /// <summary>
    /// Draws 2-pixel lines at the edit start and end, each rounded to a whole frame and drawn only
    /// when it falls inside the bounds; the end line may sit one pixel past the right edge.
    /// </summary>
    private void DrawNoniusStartEndLines(Graphics g, Rectangle bounds, Color lineColor)
    {
      using (Pen nonipen = new Pen(lineColor, 2))
      {
        //Sichtbare Frame
        double startTime = DisplayStartTime;

        // Visbereich in Frames
        double startEditTime = (EditStartTime - startTime) * FrameRate;
        double endEditTime = (EditEndTime - startTime) * FrameRate;
        double pixelPerFrame = DisplayPixelPerSecound / FrameRate;

        g.SmoothingMode = SmoothingMode.HighSpeed;

        long fr1 = (long)(0.5 + startEditTime);
        int x1 = bounds.Left + (int)(0.5 + fr1 * pixelPerFrame - startTime);
        if (x1 >= bounds.Left && x1 <= bounds.Right)
        {
          g.DrawLine(nonipen, x1, bounds.Top, x1, bounds.Bottom);
        }

        long fr2 = (long)(0.5 + endEditTime);
        int x2 = bounds.Left + (int)(0.5 + fr2 * pixelPerFrame - startTime);
        if (x2 >= bounds.Left && x2 <= bounds.Right + 1)
        {
          g.DrawLine(nonipen, x2, bounds.Top, x2, bounds.Bottom);
        }
      }
    }

    private void DrawNeedle(Graphics g, double time, Rectangle bounds)
    {
      int px = TimeToPixelPosition(time);
      if (px >= bounds.Left && px <= bounds.Right + 1)
      {
        // Width of one frame in pixels, rounded; at 80 px/s and 25 fps that is 3.
        int step = (int)(0.5 + DisplayPixelPerSecound / FrameRate);
        g.SmoothingMode = SmoothingMode.HighSpeed;
        using (Pen needle = new Pen(NeedleColor))
        {
          g.DrawLine(needle, px, bounds.Top, px, bounds.Bottom);
        }
        // Frames wider than 2 pixels get a translucent band covering the current frame to the
        // right of the needle.
        if (step > 2)
        {
          using (Brush brush = new SolidBrush(Color.FromArgb(40, NeedleColor)))
          {
            g.FillRectangle(brush, px, bounds.Top, step, bounds.Height);
          }
        }
        // Frames wider than 1 pixel also get a faint line where the current frame ends.
        if (step > 1)
        {
          using (Pen needleSecond = new Pen(Color.FromArgb(90, NeedleColor)))
          {
            g.DrawLine(needleSecond, px + step, bounds.Top, px + step, bounds.Bottom);
          }
        }
      }
    }

    /// <summary>
    /// Fills a right triangle whose corner sits on (x, y): it reaches height pixels left along the
    /// top and height pixels down the cut line, so with an 18-pixel header it is 18 pixels each
    /// way.
    /// </summary>
    private void DrawCutInSym(Graphics g, int x, int y, int height, Color color)
    {
      int w = height;
      Point[] sym = new Point[] { new Point(x - w, y), new Point(x, y), new Point(x, y + w) };
      using (Brush brush = new SolidBrush(Color.FromArgb(160, color)))
      {
        g.FillPolygon(brush, sym);
      }
    }

    /// <summary>
    /// Mirror of the cut-in triangle, reaching to the right of the cut line.
    /// </summary>
    private void DrawCutOutSym(Graphics g, int x, int y, int height, Color color)
    {
      int w = height;
      Point[] sym = new Point[] { new Point(x, y), new Point(x + w, y), new Point(x, y + w) };
      using (Brush brush = new SolidBrush(Color.FromArgb(160, color)))
      {
        g.FillPolygon(brush, sym);
      }
    }

    private void _DrawBob(Graphics g, TimeRulerBobItem bob)
    {
      if (bob != null && bob.Visible && bob.Ruler != null)
      {
        Rectangle bounds = DisplayBounds;
        int px = TimeToPixelPosition(bob.Time);
        if (px >= bounds.Left && px <= bounds.Right + 1)
        {
          if (bob.NormalImage != null)
          {
            g.DrawImage(bob.NormalImage, px - bob.NormalImage.Width / 2 + bob.ImageOffset.X, bounds.Top - bob.NormalImage.Height / 2 + bob.ImageOffset.Y);
          }

          if (bob.Type != TimeRulerBobItem.RulerBobType.CutIn && bob.Type != TimeRulerBobItem.RulerBobType.CutOut)
          {
            using (Pen pen = new Pen(Color.FromArgb(100, bob.NormalColor), 2))
            {
              Rectangle content = DisplayContentBounds;
              g.DrawLine(pen, px, content.Top, px, content.Bottom);
            }
          }
        }
      }
    }

    private void DrawCutRangeFill(Graphics g)
    {
      Rectangle head = DisplayHeaderBounds;
      Rectangle cont = DisplayContentBounds;

      //Cut Range Zeugs

      Rectangle hl = new Rectangle(head.Left, 1 + head.Bottom - 2, head.Width, 2);

      int cutPixIn = TimeToPixelPosition(CutInTime);
      int cutPixOut = TimeToPixelPosition(CutOutTime);

      // The selected colour is used during a range drag; OnMouseDown and OnMouseUp call Update so
      // the cached bitmap switches colour.
      Color cutRangeEdge = (Edit == EditMode.MouseMoveCutRange) ? CutRangeColorSelected : CutRangeColor;

      // The strip and tint are drawn only for a non-empty range that overlaps the header
      // horizontally.
      if (cutPixIn < cutPixOut && cutPixOut >= head.Left && cutPixIn <= head.Right)
      {
        g.SmoothingMode = SmoothingMode.HighSpeed;
        // The grab strip appears only when the range can be moved; the faint tint over the content
        // is drawn either way.
        if (InternalCutRangeMoveable)
        {
          using (Brush brushBox = new SolidBrush(Color.FromArgb(150, cutRangeEdge)))
          {
            g.FillRectangle(brushBox, cutPixIn, hl.Top, cutPixOut - cutPixIn + 1, hl.Height);
          }
        }

        using (Brush brushFade = new SolidBrush(Color.FromArgb(30, cutRangeEdge)))
        {
          g.FillRectangle(brushFade, cutPixIn, cont.Top, cutPixOut - cutPixIn + 1, cont.Height);
        }
      }

      // Each cut line is drawn only when its column lies within the header; the triangles below
      // are drawn without that check.
      using (Pen penIO = new Pen(Color.FromArgb(100, cutRangeEdge), 2))
      {
        if (cutPixIn >= head.Left && cutPixIn <= head.Right)
        {
          g.DrawLine(penIO, cutPixIn + 1, cont.Top - 2, cutPixIn + 1, cont.Bottom);
        }
        if (cutPixOut >= head.Left && cutPixOut <= head.Right)
        {
          g.DrawLine(penIO, cutPixOut, cont.Top - 2, cutPixOut, cont.Bottom);
        }
      }

      DrawCutInSym(g, cutPixIn + 1, head.Top, head.Height, cutRangeEdge);
      DrawCutOutSym(g, cutPixOut, head.Top, head.Height, cutRangeEdge);
    }

    /// <summary>
    /// Places timecode labels at a multiple of the major tick step wide enough for a label plus 20
    /// pixels, and draws a full-height tick at each label. Returns early when the scale is not
    /// positive, as AutoFit gives when the usable width is zero or less.
    /// </summary>
    private void DrawRulerLabel(Graphics g, double frameStep)
    {
      if (DisplayPixelPerSecound <= 0)
      {
        return;
      }

      Rectangle head = DisplayHeaderBounds;
      Rectangle cont = DisplayContentBounds;

      SizeF labelSize = g.MeasureString("00:00:00:00", NoniusFont);

      double pixPerFrame = DisplayPixelPerSecound / FrameRate;

      Rational r = Rational.From(1 / FrameRate);

      // Example: a label 60 pixels wide at 3.2 pixels per frame needs 25 frames; with a tick step
      // of 5 the multiplier is 5, so labels fall every 25 frames, one per second at 25 fps. The
      // integer division can round the multiplier down.
      double minDist = (labelSize.Width + 20) / pixPerFrame;
      int rate = ((int)Math.Ceiling(minDist)) / ((int)frameStep);

      frameStep *= Math.Max(1, rate);

      Brush textBrush = new SolidBrush(NoniusTextColor);
      Pen noniusMainPen = new Pen(Color.FromArgb(255, NoniusColor));
      Pen noniusContentPen = new Pen(Color.FromArgb(155, NoniusColor));

      //Sichtbare Frame
      double startTime = DisplayStartTime;

      // Visbereich in Frames
      double startVisTime = -startTime * FrameRate / frameStep;
      double startEditTime = (EditStartTime - startTime) * FrameRate / frameStep;
      double endEditTime = (EditEndTime - startTime) * FrameRate / frameStep;

      g.SmoothingMode = SmoothingMode.HighSpeed;
      g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

      // Same tick walk as DrawNoniusFrameLines, but in units of the label step.
      startVisTime += Math.Max(0, Math.Ceiling(startEditTime - startVisTime));
      int maxcnt = 5000;
      for (long i = 0; i < maxcnt; i++)
      {
        double frame = startVisTime + i;
        if (frame > endEditTime)
        {
          break;
        }

        if (frame >= startEditTime && frame <= endEditTime)
        {
          long fr = (long)(0.5 + frame * frameStep);
          int x = head.Left + (int)(0.5 + fr * pixPerFrame - startTime);
          // Stops before a label would overflow the right edge, so the last label always fits.
          if (x > head.Right - labelSize.Width)
          {
            break;
          }

          // The label text comes from the media library's SMPTE formatter, given the frame count
          // fr and the frame duration r derived from the frame rate.
          string label = melveLia.MedullaClr.MediaClr.MedullaMedia.SmpteTimeCodeTextFrom(TimeCode.From(fr * r.Num, r.Num, r.Den));

          g.DrawLine(noniusMainPen, x, head.Top, x, head.Bottom);
          g.DrawLine(noniusContentPen, x, cont.Top, x, cont.Bottom);

          // Text sits one pixel right of its tick and 4 pixels above the header bottom, above the
          // major tick band.
          g.DrawString(label, NoniusFont, textBrush, x + 1, head.Bottom - labelSize.Height - 4);
        }
      }
      textBrush.Dispose();
      noniusMainPen.Dispose();
      noniusContentPen.Dispose();
    }
    #endregion

    #region - BackgroundImage -

    /// <summary>
    /// Builds the cached bitmap in layers: background, ruler, cut range, gloss over them and border
    /// last on top. NewBackgroundBitmap stores the new bitmap in BackgroundBitmap, which OnPaint
    /// then draws.
    /// </summary>
    private void UpdateBackgroundImage()
    {
      Rectangle b = ClientRectangle;

      Bitmap bitmap = NewBackgroundBitmap(b.Size);

      using (Graphics g = Graphics.FromImage(bitmap))
      {
        DrawBackground(g, b);
        DrawRuler(g);

        // A disabled ruler or hidden cut range omits the range drawing entirely.
        if (Enabled && CutIOVisible)
        {
          DrawCutRangeFill(g);
        }
        DrawGloss(g, b);

        DrawBorder(g, b);
      }
    }

    #endregion

    #region - Aktionen -

    /// <summary>
    /// All needle actions go through SetNeedleTime, so each result is clamped to the span and
    /// rounded to a frame.
    /// </summary>
    private void FrameForward()
    {
      SetNeedleTime(NeedleTime + NeedleCursorStep);
    }

    private void FrameBackward()
    {
      SetNeedleTime(NeedleTime - NeedleCursorStep);
    }

    /// <summary>
    /// Moves by one second regardless of frame rate.
    /// </summary>
    private void SecoundForward()
    {
      SetNeedleTime(NeedleTime + 1);
    }

    private void SecoundBackward()
    {
      SetNeedleTime(NeedleTime - 1);
    }

    private void SeekToCutIn()
    {
      SetNeedleTime(CutInTime);
    }

    /// <summary>
    /// Lands on the last frame inside the range; at 25 fps with the cut-out at 3.0 the needle goes
    /// to 2.96.
    /// </summary>
    private void SeekToCutOut()
    {
      SetNeedleTime(CutOutTime - (1 / FrameRate));
    }

    #endregion

    #region - Internes zeugs -

    /// <summary>
    /// Cached rendering of everything except the needle; null means it must be rebuilt on the next
    /// paint.
    /// </summary>
    private Bitmap BackgroundBitmap;
    private IContainer components;

    /// <summary>
    /// Disposes the bitmap to release its memory; repeated calls are harmless because the field is
    /// nulled.
    /// </summary>
    private void ClearPaintCache()
    {
      if (BackgroundBitmap != null)
      {
        BackgroundBitmap.Dispose();
        BackgroundBitmap = null;
      }
    }

    private Bitmap NewBackgroundBitmap(Size sz)
    {
      ClearPaintCache();
      // 32-bit ARGB keeps the unfilled corners outside the rounded shapes transparent, so the
      // parent background painted in OnPaint shows through.
      BackgroundBitmap = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
      return BackgroundBitmap;
    }

    protected override void Dispose(bool disposing)
    {
      // components is created by InitializeComponent in the constructor, so on the disposing path
      // PrvDispose also runs and releases the media link, bitmap and bobs.
      if (disposing && (components != null))
      {
        components.Dispose();
        PrvDispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = AutoScaleMode.Font;
    }
    #endregion
  }
}
