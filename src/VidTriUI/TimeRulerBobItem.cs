/*
 * Describes one marker placed on a TimeRulerControl at a given time, with its type, image, color,
 * offset and enabled and visible flags. Each setter ignores a value equal to the current one. A
 * real change to Time, Enabled or Visible raises the matching event and then asks the ruler to
 * update. A real change to Type, NormalImage, NormalColor or ImageOffset asks the ruler directly.
 * The ruler can only be attached from within this assembly, and while none is attached, changes
 * are just stored.
 */
using melveLia.VidTriService;

namespace melveLia.VidTriUI
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;

    [DebuggerDisplay("Type={Type} Time={Time} Enabled={Enabled} Visible={Visible}"), TypeConverter(typeof(ExpandableObjectConverter)), ToolboxItem(false)]
    public class TimeRulerBobItem : Component
    {
        private EventHandler timeChanged;
        private EventHandler enabledChanged;
        private EventHandler visibleChanged;
        private TimeRulerControl mRuler;
        private RulerBobType mType;
        private double mTime;
        private Image mNormalImage;
        private Point mImageOffset;
        /// <summary>
        /// Enabled and Visible start true, matching their DefaultValue attributes, so the designer
        /// does not serialize them at their initial values.
        /// </summary>
        private bool mEnabled = true;
        private bool mVisible = true;
        private Color mNormalColor = Color.Yellow;

        public TimeRulerBobItem(RulerBobType type)
        {
            this.mType = type;
            // Starts at double.MinValue rather than 0, so assigning 0 or any real time counts as a
            // change and raises TimeChanged.
            this.mTime = double.MinValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching the ruler means later UpdateRuler calls reach nothing, and clearing
                // the handler fields stops this item from keeping subscribers alive.
                this.Ruler = null;
                this.timeChanged = null;
                this.enabledChanged = null;
                this.visibleChanged = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The add and remove accessors lock the item so that concurrent subscriptions cannot
        /// overwrite each other's combined delegate.
        /// </summary>
        public event EventHandler TimeChanged
        {
            add
            {
                lock (this)
                {
                    this.timeChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.timeChanged -= value;
                }
            }
        }

        public event EventHandler EnabledChanged
        {
            add
            {
                lock (this)
                {
                    this.enabledChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.enabledChanged -= value;
                }
            }
        }

        public event EventHandler VisibleChanged
        {
            add
            {
                lock (this)
                {
                    this.visibleChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.visibleChanged -= value;
                }
            }
        }

        /// <summary>
        /// Subscribers are notified before the ruler is asked to update, and the update happens
        /// even when there are no subscribers.
        /// </summary>
        public virtual void OnVisibleChanged(EventArgs e)
        {
            if (this.visibleChanged != null)
            {
                this.visibleChanged(this, e);
            }
            this.UpdateRuler();
        }

        public virtual void OnEnabledChanged(EventArgs e)
        {
            if (this.enabledChanged != null)
            {
                this.enabledChanged(this, e);
            }
            this.UpdateRuler();
        }

        /// <summary>
        /// The Time setter calls this only after storing the new value, so handlers that read Time
        /// see it.
        /// </summary>
        public virtual void OnTimeChanged(EventArgs e)
        {
            if (this.timeChanged != null)
            {
                this.timeChanged(this, e);
            }
            this.UpdateRuler();
        }

        /// <summary>
        /// Hidden from the designer and property grid, because it is assigned from code rather than
        /// edited.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public TimeRulerControl Ruler
        {
            [DebuggerStepThrough]
            get
            {
                return this.mRuler;
            }
            internal set
            {
                this.mRuler = value;
            }
        }

        [Category("Behavior")]
        public RulerBobType Type
        {
            [DebuggerStepThrough]
            get
            {
                return this.mType;
            }
            set
            {
                // A type change has no event of its own and only asks the ruler to update.
                if (this.mType != value)
                {
                    this.mType = value;
                    this.UpdateRuler();
                }
            }
        }

        [Category("Behavior")]
        public double Time
        {
            [DebuggerStepThrough]
            get
            {
                return this.mTime;
            }
            set
            {
                // Uses exact floating-point comparison, so any difference counts as a change, and
                // because NaN never equals itself, assigning NaN raises TimeChanged every time.
                if (this.mTime != value)
                {
                    this.mTime = value;
                    this.OnTimeChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Behavior"), Browsable(true), DefaultValue(typeof(bool), "true")]
        public bool Enabled
        {
            [DebuggerStepThrough]
            get
            {
                return this.mEnabled;
            }
            set
            {
                if (this.mEnabled != value)
                {
                    this.mEnabled = value;
                    this.OnEnabledChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Behavior"), DefaultValue(typeof(bool), "true"), Browsable(true)]
        public bool Visible
        {
            [DebuggerStepThrough]
            get
            {
                return this.mVisible;
            }
            set
            {
                if (this.mVisible != value)
                {
                    this.mVisible = value;
                    this.OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Behavior")]
        public Image NormalImage
        {
            [DebuggerStepThrough]
            get
            {
                return this.mNormalImage;
            }
            set
            {
                // Compares references rather than pixels, so a different Image object with
                // identical content still triggers an update.
                if (!ReferenceEquals(this.mNormalImage, value))
                {
                    this.mNormalImage = value;
                    this.UpdateRuler();
                }
            }
        }

        [DefaultValue(typeof(Color), "Yellow"), Category("Behavior"), Browsable(true)]
        public Color NormalColor
        {
            [DebuggerStepThrough]
            get
            {
                return this.mNormalColor;
            }
            set
            {
                if (this.mNormalColor != value)
                {
                    this.mNormalColor = value;
                    this.UpdateRuler();
                }
            }
        }

        [DefaultValue(typeof(Point), "0;0"), Browsable(true), Category("Behavior")]
        public Point ImageOffset
        {
            [DebuggerStepThrough]
            get
            {
                return this.mImageOffset;
            }
            set
            {
                if (this.mImageOffset != value)
                {
                    this.mImageOffset = value;
                    this.UpdateRuler();
                }
            }
        }

        internal bool Editable
        {
            [DebuggerStepThrough]
            get
            {
                // True only when both flags are set, so Visible=true with Enabled=false gives
                // false.
                return (this.Visible && this.Enabled);
            }
        }

        /// <summary>
        /// With no ruler attached this does nothing, which is why property changes before
        /// attachment cause no redraw.
        /// </summary>
        public void UpdateRuler()
        {
            if (this.Ruler != null)
            {
                this.Ruler.Update();
            }
        }

        internal Image GetImage(bool select, bool hover)
        {
            // Returns NormalImage whatever the select and hover flags are, and may be null when no
            // image was set.
            return mNormalImage;
        }

        public enum RulerBobType
        {
            /// <summary>
            /// Unknown is the first member, so default(RulerBobType) is Unknown.
            /// </summary>
            Unknown,
            CutIn,
            CutOut
        }
    }
}
