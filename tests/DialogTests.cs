/*
 * Drives the dialogs and their services: the overlay button's click forwarding, the About and
 * Unlock forms, and the analysis dialog with and without cancel. It also covers the export
 * dialog's cut range and cancel handling, and the German texts of the analysis dialog. Clips are
 * YUV4MPEG2 files that TestClip writes to the temp folder, and each form is disposed within its
 * own test.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using melveLia.MedullaClr.MediaClr.Service;
using melveLia.VidTriService;
using Xunit;

namespace melveLia.VidTriUI.Tests
{
	public class DialogTests
	{
		[Fact]
		public void OverlayButtonClickIsTheControlsClick()
		{
			using (var host = new Form())
			{
				var overlay = new OverlayButtonControl();
				host.Controls.Add(overlay);
				host.Show();
				int clicks = 0;
				overlay.Click += delegate { clicks++; };
				// Clicking the inner KryptonButton named "button" must raise the overlay control's
				// own Click exactly once.
				TestClip.Find<KryptonButton>(overlay, "button").PerformClick();
				Assert.Equal(1, clicks);
			}
		}

		[Fact]
		public void AboutShowsTryoutAndItsLogo()
		{
			using (var form = new FormAbout())
			{
				Assert.EndsWith(" tryout", TestClip.Find<KryptonLabel>(form, "versionLabel").Text);
				Assert.NotNull(TestClip.Find<KryptonLabel>(form, "logoImageLabel").Values.Image);
			}
		}

		[Fact]
		public void UnlockButtonFollowsTheSerialFormat()
		{
			using (var form = new FormUnlock())
			{
				var ok = TestClip.Find<KryptonButton>(form, "okButton");
				var box = TestClip.Find<KryptonTextBox>(form, "serialTextBox");
				Assert.False(ok.Enabled);
				// Surrounding spaces and lower-case letters are accepted. The serial is seven
				// dash-separated groups of four (34 characters) ending in P0, and "12p0" passing
				// shows the check ignores case.
				form.Serial = " abcd-EFGH-IJKL-MNOP-QRST-UVWX-12p0 ";
				Assert.True(ok.Enabled);
				Assert.Equal(Color.LightGreen, box.StateCommon.Back.Color1);

				// Each serial breaks the one rule named in its comment. A refused serial leaves OK
				// disabled, the common back colour white and the active back colour light coral.
				foreach (string serial in new[] {
					"ABCD-EFGH-IJKL-MNOP-QRST-UVWX-12P",      // length
					"ABCD-EFGH-IJKL-MNOP-QRST-UVWXY12P0",     // parts
					"ABCDE-FGH-IJKL-MNOP-QRST-UVWX-12P0",     // part length
					"ABCD-EFGH-IJKL-MNOP-QRST-UVWX-12Q0" })   // no P0
				{
					form.Serial = serial;
					Assert.False(ok.Enabled);
					Assert.Equal(Color.White, box.StateCommon.Back.Color1);
					Assert.Equal(Color.LightCoral, box.StateActive.Back.Color1);
				}
			}
		}

		[Fact]
		public void UnlockTakesPurchaseTextsFromItsFileAndLocalizeForTheRest()
		{
			// A unique temp name keeps repeated or parallel runs from sharing one config file.
			string path = Path.Combine(Path.GetTempPath(), "vidtri-unlock-" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<Unlock><PurchaseTitle>Buy VidTri</PurchaseTitle><PurchaseLink>http://shop.example/vidtri</PurchaseLink></Unlock>");
			using (var form = new FormUnlock())
			{
				// The file sets only the purchase title and link, so the shop button text and the
				// info text are expected to fall back to Localize strings.
				form.LoadConfigFrom(path);
				Assert.Equal("Buy VidTri", form.PurchaseTitle);
				Assert.Equal("http://shop.example/vidtri", form.PurchaseLink);
				Assert.Equal(Localize.Button_ClickEnterShop_B5D75A34529E47648D51453DE2D23DCA, TestClip.Find<KryptonButton>(form, "shopLinkButton").Text);
				Assert.Equal(Localize.Info_SerialUnlocksDemo_94C67FE6F88D4229AAA6E8AC288BA3A7, form.PurchaseInfoText);

				// With the relative name Unlock.xml, the title is expected from Localize and the
				// link to be the default shop address.
				form.LoadConfigFrom("Unlock.xml");
				Assert.Equal(Localize.Title_PurchaseFullVersion_2343FD030C87485CB8E23D3C5EF03CD3, form.PurchaseTitle);
				Assert.Equal("http://www.vendor.example", form.PurchaseLink);
			}
		}

		[Fact]
		public void AnalyzeRunsOverTheClipAndCloses()
		{
			var service = new VidTriMediaServiceComponent();
			service.MediaProperty = TestClip.Open(30);
			using (var form = new FormAnalyze())
			{
				form.Service = service;
				// ShowDialog blocks until the analysis of all 30 frames ends and the form closes
				// itself. The caption then starts with the 100% progress.
				form.ShowDialog();
				Assert.StartsWith("100% - ", form.Text);
			}
			// One magnitude per frame, and the service no longer reports analysing.
			Assert.Equal(30, service.MercalliMediaService.Magnitudes.Count);
			Assert.False(service.MercalliMediaService.Analyzing);
		}

		[Fact]
		public void CancelEndsTheAnalysis()
		{
			var service = new VidTriMediaServiceComponent();
			service.MediaProperty = TestClip.Open(30);
			using (var form = new FormAnalyze())
			{
				form.Service = service;
				// At the tenth magnitude the handler presses Cancel. The count staying at 10
				// proves that cancel stops the analysis before another frame is added.
				service.MercalliMediaService.AnalyzingProgressChanged += delegate
				{
					if (service.MercalliMediaService.Magnitudes.Count == 10)
						TestClip.Find<KryptonButton>(form, "cancelButton").PerformClick();
				};
				form.ShowDialog();
			}
			Assert.Equal(10, service.MercalliMediaService.Magnitudes.Count);
		}

		[Fact]
		public void ExportWritesTheCutRangeAndClosesItsDialog()
		{
			var clip = TestClip.Open(30);
			// Cut in at frame 5 and cut out at frame 20 export frames 5 to 19. The cut out is
			// exclusive, giving 15 frames.
			clip.MediaCutInTime = 5 * TestClip.FrameTime;
			clip.MediaCutOutTime = 20 * TestClip.FrameTime;
			// GetTempFileName creates an empty .tmp file; only the .y4m name derived from it is
			// written by the export.
			string target = Path.ChangeExtension(Path.GetTempFileName(), ".y4m");
			bool done;
			FormTranscode dialog;
			using (var owner = new Form())
			using (dialog = new FormTranscode())
			{
				owner.Show();
				// Transcode shows the dialog over owner and returns true when it finishes. The
				// dialog must already be hidden when the call returns.
				done = new MediaTranscodeServiceComponent().Transcode(clip, target, dialog, owner);
				Assert.False(dialog.Visible);
			}
			Assert.True(done);
			var exported = new MediaPropertyComponent();
			exported.Open(target);
			Assert.Equal(15, exported.FrameCount);
			// Test frames differ in luma (3*i), so matching frames pin the exact range: exported
			// frame 0 is source frame 5, and frame 14 is source frame 19.
			Assert.Equal(clip.ReadFrame(5), exported.ReadFrame(0));
			Assert.Equal(clip.ReadFrame(19), exported.ReadFrame(14));
		}

		[Fact]
		public void ExportStopsOnCancelAndRefusesToCloseWhileRunning()
		{
			var clip = TestClip.Open(30);
			// Both ways of stopping are tried: the Cancel button, and closing the dialog directly.
			foreach (bool byCancelButton in new[] { true, false })
			{
				string target = Path.ChangeExtension(Path.GetTempFileName(), ".y4m");
				var service = new MediaTranscodeServiceComponent();
				using (var owner = new Form())
				using (var dialog = new FormTranscode())
				{
					owner.Show();
					bool stillShown = false;
					service.ProgressChanged += delegate
					{
						// Acts once, when progress first reaches 0.6. stillShown records whether
						// the dialog was still visible right after the stop request, which shows a
						// close is not done while the transcode runs.
						if (service.ProgressTotal < 0.6 || stillShown)
							return;
						if (byCancelButton)
							TestClip.Find<KryptonButton>(dialog, "cancelButton").PerformClick();
						else
							dialog.Close();
						stillShown = dialog.Visible;
					};
					// A stopped export returns false, hides the dialog only afterwards and leaves
					// no target file.
					Assert.False(service.Transcode(clip, target, dialog, owner));
					Assert.True(stillShown);
					Assert.False(dialog.Visible);
				}
				Assert.False(File.Exists(target));
			}
		}

		[Fact]
		public void TextsFollowTheUICulture()
		{
			// A separate AppDomain keeps the de-DE UI culture and its loaded resources out of the
			// runner's domain. The texts come back as strings through SetData and GetData.
			var domain = AppDomain.CreateDomain("german", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(ShowGermanAnalyzeDialog);
				Assert.Equal("Abbrechen", domain.GetData("cancel"));
				Assert.Equal("Videoanalyse", domain.GetData("title"));
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		static void ShowGermanAnalyzeDialog()
		{
			// The UI culture is set before the form is created, so the form's resources are read
			// for German.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
			using (var form = new FormAnalyze())
			{
				AppDomain.CurrentDomain.SetData("cancel", TestClip.Find<KryptonButton>(form, "cancelButton").Text);
				AppDomain.CurrentDomain.SetData("title", form.Text);
			}
		}
	}
}
