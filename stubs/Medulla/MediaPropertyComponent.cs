// Stand-in for the Medulla media engine SDK of melveLia (not served by any registry).
// MediaPropertyComponent opens a YUV4MPEG2 (.y4m) clip, reads its frames and keeps the
// clip's edit state: the needle time and the cut range, in seconds and as time codes.

using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace melveLia.MedullaClr.MediaClr.Service
{
	/// <summary>
	/// One open clip: its format, its frames and its needle and cut range.
	/// </summary>
	public class MediaPropertyComponent : Component
	{
		private const string Signature = "YUV4MPEG2";
		private const int MaxHeaderLength = 65536;
		private static readonly byte[] mFrameMarker = Encoding.ASCII.GetBytes("FRAME\n");

		private string mFileName = "";
		private string mHeader = "";
		private int mWidth;
		private int mHeight;
		private int mFrameSize;
		private int mFrameCount;
		private long mDataOffset;
		private Rational mFrameRate = Rational.RateNtsc2997;
		private bool mOnline;
		private double mMediaTime;
		private double mMediaCutInTime;
		private double mMediaCutOutTime;

		public event EventHandler MediaChanged;
		public event EventHandler MediaDurationChanged;
		public event EventHandler MediaTimeChanged;
		public event EventHandler MediaRangeChanged;

		public MediaPropertyComponent()
		{
		}

		public MediaPropertyComponent(IContainer container)
		{
			container.Add(this);
		}

		[Category("Media")]
		public string FileName
		{
			get { return mFileName; }
		}

		/// <summary>
		/// The clip's header line (without its newline), one char a byte (Latin-1).
		/// </summary>
		[Category("Media")]
		public string Header
		{
			get { return mHeader; }
		}

		[Category("Media")]
		public int Width
		{
			get { return mWidth; }
		}

		[Category("Media")]
		public int Height
		{
			get { return mHeight; }
		}

		[Category("Media")]
		public int FrameCount
		{
			get { return mFrameCount; }
		}

		/// <summary>
		/// Frames a second; 30000/1001 while no clip is open.
		/// </summary>
		[Category("Media")]
		public Rational FrameRate
		{
			get { return mOnline ? mFrameRate : Rational.RateNtsc2997; }
		}

		/// <summary>
		/// True once a clip is open.
		/// </summary>
		[Category("Media")]
		public bool Online
		{
			get { return mOnline; }
		}

		/// <summary>
		/// The clip's length in seconds (0 while no clip is open).
		/// </summary>
		[Category("Media")]
		public double MediaDuration
		{
			get { return mOnline ? (double)(mFrameCount * mFrameRate.Den) / mFrameRate.Num : 0; }
		}

		/// <summary>
		/// The needle in seconds, clamped to the clip.
		/// </summary>
		[Category("Edit")]
		public double MediaTime
		{
			get { return mMediaTime; }
			set
			{
				value = Clamp(value);

				if (mMediaTime != value)
				{
					mMediaTime = value;
					Raise(MediaTimeChanged);
				}
			}
		}

		/// <summary>
		/// The start of the cut range in seconds, clamped to the clip; double.MinValue resets it to 0.
		/// </summary>
		[Category("Edit")]
		public double MediaCutInTime
		{
			get { return mMediaCutInTime; }
			set
			{
				value = (value == double.MinValue) ? 0 : Clamp(value);

				if (mMediaCutInTime != value)
				{
					mMediaCutInTime = value;
					Raise(MediaRangeChanged);
				}
			}
		}

		/// <summary>
		/// The end of the cut range in seconds, clamped to the clip; double.MinValue resets it to the clip's end.
		/// </summary>
		[Category("Edit")]
		public double MediaCutOutTime
		{
			get { return mMediaCutOutTime; }
			set
			{
				value = (value == double.MinValue) ? MediaDuration : Clamp(value);

				if (mMediaCutOutTime != value)
				{
					mMediaCutOutTime = value;
					Raise(MediaRangeChanged);
				}
			}
		}

		[Category("Edit")]
		public TimeCode MediaTimeCode
		{
			get { return ToTimeCode(mMediaTime); }
			set { MediaTime = value.Time; }
		}

		[Category("Edit")]
		public TimeCode MediaCutInTimeCode
		{
			get { return ToTimeCode(mMediaCutInTime); }
			set { MediaCutInTime = value.Time; }
		}

		[Category("Edit")]
		public TimeCode MediaCutOutTimeCode
		{
			get { return ToTimeCode(mMediaCutOutTime); }
			set { MediaCutOutTime = value.Time; }
		}

		/// <summary>
		/// Opens a YUV4MPEG2 clip: needle at its start, cut range the whole clip.
		/// Throws InvalidDataException for a file that is not such a clip (the open clip stays).
		/// </summary>
		public void Open(string fileName)
		{
			string header;
			long fileLength;
			byte[] marker = new byte[mFrameMarker.Length];
			int markerLength;

			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				header = ReadHeaderLine(stream, fileName);
				markerLength = ReadUpTo(stream, marker);
				fileLength = stream.Length;
			}

			string[] tokens = header.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			if (tokens.Length == 0 || tokens[0] != Signature)
			{
				throw new InvalidDataException(string.Format("{0} is not a YUV4MPEG2 clip.", fileName));
			}

			int width = 0, height = 0;
			long num = 0, den = 0;
			string chroma = "420jpeg";

			for (int i = 1; i < tokens.Length; i++)
			{
				string token = tokens[i];
				string value = token.Substring(1);

				switch (token[0])
				{
					case 'W':
						width = ParsePositive(value, fileName, "width");
						break;
					case 'H':
						height = ParsePositive(value, fileName, "height");
						break;
					case 'F':
						string[] parts = value.Split(':');
						if (parts.Length != 2)
						{
							throw new InvalidDataException(string.Format("{0} has a bad frame rate \"{1}\".", fileName, value));
						}
						num = ParsePositive(parts[0], fileName, "frame rate");
						den = ParsePositive(parts[1], fileName, "frame rate");
						break;
					case 'C':
						chroma = value;
						break;
				}
			}

			if (width == 0 || height == 0 || num == 0)
			{
				throw new InvalidDataException(string.Format("{0} lacks the frame size or frame rate in its header.", fileName));
			}

			long frameSize = FrameSizeOf(width, height, chroma, fileName);
			long dataOffset = header.Length + 1;

			if (frameSize > int.MaxValue - mFrameMarker.Length)
			{
				throw new InvalidDataException(string.Format("{0} has frames too large to read.", fileName));
			}

			long frameCount = (fileLength - dataOffset) / (mFrameMarker.Length + frameSize);

			if (frameCount == 0 || markerLength < mFrameMarker.Length)
			{
				throw new InvalidDataException(string.Format("{0} holds no complete frame.", fileName));
			}

			if (!SameBytes(marker, mFrameMarker))
			{
				throw new InvalidDataException(string.Format("{0} does not start its frames with \"FRAME\" (frame parameters are not supported).", fileName));
			}

			mFileName = Path.GetFullPath(fileName);
			mHeader = header;
			mWidth = width;
			mHeight = height;
			mFrameSize = (int)frameSize;
			mFrameCount = (int)Math.Min(frameCount, int.MaxValue);
			mDataOffset = dataOffset;
			mFrameRate = new Rational(num, den);
			mOnline = true;
			mMediaTime = 0;
			mMediaCutInTime = 0;
			mMediaCutOutTime = MediaDuration;

			Raise(MediaChanged);
			Raise(MediaDurationChanged);
		}

		/// <summary>
		/// The raw bytes of frame index (all planes, luma first).
		/// </summary>
		public byte[] ReadFrame(int index)
		{
			byte[] marker = new byte[mFrameMarker.Length];
			byte[] frame = new byte[mFrameSize];

			using (FileStream stream = new FileStream(mFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				stream.Position = mDataOffset + (long)index * (mFrameMarker.Length + mFrameSize);

				if (ReadUpTo(stream, marker) < marker.Length || !SameBytes(marker, mFrameMarker) || ReadUpTo(stream, frame) < frame.Length)
				{
					throw new InvalidDataException(string.Format("Frame {0} of {1} cannot be read.", index, mFileName));
				}
			}

			return frame;
		}

		private TimeCode ToTimeCode(double time)
		{
			if (!mOnline)
			{
				return TimeCode.Disabled;
			}

			return TimeCode.FromRoundSeconds(time, mFrameRate.Den, mFrameRate.Num);
		}

		private double Clamp(double time)
		{
			return Math.Max(0, Math.Min(MediaDuration, time));
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private static string ReadHeaderLine(Stream stream, string fileName)
		{
			StringBuilder line = new StringBuilder();

			while (line.Length < MaxHeaderLength)
			{
				int b = stream.ReadByte();

				if (b == '\n')
				{
					return line.ToString();
				}

				if (b < 0)
				{
					break;
				}

				// one char a byte (Latin-1), so the line writes back unchanged
				line.Append((char)b);
			}

			throw new InvalidDataException(string.Format("{0} is not a YUV4MPEG2 clip.", fileName));
		}

		private static int ReadUpTo(Stream stream, byte[] buffer)
		{
			int total = 0;
			int read;

			while (total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
			{
				total += read;
			}

			return total;
		}

		private static bool SameBytes(byte[] a, byte[] b)
		{
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}

			return true;
		}

		private static int ParsePositive(string text, string fileName, string what)
		{
			int value;

			if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value) || value <= 0)
			{
				throw new InvalidDataException(string.Format("{0} has a bad {1} \"{2}\".", fileName, what, text));
			}

			return value;
		}

		private static long FrameSizeOf(long width, long height, string chroma, string fileName)
		{
			long luma = width * height;
			long halfWidth = (width + 1) / 2;

			switch (chroma)
			{
				case "420jpeg":
				case "420":
					return luma + 2 * halfWidth * ((height + 1) / 2);
				default:
					throw new InvalidDataException(string.Format("{0} has the unsupported colour format \"{1}\".", fileName, chroma));
			}
		}
	}
}
