// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which no package registry
// serves: a thin layer on Windows Forms. This file: KryptonImageList and KryptonTrackingController.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	/// <summary>A component around an ImageList (LinkedImageList). Animated and Time are kept as set.</summary>
	public class KryptonImageList : Component
	{
		private readonly ImageList mImageList = new ImageList();
		private bool mAnimated;
		private decimal mTime;

		[Browsable(false)]
		public ImageList LinkedImageList
		{
			get { return mImageList; }
		}

		[Category("Appearance")]
		public ImageList.ImageCollection Images
		{
			get { return mImageList.Images; }
		}

		[Category("Appearance")]
		public Size ImageSize
		{
			get { return mImageList.ImageSize; }
			set { mImageList.ImageSize = value; }
		}

		[Category("Appearance")]
		public ColorDepth ColorDepth
		{
			get { return mImageList.ColorDepth; }
			set { mImageList.ColorDepth = value; }
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		public bool Animated
		{
			get { return mAnimated; }
			set { mAnimated = value; }
		}

		[Category("Behavior")]
		public decimal Time
		{
			get { return mTime; }
			set { mTime = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				mImageList.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>A tracking step.</summary>
	public class TrackingEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Tells listeners when a hover preview ("tracking") opens, moves and closes. Driven by the
	/// control it is linked to (KryptonRibbonGroupGallery.TrackingController).
	/// </summary>
	public class KryptonTrackingController : Component
	{
		private bool mTracked;

		[Category("Action")]
		public event EventHandler OpeningTracking;

		[Category("Action")]
		public event EventHandler ClosingTracking;

		[Category("Action")]
		public event EventHandler<TrackingEventArgs> Tracking;

		/// <summary>True between OpenTracking and CloseTracking.</summary>
		[Browsable(false)]
		public bool Tracked
		{
			get { return mTracked; }
		}

		/// <summary>Opens tracking unless open: Tracked turns true, then OpeningTracking is raised.</summary>
		public void OpenTracking()
		{
			if (!mTracked)
			{
				mTracked = true;
				OnOpeningTracking(EventArgs.Empty);
			}
		}

		/// <summary>Raises Tracking, opening tracking first if needed.</summary>
		public void PerformTracking()
		{
			OpenTracking();
			OnTracking(new TrackingEventArgs());
		}

		/// <summary>Closes tracking if open: Tracked turns false, then ClosingTracking is raised.</summary>
		public void CloseTracking()
		{
			if (mTracked)
			{
				mTracked = false;
				OnClosingTracking(EventArgs.Empty);
			}
		}

		protected virtual void OnOpeningTracking(EventArgs e)
		{
			EventHandler handler = OpeningTracking;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnTracking(TrackingEventArgs e)
		{
			EventHandler<TrackingEventArgs> handler = Tracking;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnClosingTracking(EventArgs e)
		{
			EventHandler handler = ClosingTracking;
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}
