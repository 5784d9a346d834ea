// Stand-in for melveLia's MercalliUI InformationControl (not served by any registry): lists the
// analysed clip's file name, frame size, frame rate, frame count and, if MediaDurationVisible, its
// duration, as read from Service.MediaProperty.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.MercalliUI
{
	public class InformationControl : MercalliServiceControl, ISupportInitialize
	{
		private bool mMediaDurationVisible = true;

		[Category("Appearance")]
		[DefaultValue(true)]
		public bool MediaDurationVisible
		{
			get { return mMediaDurationVisible; }
			set
			{
				if (mMediaDurationVisible != value)
				{
					mMediaDurationVisible = value;
					Invalidate();
				}
			}
		}

		public void BeginInit()
		{
			Initializing = true;
		}

		public void EndInit()
		{
			Initializing = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			MediaPropertyComponent media = Service != null ? Service.MediaProperty : null;
			if (media == null || !media.Online)
			{
				return;
			}
			CultureInfo culture = CultureInfo.CurrentCulture;
			List<string[]> lines = new List<string[]>();
			lines.Add(new string[] { "File", Path.GetFileName(media.FileName) });
			lines.Add(new string[] { "Frame size", string.Format(culture, "{0} x {1}", media.Width, media.Height) });
			lines.Add(new string[] { "Frame rate", string.Format(culture, "{0:0.###} fps", media.FrameRate.Rate) });
			lines.Add(new string[] { "Frames", media.FrameCount.ToString(culture) });
			if (mMediaDurationVisible)
			{
				lines.Add(new string[] { "Duration", TimeSpan.FromSeconds(media.MediaDuration).ToString(@"hh\:mm\:ss\.ff", culture) });
			}

			Rectangle area = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
			int lineHeight = Font.Height + 2;
			TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				for (int i = 0; i < lines.Count; i++)
				{
					Rectangle caption = new Rectangle(area.Left, area.Top + i * 2 * lineHeight, area.Width, lineHeight);
					Rectangle value = new Rectangle(area.Left, caption.Bottom, area.Width, lineHeight);
					TextRenderer.DrawText(e.Graphics, lines[i][0], bold, caption, ForeColor, flags);
					TextRenderer.DrawText(e.Graphics, lines[i][1], Font, value, ForeColor, flags);
				}
			}
		}
	}
}
