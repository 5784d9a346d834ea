// Stand-in for the Medulla media engine SDK of melveLia (not served by any registry).
// MercalliMediaServiceComponent analyses the motion of a clip: for each frame the mean
// absolute difference of its luma plane to the previous frame, a frame at a time on the
// UI thread with progress events, until done or aborted.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.Medulla.SDK.Mercalli.MercalliServiceClr
{
	/// <summary>
	/// Analyses the frames of a clip.
	/// </summary>
	public class MercalliMediaServiceComponent : Component
	{
		private MediaPropertyComponent mMediaProperty;
		private bool mAnalyzing;
		private double mAnalyzingProgress;
		private int mAnalyzedFrameIndex = -1;
		private bool mAbortRequested;
		private readonly List<double> mMagnitudes = new List<double>();
		private readonly ReadOnlyCollection<double> mMagnitudesView;

		public event EventHandler AnalyzingProgressChanged;

		public MercalliMediaServiceComponent()
		{
			mMagnitudesView = mMagnitudes.AsReadOnly();
		}

		/// <summary>
		/// The clip to analyse.
		/// </summary>
		[Category("Linking")]
		[DefaultValue(null)]
		public MediaPropertyComponent MediaProperty
		{
			get { return mMediaProperty; }
			set { mMediaProperty = value; }
		}

		[Category("Analysis")]
		public bool Analyzing
		{
			get { return mAnalyzing; }
		}

		/// <summary>
		/// Share of the clip analysed, 0..1.
		/// </summary>
		[Category("Analysis")]
		public double AnalyzingProgress
		{
			get { return mAnalyzingProgress; }
		}

		/// <summary>
		/// The last frame analysed, -1 for none.
		/// </summary>
		[Category("Analysis")]
		public int AnalyzedFrameIndex
		{
			get { return mAnalyzedFrameIndex; }
		}

		/// <summary>
		/// One magnitude a frame analysed so far: the mean absolute luma difference to the previous frame.
		/// </summary>
		[Category("Analysis")]
		public IList<double> Magnitudes
		{
			get { return mMagnitudesView; }
		}

		/// <summary>
		/// Analyses every frame of the clip; returns when done or aborted.
		/// </summary>
		public void PerformAnalysis()
		{
			if (mAnalyzing || mMediaProperty == null || !mMediaProperty.Online)
			{
				return;
			}

			MediaPropertyComponent clip = mMediaProperty;
			int frameCount = clip.FrameCount;
			int lumaSize = clip.Width * clip.Height;
			byte[] previous = null;

			mAbortRequested = false;
			mAnalyzing = true;
			mMagnitudes.Clear();
			mAnalyzedFrameIndex = -1;
			mAnalyzingProgress = 0;
			Raise(AnalyzingProgressChanged);

			try
			{
				for (int i = 0; i < frameCount && !mAbortRequested; i++)
				{
					byte[] frame = clip.ReadFrame(i);
					long sum = 0;

					if (previous != null)
					{
						for (int p = 0; p < lumaSize; p++)
						{
							sum += Math.Abs(frame[p] - previous[p]);
						}
					}

					mMagnitudes.Add((double)sum / lumaSize);
					mAnalyzedFrameIndex = i;
					mAnalyzingProgress = (double)(i + 1) / frameCount;
					previous = frame;

					Raise(AnalyzingProgressChanged);
					Application.DoEvents();
				}
			}
			finally
			{
				mAnalyzing = false;
				mAbortRequested = false;
			}
		}

		/// <summary>
		/// Ends a running analysis early.
		/// </summary>
		public void AbortAnalyze()
		{
			if (mAnalyzing)
			{
				mAbortRequested = true;
			}
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
