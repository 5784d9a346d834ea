/*
 * Exercises the colour controls against a VidTriMediaServiceComponent. One is a grouped slider
 * that writes and follows one filter value and stays disabled until processing is enabled. The
 * other is a looks gallery that groups the service's looks and keeps its selection in step with
 * the current filter values.
 */
using System.ComponentModel;
using System.Linq;
using ComponentFactory.Krypton.Ribbon;
using melveLia.UI.Controls;
using melveLia.VidTriService;
using Xunit;

namespace melveLia.VidTriUI.Tests
{
	public class ColourTests
	{
		[Fact]
		public void SliderSetsTheServiceValueFollowsItAndWaitsForProcessing()
		{
			var service = new VidTriMediaServiceComponent();
			var grouped = new GroupedFilterCBSSliderControl();
			grouped.BeginInit();
			grouped.Parameter = FilterCBSSliderControl.ParameterType.Brightness;
			grouped.Service = service;
			grouped.EndInit();
			var slider = TestClip.Find<ValueSliderControl>(grouped, "valueSliderControl");
			Assert.False(slider.Enabled);
			Assert.Equal(0, slider.Value);

			service.ProcessingEnabled = true;
			Assert.True(slider.Enabled);
			// Slider value 40 becomes 0.4 on the service, and -0.25 comes back as -25, so the
			// slider works in hundredths of the -1..1 filter range.
			slider.Value = 40;
			Assert.Equal(0.4f, service.GetBrightnessInterpolateValue(), 5);
			// Contrast stays 0 because the slider writes only the parameter it was given.
			Assert.Equal(0f, service.GetContrastInterpolateValue());
			service.SetBrightnessKeyframeValue(-0.25f);
			Assert.Equal(-25, slider.Value, 5);
		}

		[Fact]
		public void GalleryShowsLooksByGroupAndSelectionAndLookFollowEachOther()
		{
			var container = new Container();
			var service = new VidTriMediaServiceComponent(container);
			var neutral = new VidTriLook("Neutral", "Standard", 0, 0, 0, 0);
			var warm = new VidTriLook("Warm", "Colour", 0, 0, 0.1f, 0.5f);
			var vivid = new VidTriLook("Vivid", "Standard", 0.2f, 0.05f, 0.4f, 0);
			service.Looks.Add(neutral);
			service.Looks.Add(warm);
			service.Looks.Add(vivid);
			var gallery = new KryptonRibbonGroupGallery();
			var gear = new LooksGalleryGear(container);
			gear.BeginInit();
			gear.RibbonGroupGallery = gallery;
			gear.Service = service;
			gear.EndInit();

			// Looks of one group sit together: Standard's two at indices 0 and 1, then Colour's
			// Warm at 2. Each group gets one drop-button range.
			Assert.Equal(new[] { "Neutral", "Vivid", "Warm" }, gallery.KryptonImageList.Images.Keys.Cast<string>());
			Assert.Equal(2, gallery.DropButtonRanges.Count);
			Assert.Equal("Standard", gallery.DropButtonRanges[0].Heading);
			Assert.Equal(1, gallery.DropButtonRanges[0].ImageIndexEnd);
			Assert.Equal(2, gallery.DropButtonRanges[1].ImageIndexStart);

			gallery.SelectedIndex = 1;
			// Selecting index 1 applies Vivid. VidTriLook.Equals compares only the four filter
			// values, so the unnamed current-state look still matches.
			Assert.Equal(vivid, service.CurrentStateToLook());
			service.ApplyLook(warm);
			Assert.Equal(2, gallery.SelectedIndex);
			// Applying Warm selects its index 2. Saturation 0.3 then matches no look, so the
			// selection is expected to clear to -1.
			service.SetSaturationKeyframeValue(0.3f);
			Assert.Equal(-1, gallery.SelectedIndex);
			gear.Dispose();
			// Disposing the gear is expected to drop its link to the service.
			Assert.Null(gear.Service);
		}
	}
}
