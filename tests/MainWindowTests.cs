/*
 * Opens a 45-frame clip in the main form and checks that the ruler, cut time codes, export button,
 * slider and overlay button follow it. At 30000/1001 fps the clip's end shows as 00:00:01:15, that
 * is one second of 30 frames plus 15.
 */
using ComponentFactory.Krypton.Toolkit;
using melveLia.UI.Controls;
using Xunit;

namespace melveLia.VidTriUI.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void OpeningAClipShowsItsDurationOnTheRulerAndTimeCodes()
		{
			using (var form = new FormMain())
			{
				form.Show();
				form.OpenClip(TestClip.Write(45));

				var ruler = TestClip.Find<TimeRulerControl>(form, "timeRuler");
				Assert.Equal(45 * TestClip.FrameTime, ruler.EditDurationTime, 9);
				Assert.Equal(ruler.EditEndTime, ruler.CutOutTime, 9);
				Assert.Equal("00:00:00:00", TestClip.Find<KryptonTextBox>(TestClip.Find<TimeCodeEditControl>(form, "cutInTimeCode"), "textBox").Text);
				Assert.Equal("00:00:01:15", TestClip.Find<KryptonTextBox>(TestClip.Find<TimeCodeEditControl>(form, "cutOutTimeCode"), "textBox").Text);
				Assert.True(TestClip.Find<KryptonButton>(form, "exportButton").Enabled);
				Assert.True(TestClip.Find<ValueSliderControl>(form, "valueSliderControl").Enabled);
				Assert.True(TestClip.Find<OverlayButtonControl>(form, "overlayButton").Visible);
			}
		}
	}
}
