/*
 * Checks the time ruler and time code fields against a 45-frame clip. Times given in seconds snap
 * to frames and clamp to the clip, cut in and cut out stay at least a frame apart, and text that
 * is no time code leaves a field unchanged. Controls are linked before the clip is opened, so they
 * must pick up the clip when it opens.
 */
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using melveLia.MedullaClr.MediaClr;
using melveLia.MedullaClr.MediaClr.Service;
using Xunit;

namespace melveLia.VidTriUI.Tests
{
	public class TimeTests
	{
		[Fact]
		public void RulerRoundsToFramesClampsAndMovesTheClip()
		{
			var clip = new MediaPropertyComponent();
			var ruler = new TimeRulerControl();
			ruler.MediaProperty = clip;
			clip.Open(TestClip.Write(45));

			// 0.51 s divided by FrameTime is about 15.28, so the cut in rounds to frame 15.
			ruler.SetCutIn(0.51);
			Assert.Equal(15 * TestClip.FrameTime, clip.MediaCutInTime, 9);
			ruler.SetCutOut(100);
			Assert.Equal(clip.MediaDuration, clip.MediaCutOutTime, 9);
			// The needle clamps to frame 44, the last frame, while the cut out clamps to the full
			// 45-frame duration.
			ruler.SetNeedleTime(100);
			Assert.Equal(44 * TestClip.FrameTime, clip.MediaTime, 9);
			// 0.2 s is about 5.99 frames, which rounds to frame 6.
			ruler.SetNeedleTime(0.2);
			Assert.Equal(6 * TestClip.FrameTime, clip.MediaTime, 9);

			ruler.SetCutOut(1.0);
			// FullCutIORange resets both cuts to the whole clip after the cut out was moved to 1
			// s.
			ruler.FullCutIORange();
			Assert.Equal(0, clip.MediaCutInTime);
			Assert.Equal(clip.MediaDuration, clip.MediaCutOutTime, 9);
		}

		[Fact]
		public void TimeCodeFieldsMoveNeedleAndCutsWithinTheEditRange()
		{
			var clip = new MediaPropertyComponent();
			var needle = NewTimeCode(clip, TimeCodeEditControl.TimeValueBase.Needle);
			var cutIn = NewTimeCode(clip, TimeCodeEditControl.TimeValueBase.CutIn);
			var cutOut = NewTimeCode(clip, TimeCodeEditControl.TimeValueBase.CutOut);
			clip.Open(TestClip.Write(45));

			// Each time code counts 1001-unit ticks at 30000 per second, which the asserts below
			// read as frames 10, 5 and 40.
			needle.EditTimeCode = TimeCode.From(10 * 1001, 1001, 30000);
			cutIn.EditTimeCode = TimeCode.From(5 * 1001, 1001, 30000);
			cutOut.EditTimeCode = TimeCode.From(40 * 1001, 1001, 30000);
			Assert.Equal(10 * TestClip.FrameTime, clip.MediaTime, 9);
			Assert.Equal(5 * TestClip.FrameTime, clip.MediaCutInTime, 9);
			Assert.Equal(40 * TestClip.FrameTime, clip.MediaCutOutTime, 9);

			// typed past the cut out, cut in stops a frame before it; cut out typed before the cut in, a frame after it
			Assert.Equal("00:00:01:09", Type(cutIn, "00:00:59:00"));
			// With the cut out at frame 40, the cut in stops at frame 39, shown as 00:00:01:09 (30
			// frames plus 9).
			Assert.Equal(39 * TestClip.FrameTime, clip.MediaCutInTime, 9);
			// With the cut in now at 39, a cut out typed as zero lands on frame 40, shown as
			// 00:00:01:10.
			Assert.Equal("00:00:01:10", Type(cutOut, "00:00:00:00"));
			// typed past the end: cut out stops at the end
			Assert.Equal("00:00:01:15", Type(cutOut, "01:00:00:00"));
			// The clamped cut out is the full 45 frames, which shows as 00:00:01:15.
			Assert.Equal(clip.MediaDuration, clip.MediaCutOutTime, 9);
			// a field linked to no clip shows the time code it keeps
			Assert.Equal("00:00:00:12", Type(new TimeCodeEditControl(), "00:00:00:12"));
		}

		[Fact]
		public void TextThatIsNoTimeCodeLeavesTheFieldUnchanged()
		{
			var clip = new MediaPropertyComponent();
			var needle = NewTimeCode(clip, TimeCodeEditControl.TimeValueBase.Needle);
			clip.Open(TestClip.Write(45));
			Assert.Equal("00:00:00:12", Type(needle, "00:00:00:12"));

			// "12:xx" does not parse, so the field shows its earlier text again and the clip time
			// stays at frame 12.
			Assert.Equal("00:00:00:12", Type(needle, "12:xx"));
			Assert.Equal(12 * TestClip.FrameTime, clip.MediaTime, 9);
		}

		static TimeCodeEditControl NewTimeCode(MediaPropertyComponent clip, TimeCodeEditControl.TimeValueBase valueBase)
		{
			var control = new TimeCodeEditControl();
			control.MediaProperty = clip;
			control.ValueBase = valueBase;
			return control;
		}

		// Types the text and presses Enter in the field's inner text box; returns the text shown then.
		static string Type(TimeCodeEditControl control, string text)
		{
			var box = TestClip.Find<KryptonTextBox>(control, "textBox");
			box.Text = text;
			// OnKeyDown is protected on Control, so reflection calls it on the inner WinForms
			// TextBox to deliver Enter without focus or a real keyboard.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(box.TextBox, new object[] { new KeyEventArgs(Keys.Enter) });
			return box.Text;
		}
	}
}
