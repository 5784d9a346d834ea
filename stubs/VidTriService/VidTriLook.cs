// Stand-in for melveLia's VidTriService look (not served by any registry): a named set of the four
// colour filter values. Two looks are equal when their four values are.

using System.ComponentModel;

namespace melveLia.VidTriService
{
	public class VidTriLook
	{
		public VidTriLook(string name, string groupTitle, float contrast, float brightness, float saturation, float whiteBalance)
		{
			Name = name;
			GroupTitle = groupTitle;
			Contrast = contrast;
			Brightness = brightness;
			Saturation = saturation;
			WhiteBalance = whiteBalance;
		}

		[Category("Data")]
		public string Name { get; set; }

		[Category("Data")]
		public string GroupTitle { get; set; }

		[Category("Data")]
		public float Contrast { get; set; }

		[Category("Data")]
		public float Brightness { get; set; }

		[Category("Data")]
		public float Saturation { get; set; }

		[Category("Data")]
		public float WhiteBalance { get; set; }

		/// <summary>True when obj is a look with the same four filter values (name and group are ignored).</summary>
		public override bool Equals(object obj)
		{
			VidTriLook other = obj as VidTriLook;
			return other != null
				&& Contrast.Equals(other.Contrast)
				&& Brightness.Equals(other.Brightness)
				&& Saturation.Equals(other.Saturation)
				&& WhiteBalance.Equals(other.WhiteBalance);
		}

		public override int GetHashCode()
		{
			return ((Hash(Contrast) * 31 + Hash(Brightness)) * 31 + Hash(Saturation)) * 31 + Hash(WhiteBalance);
		}

		// -0 equals 0, so both must hash alike
		private static int Hash(float value)
		{
			return value == 0f ? 0 : value.GetHashCode();
		}
	}
}
