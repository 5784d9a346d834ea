// Stand-in for melveLia's MercalliUI AnalyzeViewFrameControl (not served by any registry): shows
// the frame analysed last (Service.AnalyzedFrameIndex) as a grey image of its luma plane, scaled
// to fit with its aspect kept.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.MercalliUI
{
	public class AnalyzeViewFrameControl : MercalliServiceControl, ISupportInitialize
	{
		private Bitmap mFrame;
		private MediaPropertyComponent mFrameMedia;
		private int mFrameIndex = -1;

		public void BeginInit()
		{
			Initializing = true;
		}

		public void EndInit()
		{
			Initializing = false;
		}

		protected override void OnServiceChanged()
		{
			ClearFrame();
			base.OnServiceChanged();
		}

		protected override void OnAnalyzingProgressChanged()
		{
			LoadFrame();
			base.OnAnalyzingProgressChanged();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			LoadFrame();
			if (mFrame == null || ClientSize.Width <= 0 || ClientSize.Height <= 0)
			{
				return;
			}
			float scale = Math.Min((float)ClientSize.Width / mFrame.Width, (float)ClientSize.Height / mFrame.Height);
			SizeF size = new SizeF(mFrame.Width * scale, mFrame.Height * scale);
			RectangleF target = new RectangleF((ClientSize.Width - size.Width) / 2, (ClientSize.Height - size.Height) / 2, size.Width, size.Height);
			e.Graphics.InterpolationMode = InterpolationMode.Bilinear;
			e.Graphics.DrawImage(mFrame, target);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ClearFrame();
			}
			base.Dispose(disposing);
		}

		/// <summary>Reads the frame analysed last into mFrame, unless it is already there.</summary>
		private void LoadFrame()
		{
			MediaPropertyComponent media = Service != null ? Service.MediaProperty : null;
			int index = media != null ? Service.AnalyzedFrameIndex : -1;
			if (media == mFrameMedia && index == mFrameIndex)
			{
				return;
			}
			ClearFrame();
			mFrameMedia = media;
			mFrameIndex = index;
			if (index < 0 || !media.Online || index >= media.FrameCount)
			{
				return;
			}
			byte[] data = media.ReadFrame(index);
			int width = media.Width;
			int height = media.Height;
			int[] pixels = new int[width * height];
			for (int i = 0; i < pixels.Length; i++)
			{
				int luma = data[i];
				pixels[i] = unchecked((int)0xFF000000) | (luma << 16) | (luma << 8) | luma;
			}
			mFrame = new Bitmap(width, height, PixelFormat.Format32bppRgb);
			BitmapData bits = mFrame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
			try
			{
				for (int y = 0; y < height; y++)
				{
					Marshal.Copy(pixels, y * width, new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride), width);
				}
			}
			finally
			{
				mFrame.UnlockBits(bits);
			}
		}

		private void ClearFrame()
		{
			if (mFrame != null)
			{
				mFrame.Dispose();
				mFrame = null;
			}
			mFrameMedia = null;
			mFrameIndex = -1;
		}
	}
}
