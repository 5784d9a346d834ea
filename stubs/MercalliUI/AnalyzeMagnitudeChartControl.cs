// Stand-in for melveLia's MercalliUI AnalyzeMagnitudeChartControl (not served by any registry):
// charts the magnitudes analysed so far (Service.Magnitudes): x is the frame index over the clip's
// frame count, y the magnitude scaled to the largest one so far.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace melveLia.MercalliUI
{
	public class AnalyzeMagnitudeChartControl : MercalliServiceControl, ISupportInitialize
	{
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
			Rectangle frame = new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			if (frame.Width <= 2 || frame.Height <= 2)
			{
				return;
			}
			e.Graphics.DrawRectangle(SystemPens.ControlDark, frame);
			IList<double> magnitudes = Service != null ? Service.Magnitudes : null;
			if (magnitudes == null || magnitudes.Count == 0)
			{
				return;
			}

			// the largest magnitude per pixel column, so a long clip costs one line per column
			int count = magnitudes.Count;
			int frames = Math.Max(count, Service.MediaProperty != null ? Service.MediaProperty.FrameCount : 0);
			Rectangle plot = new Rectangle(frame.Left + 1, frame.Top + 1, frame.Width - 1, frame.Height - 1);
			double[] columns = new double[plot.Width];
			bool[] used = new bool[plot.Width];
			double largest = 0;
			for (int i = 0; i < count; i++)
			{
				int column = (int)((long)i * plot.Width / frames);
				double magnitude = magnitudes[i];
				columns[column] = used[column] ? Math.Max(columns[column], magnitude) : magnitude;
				used[column] = true;
				largest = Math.Max(largest, magnitude);
			}
			using (Pen pen = new Pen(Color.SteelBlue))
			{
				for (int x = 0; x < columns.Length; x++)
				{
					if (used[x])
					{
						int height = largest > 0 ? (int)Math.Round(columns[x] / largest * (plot.Height - 1)) : 0;
						e.Graphics.DrawLine(pen, plot.Left + x, plot.Bottom - 1, plot.Left + x, plot.Bottom - 1 - height);
					}
				}
			}
		}
	}
}
