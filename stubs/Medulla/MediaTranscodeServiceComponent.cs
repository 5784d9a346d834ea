// Stand-in for the Medulla media engine SDK of melveLia (not served by any registry).
// MediaTranscodeServiceComponent exports the cut range of an open clip to a new YUV4MPEG2
// (.y4m) file in two passes (read, then write), a frame at a time on the UI thread, with
// progress events for its progress form (IMediaTranscodeProgressForm) and a Stop.

using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.MedullaClr.MediaClr.FormControls
{
	/// <summary>
	/// A form that shows the progress of a MediaTranscodeServiceComponent.
	/// </summary>
	public interface IMediaTranscodeProgressForm
	{
		MediaTranscodeServiceComponent MediaTranscodeService { get; set; }

		void Show(Form parentForm);

		void Close();
	}
}

namespace melveLia.MedullaClr.MediaClr.Service
{
	using melveLia.MedullaClr.MediaClr.FormControls;

	/// <summary>
	/// A clip being written.
	/// </summary>
	public class MediaClip
	{
		private string mFileName;

		public MediaClip(string fileName)
		{
			mFileName = fileName;
		}

		public string FileName
		{
			get { return mFileName; }
		}
	}

	/// <summary>
	/// Exports the cut range of a clip to a YUV4MPEG2 file.
	/// </summary>
	public class MediaTranscodeServiceComponent : Component
	{
		public enum ProcessStatus
		{
			Idle,
			Running
		}

		public enum ProcessingType
		{
			None,
			Analysis,
			Transcode
		}

		private static readonly byte[] mFrameMarker = Encoding.ASCII.GetBytes("FRAME\n");
		private static readonly Encoding mHeaderEncoding = Encoding.GetEncoding(28591);

		private ProcessStatus mCurrentStatus = ProcessStatus.Idle;
		private ProcessingType mCurrentProcessingType = ProcessingType.None;
		private double mProgressTotal;
		private double mProgressLocal;
		private MediaClip mCurrentTranscodingTargetClip;
		private bool mStopRequested;

		public event EventHandler ProgressChanged;
		public event EventHandler StatusChanged;

		public MediaTranscodeServiceComponent()
		{
		}

		public MediaTranscodeServiceComponent(IContainer container)
		{
			container.Add(this);
		}

		[Category("Status")]
		public ProcessStatus CurrentStatus
		{
			get { return mCurrentStatus; }
		}

		[Category("Status")]
		public ProcessingType CurrentProcessingType
		{
			get { return mCurrentProcessingType; }
		}

		/// <summary>
		/// Progress of the whole export, 0..1.
		/// </summary>
		[Category("Status")]
		public double ProgressTotal
		{
			get { return mProgressTotal; }
		}

		/// <summary>
		/// Progress of the current pass, 0..1.
		/// </summary>
		[Category("Status")]
		public double ProgressLocal
		{
			get { return mProgressLocal; }
		}

		/// <summary>
		/// The clip being written; null while idle.
		/// </summary>
		[Category("Status")]
		public MediaClip CurrentTranscodingTargetClip
		{
			get { return mCurrentTranscodingTargetClip; }
		}

		/// <summary>
		/// Ends a running export early (its target file is deleted).
		/// </summary>
		public void Stop()
		{
			if (mCurrentStatus == ProcessStatus.Running)
			{
				mStopRequested = true;
			}
		}

		/// <summary>
		/// Writes the cut range of the source to targetFileName as YUV4MPEG2, showing progressForm
		/// (owned by owner) meanwhile and closing it at the end. True when finished, false when stopped.
		/// </summary>
		public bool Transcode(MediaPropertyComponent source, string targetFileName, IMediaTranscodeProgressForm progressForm, Form owner)
		{
			if (mCurrentStatus == ProcessStatus.Running)
			{
				throw new InvalidOperationException("An export is already running.");
			}

			string targetPath = Path.GetFullPath(targetFileName);
			StringComparison pathComparison = (Path.DirectorySeparatorChar == '\\') ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

			if (string.Equals(targetPath, source.FileName, pathComparison))
			{
				throw new ArgumentException("The clip cannot be exported onto itself.", "targetFileName");
			}

			Rational rate = source.FrameRate;
			int first = FrameAt(source.MediaCutInTime, rate, source.FrameCount);
			int end = FrameAt(source.MediaCutOutTime, rate, source.FrameCount);
			bool finished = false;
			bool targetTouched = false;

			mStopRequested = false;
			mProgressTotal = 0;
			mProgressLocal = 0;
			mCurrentTranscodingTargetClip = new MediaClip(targetPath);

			if (progressForm != null)
			{
				progressForm.MediaTranscodeService = this;
				progressForm.Show(owner);
			}

			try
			{
				SetStatus(ProcessStatus.Running, ProcessingType.Analysis);
				finished = RunPass(0, source, first, end, null);

				if (finished)
				{
					SetStatus(ProcessStatus.Running, ProcessingType.Transcode);
					targetTouched = true;

					using (FileStream target = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.Read))
					{
						byte[] header = mHeaderEncoding.GetBytes(source.Header + "\n");
						target.Write(header, 0, header.Length);
						finished = RunPass(1, source, first, end, target);
					}
				}
			}
			finally
			{
				if (!finished && targetTouched)
				{
					DeleteUnfinished(targetPath);
				}

				mStopRequested = false;
				mCurrentStatus = ProcessStatus.Idle;
				mCurrentProcessingType = ProcessingType.None;
				mCurrentTranscodingTargetClip = null;
				Raise(StatusChanged);

				if (progressForm != null)
				{
					progressForm.Close();
				}
			}

			return finished;
		}

		/// <summary>
		/// One pass over frames [first, end): reads each (and writes it to target if given).
		/// False when stopped.
		/// </summary>
		private bool RunPass(int pass, MediaPropertyComponent source, int first, int end, Stream target)
		{
			int count = Math.Max(0, end - first);

			if (count == 0)
			{
				SetProgress(pass, 1);
			}

			for (int i = 0; i < count && !mStopRequested; i++)
			{
				byte[] frame = source.ReadFrame(first + i);

				if (target != null)
				{
					target.Write(mFrameMarker, 0, mFrameMarker.Length);
					target.Write(frame, 0, frame.Length);
				}

				SetProgress(pass, (double)(i + 1) / count);
				Application.DoEvents();
			}

			return !mStopRequested;
		}

		private void SetProgress(int pass, double local)
		{
			mProgressLocal = local;
			mProgressTotal = (pass + local) / 2;
			Raise(ProgressChanged);
		}

		private void SetStatus(ProcessStatus status, ProcessingType type)
		{
			if (mCurrentStatus != status || mCurrentProcessingType != type)
			{
				mCurrentStatus = status;
				mCurrentProcessingType = type;
				Raise(StatusChanged);
			}
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private static int FrameAt(double time, Rational rate, int frameCount)
		{
			double frame = Math.Floor(time * rate.Num / rate.Den + 0.5);

			return (int)Math.Max(0, Math.Min(frameCount, frame));
		}

		private static void DeleteUnfinished(string path)
		{
			try
			{
				File.Delete(path);
			}
			catch (IOException e)
			{
				melveLia.MedullaClr.Medulla.VerboseEvent("MediaTranscodeService: cannot delete " + path + ": " + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				melveLia.MedullaClr.Medulla.VerboseEvent("MediaTranscodeService: cannot delete " + path + ": " + e.Message);
			}
		}
	}
}
