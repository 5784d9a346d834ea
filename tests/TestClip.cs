/*
 * Test helpers for the test classes: they write uncompressed clips to unique temp files, open them
 * as MediaPropertyComponent, and fetch named controls from a form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using melveLia.MedullaClr.MediaClr.Service;

namespace melveLia.VidTriUI.Tests
{
	/// <summary>
	/// Writes small YUV4MPEG2 clips (16x8, 4:2:0, 30000/1001 fps) whose frame i has luma 3*i, and finds a form's controls.
	/// </summary>
	static class TestClip
	{
		/// <summary>
		/// One frame lasts 1001/30000 s, about 33.37 ms, matching the F30000:1001 header.
		/// </summary>
		public const double FrameTime = 1001 / 30000.0;

		public static string Write(int frames)
		{
			string path = Path.Combine(Path.GetTempPath(), "vidtri-" + Guid.NewGuid().ToString("N") + ".y4m");
			using (var file = new BinaryWriter(File.Create(path)))
			{
				file.Write(System.Text.Encoding.ASCII.GetBytes("YUV4MPEG2 W16 H8 F30000:1001 Ip A1:1 C420jpeg\n"));
				for (int i = 0; i < frames; i++)
				{
					file.Write(System.Text.Encoding.ASCII.GetBytes("FRAME\n"));
					// At 4:2:0 and 16x8 a frame holds 128 luma bytes plus two 8x4 chroma planes of
					// 32 bytes each, 192 bytes in all.
					var frame = new byte[16 * 8 * 3 / 2];
					for (int p = 0; p < frame.Length; p++)
					{
						// Chroma is the neutral 128. Luma 3*i is cast to byte, so from frame 86 on
						// it wraps (258 becomes 2).
						frame[p] = (byte)(p < 16 * 8 ? 3 * i : 128);
					}
					file.Write(frame);
				}
			}
			return path;
		}

		public static MediaPropertyComponent Open(int frames)
		{
			var clip = new MediaPropertyComponent();
			clip.Open(Write(frames));
			return clip;
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants. It throws IndexOutOfRangeException when no control has the
			// name, and InvalidCastException when that control is of another type.
			return (T)parent.Controls.Find(name, true)[0];
		}
	}
}
