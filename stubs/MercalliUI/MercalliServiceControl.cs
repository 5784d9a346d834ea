// Stand-in for the common part of melveLia's MercalliUI analysis panes (not served by any
// registry): a hand-painted, double-buffered UserControl linked to a MercalliMediaServiceComponent
// that repaints at once on each AnalyzingProgressChanged, so the synchronous analysis shows progress.

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using melveLia.Medulla.SDK.Mercalli.MercalliServiceClr;

namespace melveLia.MercalliUI
{
	public abstract class MercalliServiceControl : UserControl
	{
		private MercalliMediaServiceComponent mService;
		private bool mInitializing;

		protected MercalliServiceControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>The analysis service shown by this pane.</summary>
		[Category("Linking")]
		[DefaultValue(null)]
		public MercalliMediaServiceComponent Service
		{
			[DebuggerStepThrough]
			get { return mService; }
			set
			{
				if (mService != value)
				{
					if (mService != null)
					{
						mService.AnalyzingProgressChanged -= mService_AnalyzingProgressChanged;
					}
					mService = value;
					if (mService != null)
					{
						mService.AnalyzingProgressChanged += mService_AnalyzingProgressChanged;
					}
					OnServiceChanged();
				}
			}
		}

		/// <summary>True between BeginInit and EndInit: progress does not repaint.</summary>
		protected bool Initializing
		{
			get { return mInitializing; }
			set
			{
				mInitializing = value;
				if (!value)
				{
					Invalidate();
				}
			}
		}

		/// <summary>Called when Service is replaced; repaints.</summary>
		protected virtual void OnServiceChanged()
		{
			Invalidate();
		}

		/// <summary>Called on each AnalyzingProgressChanged of Service; repaints at once.</summary>
		protected virtual void OnAnalyzingProgressChanged()
		{
			Invalidate();
			Update();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Service = null;
			}
			base.Dispose(disposing);
		}

		private void mService_AnalyzingProgressChanged(object sender, EventArgs e)
		{
			if (!mInitializing && !IsDisposed)
			{
				OnAnalyzingProgressChanged();
			}
		}
	}
}
