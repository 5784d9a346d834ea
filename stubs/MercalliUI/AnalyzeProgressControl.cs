// Stand-in for melveLia's MercalliUI AnalyzeProgressControl (not served by any registry): a bar
// filled to the analysis progress (Service.AnalyzingProgress, 0..1).

using System;
using System.Drawing;
using System.Windows.Forms;

namespace melveLia.MercalliUI
{
	public class AnalyzeProgressControl : MercalliServiceControl
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle bar = new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			if (bar.Width <= 0 || bar.Height <= 0)
			{
				return;
			}
			double progress = Service != null ? Service.AnalyzingProgress : 0;
			int filled = (int)Math.Round(progress * (bar.Width - 1));
			if (filled > 0)
			{
				e.Graphics.FillRectangle(SystemBrushes.Highlight, bar.Left + 1, bar.Top + 1, filled, bar.Height - 1);
			}
			e.Graphics.DrawRectangle(SystemPens.ControlDark, bar);
		}
	}
}
