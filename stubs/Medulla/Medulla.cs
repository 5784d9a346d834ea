// Stand-in for the Medulla media engine SDK of melveLia (not served by any registry).
// Medulla.VerboseEvent writes the UI's verbose trace lines to System.Diagnostics.Trace;
// pSystemClr.Localize names the language and country of the current UI culture.
#define TRACE

using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace melveLia.MedullaClr
{
	/// <summary>
	/// Engine-wide services: the verbose event log.
	/// </summary>
	public static class Medulla
	{
		/// <summary>
		/// Writes one verbose event line to the trace listeners.
		/// </summary>
		public static void VerboseEvent(string text)
		{
			Trace.WriteLine(text, "Medulla");
		}
	}
}

namespace melveLia.pSystemClr
{
	/// <summary>
	/// Language and country of the current UI culture, read at each call.
	/// </summary>
	public static class Localize
	{
		/// <summary>
		/// The two letters (ISO 639-1) of the current UI language.
		/// </summary>
		public static string TwoLetterISOName
		{
			get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
		}

		/// <summary>
		/// The two letters of the current UI language (same as TwoLetterISOName).
		/// </summary>
		public static string TwoLetterLanguageName
		{
			get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
		}

		/// <summary>
		/// The two letters (ISO 3166) of the current UI culture's region, "" where it has none.
		/// </summary>
		public static string TwoLetterCountryName
		{
			get
			{
				CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

				if (culture.IsNeutralCulture || string.IsNullOrEmpty(culture.Name))
				{
					return "";
				}

				try
				{
					return new RegionInfo(culture.Name).TwoLetterISORegionName;
				}
				catch (ArgumentException)
				{
					return "";
				}
			}
		}
	}
}
