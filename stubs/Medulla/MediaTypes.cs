// Stand-in for the Medulla media engine SDK of melveLia (not served by any registry).
// The engine's value types: Rational (a frame rate or frame duration as a fraction),
// TimeCode (a time in ticks of a scale, stepping by frames) and MedullaMedia, which writes
// and reads SMPTE time code text ("HH:MM:SS:FF", non-drop).

using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace melveLia.MedullaClr.MediaClr
{
	/// <summary>
	/// A fraction Num/Den, e.g. the frame rate 30000/1001.
	/// </summary>
	public struct Rational
	{
		private const double RelativeTolerance = 1e-10;
		private const double MaxTerm = 1e15;

		private long mNum;
		private long mDen;

		public Rational(long num, long den)
		{
			mNum = num;
			mDen = den;
		}

		/// <summary>
		/// 1/1, used as "not set".
		/// </summary>
		public static Rational Quadratic
		{
			get { return new Rational(1, 1); }
		}

		/// <summary>
		/// The NTSC frame rate 30000/1001 (29.97 frames a second).
		/// </summary>
		public static Rational RateNtsc2997
		{
			get { return new Rational(30000, 1001); }
		}

		public long Num
		{
			get { return mNum; }
		}

		public long Den
		{
			get { return mDen; }
		}

		/// <summary>
		/// Num/Den as a number.
		/// </summary>
		public double Rate
		{
			get { return (double)mNum / mDen; }
		}

		/// <summary>
		/// Den/Num, the inverse (e.g. the duration of a frame for a frame rate).
		/// </summary>
		public double IRate
		{
			get { return (double)mDen / mNum; }
		}

		/// <summary>
		/// The simplest fraction that equals the value to ten significant digits,
		/// found by its continued fraction (1/29.97002997 gives 1001/30000).
		/// </summary>
		public static Rational From(double value)
		{
			double x = Math.Abs(value);
			double rest = x;
			long numBefore = 0, num = 1;
			long denBefore = 1, den = 0;

			while (true)
			{
				double term = Math.Floor(rest);

				if (term * num + numBefore > MaxTerm || term * den + denBefore > MaxTerm)
				{
					break;
				}

				long nextNum = (long)term * num + numBefore;
				long nextDen = (long)term * den + denBefore;
				numBefore = num;
				num = nextNum;
				denBefore = den;
				den = nextDen;

				double fraction = rest - term;

				if (fraction <= 0 || Math.Abs(x - (double)num / den) <= x * RelativeTolerance)
				{
					break;
				}

				rest = 1 / fraction;
			}

			return new Rational(value < 0 ? -num : num, den);
		}

		public static bool operator ==(Rational a, Rational b)
		{
			return a.mNum == b.mNum && a.mDen == b.mDen;
		}

		public static bool operator !=(Rational a, Rational b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Rational && this == (Rational)obj;
		}

		public override int GetHashCode()
		{
			return mNum.GetHashCode() * 31 + mDen.GetHashCode();
		}
	}

	/// <summary>
	/// A time of Value ticks, Scale ticks a second, Step ticks a frame.
	/// </summary>
	public struct TimeCode
	{
		private long mValue;
		private long mStep;
		private long mScale;

		private TimeCode(long value, long step, long scale)
		{
			mValue = value;
			mStep = step;
			mScale = scale;
		}

		/// <summary>
		/// No time code; no real time code equals it.
		/// </summary>
		public static TimeCode Disabled
		{
			get { return new TimeCode(long.MinValue, 0, 0); }
		}

		/// <summary>
		/// The time in ticks.
		/// </summary>
		public long Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

		/// <summary>
		/// Ticks a frame.
		/// </summary>
		public long Step
		{
			get { return mStep; }
		}

		/// <summary>
		/// Ticks a second.
		/// </summary>
		public long Scale
		{
			get { return mScale; }
		}

		/// <summary>
		/// The time in seconds.
		/// </summary>
		public double Time
		{
			get { return (double)mValue / mScale; }
		}

		public static TimeCode From(long value, long step, long scale)
		{
			return new TimeCode(value, step, scale);
		}

		/// <summary>
		/// The time code of the whole frame nearest to the time in seconds.
		/// </summary>
		public static TimeCode FromRoundSeconds(double seconds, long step, long scale)
		{
			long frames = (long)Math.Floor(seconds * scale / step + 0.5);

			return new TimeCode(frames * step, step, scale);
		}

		public static bool operator ==(TimeCode a, TimeCode b)
		{
			return a.mValue == b.mValue && a.mStep == b.mStep && a.mScale == b.mScale;
		}

		public static bool operator !=(TimeCode a, TimeCode b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is TimeCode && this == (TimeCode)obj;
		}

		public override int GetHashCode()
		{
			return (mValue.GetHashCode() * 31 + mStep.GetHashCode()) * 31 + mScale.GetHashCode();
		}
	}

	/// <summary>
	/// SMPTE time code text, non-drop, at the nominal (whole) frame rate.
	/// </summary>
	public static class MedullaMedia
	{
		private const string DisabledText = "--:--:--:--";

		private static readonly Regex mSmptePattern = new Regex(@"^\s*([0-9]{1,2}):([0-9]{2}):([0-9]{2}):([0-9]{2})\s*$");

		/// <summary>
		/// "HH:MM:SS:FF" of the time code: frames Value/Step at round(Scale/Step) frames a second.
		/// </summary>
		public static string SmpteTimeCodeTextFrom(TimeCode tc)
		{
			if (tc.Step <= 0 || tc.Scale <= 0)
			{
				return DisabledText;
			}

			long fps = NominalFramesPerSecond(tc.Scale, tc.Step);
			long frames = tc.Value / tc.Step;
			string sign = "";

			if (frames < 0)
			{
				sign = "-";
				frames = -frames;
			}

			long seconds = frames / fps;

			return string.Format(CultureInfo.InvariantCulture, "{0}{1:00}:{2:00}:{3:00}:{4:00}",
				sign, seconds / 3600, seconds / 60 % 60, seconds % 60, frames % fps);
		}

		/// <summary>
		/// Reads "HH:MM:SS:FF" at the rate into a time code (Step rate.Den, Scale rate.Num).
		/// False (and tc Disabled) for other text or fields out of range.
		/// </summary>
		public static bool TryParseSmpteTimeCode(out TimeCode tc, string text, Rational rate)
		{
			tc = TimeCode.Disabled;

			Match match = mSmptePattern.Match(text);

			if (!match.Success)
			{
				return false;
			}

			long fps = NominalFramesPerSecond(rate.Num, rate.Den);
			long hours = long.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
			long minutes = long.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
			long seconds = long.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
			long frames = long.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);

			if (minutes >= 60 || seconds >= 60 || frames >= fps)
			{
				return false;
			}

			long total = ((hours * 60 + minutes) * 60 + seconds) * fps + frames;
			tc = TimeCode.From(total * rate.Den, rate.Den, rate.Num);

			return true;
		}

		private static long NominalFramesPerSecond(long scale, long step)
		{
			return Math.Max(1, (long)Math.Floor((double)scale / step + 0.5));
		}
	}
}
