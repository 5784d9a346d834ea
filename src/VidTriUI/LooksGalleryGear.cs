/*
 * Keeps a ribbon gallery in step with the service's look list. Each look becomes a thumbnail: a
 * default picture run through a color matrix built from the look's brightness, contrast,
 * saturation and white balance, with looks grouped into gallery ranges by group title. Picking an
 * item applies that look through the service. Hovering applies it as a preview, with the state
 * saved when tracking opens and restored when it closes. When the look list or filter parameters
 * change, the gallery is rebuilt or its selection is re-matched against the service's current
 * state, with DisableNotifyCount shielding all of this from events the component triggers itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using melveLia.VidTriService;
using melveLia.Math3D;

namespace melveLia.VidTriUI
{
	/// <summary>
	/// Links the Looks with a KryptonRibbonGroupGallery
	/// For standard Look visualisation and application
	/// </summary>
	public class LooksGalleryGear : Component, ISupportInitialize
	{
		//---------------------------------------------------------------------

		private bool Initialized = true;

		/// <summary>
		/// Reentrancy counter: while it is above zero, the service and gallery handlers return
		/// without acting, so changes made here (applying a look, setting SelectedIndex, rebuilding
		/// images) do not loop back. Because it is a counter rather than a flag, guarded sections
		/// can nest.
		/// </summary>
		private int DisableNotifyCount;

		/// <summary>
		/// Service state captured when hover tracking opens, and put back when tracking closes so a
		/// preview leaves no lasting change.
		/// </summary>
		private VidTriLook TrackingUndoLook;

		/// <summary>
		/// Indexed by gallery position, holding the index into Service.Looks shown at that
		/// position, as filled in UpdateGallery; every lookup from a gallery index goes through it.
		/// </summary>
		private int[] LooksToGalleryMap;

		/// <summary>
		/// The reverse map: indexed by position in Service.Looks, holding the gallery position of
		/// that look.
		/// </summary>
		private int[] GalleryToLooksMap;

		/// <summary>
		/// Thumbnails handed to the image list, kept so they can be disposed on the next rebuild;
		/// LookImages[i] is the picture for gallery position i.
		/// </summary>
		private List<Bitmap> LookImages = new List<Bitmap>();

		//---------------------------------------------------------------------

		public LooksGalleryGear()
		{
			InitializeComponent();
		}

		public LooksGalleryGear(IContainer container)
		{
			container.Add(this);
            InitializeComponent();
            var defaultLookImage = melveLia.VidTriUI.Properties.Resources.DefaultLook32;
            // Each cell is as wide as the default picture and 11 pixels taller, leaving a strip
            // for the name drawn in CreateLookImage; the parameterless constructor keeps the
            // designer's 32x32 size.
            galleryImageList.LinkedImageList.ImageSize = new Size(defaultLookImage.Width, defaultLookImage.Height + 11);
            defaultLookImage.Dispose();
		}

		//---------------------------------------------------------------------

		private void PrvDispose()
		{
			// Going through the setters unhooks every event handler and detaches the image list
			// from the gallery.
			RibbonGroupGallery = null;
			TrackingController = null;
			Service = null;
		}

		//---------------------------------------------------------------------

		public void BeginInit()
		{
			Initialized = false;
		}

		//---------------------------------------------------------------------

		public void EndInit()
		{
			Initialized = true;
			if (!DesignMode)
			{
				// Rebuilding here fills the gallery once, after all linking properties have been
				// set, rather than once per property.
				UpdateGallery();
			}
		}

		//---------------------------------------------------------------------

		private VidTriMediaServiceComponent mService;

		[Category("Linking")]
		public VidTriMediaServiceComponent Service
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mService; }
			set 
			{
				if (mService != value)
				{
					if (mService != null)
					{
						// Looks is subscribed only if it exists at the moment the service is
						// assigned.
						if (mService.Looks != null)
						{
							mService.Looks.Modifiled -= Looks_Modifiled;
						}
						mService.FilterCBSParameterChanged -= mService_FilterCBSParameterChanged;
					}
					mService = value;
					if (mService != null)
					{
						if (mService.Looks != null)
						{
							mService.Looks.Modifiled += Looks_Modifiled;
						}
						mService.FilterCBSParameterChanged += mService_FilterCBSParameterChanged;
					}
				}
			}
		}

		//---------------------------------------------------------------------

		private void Looks_Modifiled(object sender, EventArgs e)
		{
			if (Initialized && !DesignMode)
			{
				if (DisableNotifyCount == 0)
				{
					// A changed look list means images, ranges and maps must be rebuilt before the
					// selection can be re-matched against them.
					UpdateGallery();
					FindGallerySelectedItem();
				}
			}
		}

		//---------------------------------------------------------------------

		private void mService_FilterCBSParameterChanged(object sender, EventArgs e)
		{
			if (Initialized && !DesignMode)
			{
				if (DisableNotifyCount == 0)
				{
					// Filter parameters changed but the list did not, so only the highlighted item
					// needs re-matching.
					FindGallerySelectedItem();
				}
			}
		}

		//---------------------------------------------------------------------

		private KryptonRibbonGroupGallery mRibbonGroupGallery;

		[Category("Linking")]
		public KryptonRibbonGroupGallery RibbonGroupGallery
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mRibbonGroupGallery; }
			set 
			{
				if (mRibbonGroupGallery != value)
				{
					if (mRibbonGroupGallery != null)
					{
						mRibbonGroupGallery.KryptonImageList = null;
						mRibbonGroupGallery.SelectedIndexChanged -= mRibbonGroupGallery_SelectedIndexChanged;
						mRibbonGroupGallery.TrackingImage -= mRibbonGroupGallery_TrackingImage;
					}
					mRibbonGroupGallery = value;
					if (mRibbonGroupGallery != null)
					{
						// The gallery draws its items from this component's image list, so
						// thumbnails built in UpdateGallery appear in it.
						mRibbonGroupGallery.KryptonImageList = galleryImageList;
						mRibbonGroupGallery.SelectedIndexChanged += mRibbonGroupGallery_SelectedIndexChanged;
						mRibbonGroupGallery.TrackingImage += mRibbonGroupGallery_TrackingImage;
					}
				}
			}
		}

		//---------------------------------------------------------------------

		private void mRibbonGroupGallery_TrackingImage(object sender, ImageSelectEventArgs e)
		{
			// Raised while the pointer moves over items during tracking; applies the hovered look
			// as a live preview, which ClosingTracking later reverts.
			if (Initialized && DisableNotifyCount == 0 && !DesignMode && Service != null && e.ImageIndex >= 0)
			{
				try
				{
					var chooseLook = Service.Looks[LooksToGalleryMap[e.ImageIndex]];
					// Raised before ApplyLook so any service event it triggers is ignored here
					// instead of rebuilding or reselecting the gallery mid-preview.
					DisableNotifyCount++;
					Service.ApplyLook(chooseLook);
				}
				finally
				{
					DisableNotifyCount--;
				}
			}
		}

		//---------------------------------------------------------------------

		private void mRibbonGroupGallery_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Applies the picked look. This handler is also reached when FindGallerySelectedItem
			// sets SelectedIndex, but the counter is raised then, so nothing is applied a second
			// time.
			if (Initialized && DisableNotifyCount == 0 && !DesignMode && Service != null && RibbonGroupGallery.SelectedIndex >= 0)
			{
				try
				{
					var chooseLook = Service.Looks[LooksToGalleryMap[RibbonGroupGallery.SelectedIndex]];
					DisableNotifyCount++;
					Service.ApplyLook(chooseLook);
				}
				finally
				{
					DisableNotifyCount--;
				}
			}
		}

		//---------------------------------------------------------------------

		private KryptonTrackingController mTrackingController;

		[Category("Linking")]
		public KryptonTrackingController TrackingController
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mTrackingController; }
			set 
			{
				if (mTrackingController != value)
				{
					if (mTrackingController != null)
					{
						mTrackingController.OpeningTracking -= mTrackingController_OpeningTracking;
						mTrackingController.ClosingTracking -= mTrackingController_ClosingTracking;
						mTrackingController.Tracking -= mTrackingController_Tracking;
					}
					mTrackingController = value;
					if (mTrackingController != null)
					{
						mTrackingController.OpeningTracking += mTrackingController_OpeningTracking;
						mTrackingController.ClosingTracking += mTrackingController_ClosingTracking;
						mTrackingController.Tracking += mTrackingController_Tracking;
					}
				}
			}
		}

		//---------------------------------------------------------------------

		private void mTrackingController_Tracking(object sender, TrackingEventArgs e)
		{
			if (Initialized)
			{
				if (!DesignMode)
				{
				}
			}
		}

		private void mTrackingController_ClosingTracking(object sender, EventArgs e)
		{
			// Restores the snapshot taken at OpeningTracking, undoing any hover previews.
			if (Initialized && !DesignMode && Service != null && TrackingUndoLook != null)
			{
				Service.ApplyLook(TrackingUndoLook);
			}
		}

		private void mTrackingController_OpeningTracking(object sender, EventArgs e)
		{
			if (Initialized && !DesignMode && Service != null)
			{
				TrackingUndoLook = Service.CurrentStateToLook();
			}
		}

		//---------------------------------------------------------------------

		private static float PARAM_MAP_TAN_QS(float p)
		{
			// Maps a slider value of about -1..1 to a positive factor, with 0 giving 1. First p
			// becomes sign(p)*|p|^1.5, softening the response near zero. It is clamped to at most
			// 0.99 so the tangent argument stays below pi/2. Example: p=0.25 gives 0.125 and
			// tan(50.6°)≈1.22; p=-0.25 gives ≈0.82; p=-1 gives 0.
			return (float)Math.Tan(Math.Min(0.99f, p * Math.Sqrt(Math.Abs(p))) * Math.PI / 4.0 + Math.PI / 4.0);
		}

		private static float PARAM_MAP_TAN_Q(float p)
		{
			// The same mapping without the power curve: p=0 gives 1, p=0.5 gives tan(67.5°)≈2.41,
			// p=-1 gives 0, and any p at or above 0.99 gives tan(89.55°)≈127.
			return (float)Math.Tan(Math.Min(0.99f, p) * Math.PI / 4.0 + Math.PI / 4.0);
		}

		//---------------------------------------------------------------------

		private static Matrix4 ContrastMatrix(float c)
		{
			// contrast: color*c+(1-c)/2
			return new Matrix4(
				c, 0, 0, (1 - c) / 2,
				0, c, 0, (1 - c) / 2,
				0, 0, c, (1 - c) / 2,
				0, 0, 0, 1);
		}

		//---------------------------------------------------------------------

		private static Matrix4 BrightnessMatrix(float h)
		{
			// brightness: color*h
			return new Matrix4(
				h, 0, 0, 0,
				0, h, 0, 0,
				0, 0, h, 0,
				0, 0, 0, 1);
		}

		//---------------------------------------------------------------------

		private static Matrix4 SaturationMatrix(float s)
		{
			// saturation
			// wr = 0.299, wg = 0.587, wb = 0.114
			// (1-s)*wr+s     (1-s)*wg       (1-s)*wb
			// (1-s)*wr       (1-s)*wg+s     (1-s)*wb
			// (1-s)*wr       (1-s)*wg       (1-s)*wb+s
			return new Matrix4(
				(1 - s) * 0.299f + s, (1 - s) * 0.587f, (1 - s) * 0.114f, 0,
				(1 - s) * 0.299f, (1 - s) * 0.587f + s, (1 - s) * 0.114f, 0,
				(1 - s) * 0.299f, (1 - s) * 0.587f, (1 - s) * 0.114f + s, 0,
				0, 0, 0, 1);
		}

		//---------------------------------------------------------------------

		private static Matrix4 WhiteBalanceMatrix(float kr, float kg, float kb)
		{
			// white balance: color*(wbs/kr, wbs/kg, wbs/kb)
			// wbs = 0.299*kr + 0.587*kg + 0.114*kb
			float wbs = kr * 0.299f + kg * 0.587f + kb * 0.114f;
			// Each channel is scaled by the luma-weighted mean of the k values divided by its own
			// k, so equal k values give the identity and a channel with a smaller k is boosted
			// relative to the others. Every k must be nonzero; the caller floors them at 0.03.
			return new Matrix4(
				wbs / kr, 0, 0, 0,
				0, wbs / kg, 0, 0,
				0, 0, wbs / kb, 0,
				0, 0, 0, 1);
		}

		//---------------------------------------------------------------------

		private ColorMatrix CreateLookColorMatrix(VidTriLook look)
		{
            // One WhiteBalance value drives all three k values: positive values lower kr and kg,
            // negative values lower kb and kg, and zero leaves all at 1. Example: 0.5 gives
            // kr≈0.60, kg≈0.76, kb=1, so red is scaled by ≈1.23, green by ≈0.97 and blue by ≈0.74.
            float kb = look.WhiteBalance >= 0 ? 1.0f : (float)(1.0 - Math.Pow(-look.WhiteBalance * 0.99f, 1.3f));
            float kg = look.WhiteBalance >= 0 ? (float)(1.0 - Math.Pow(look.WhiteBalance * 0.90f, 1.8f)) : (float)(1.0 - Math.Pow(-look.WhiteBalance * 0.80f, 1.8f));
            float kr = look.WhiteBalance >= 0 ? (float)(1.0 - Math.Pow(look.WhiteBalance * 0.98f, 1.3f)) : 1.0f;
            // The 0.03 floor keeps the divisions in WhiteBalanceMatrix finite. WhiteBalance=1
            // would otherwise give kr≈0.026, and magnitudes above 1 push the value below zero.
            kr = Math.Max(0.03f, kr);
            kg = Math.Max(0.03f, kg);
            kb = Math.Max(0.03f, kb);

			// Zero for every parameter maps to factors of 1, so an all-zero look produces the
			// identity matrix.
			float contrast = PARAM_MAP_TAN_Q(look.Contrast);
			float brightness = PARAM_MAP_TAN_QS(look.Brightness);
			float saturation = PARAM_MAP_TAN_Q(look.Saturation);
			// calc matrix
			Matrix4 m = SaturationMatrix(saturation) * WhiteBalanceMatrix(kr, kg, kb) * BrightnessMatrix(brightness) * ContrastMatrix(contrast);

			// colorMatrix (5x5)
			Single[][] matrix = new float[5][];
			// GDI+ multiplies a row vector by ColorMatrix, so m is transposed: matrix[i][j] takes
			// m[j,i], and m's fourth column, holding the offsets, lands in row 4, the translation
			// row. Alpha passes through unchanged.
			matrix[0] = new float[5] { m[0, 0], m[1, 0], m[2, 0], 0.0f, 0.0f };
			matrix[1] = new float[5] { m[0, 1], m[1, 1], m[2, 1], 0.0f, 0.0f };
			matrix[2] = new float[5] { m[0, 2], m[1, 2], m[2, 2], 0.0f, 0.0f };
			matrix[3] = new float[5] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f };
			matrix[4] = new float[5] { m[0, 3], m[1, 3], m[2, 3], 0.0f, 1.0f };

			return new ColorMatrix(matrix);
		}

		//---------------------------------------------------------------------

		private Bitmap CreateLookImage(VidTriLook look)
		{
		    var defaultLookImage = 
                melveLia.VidTriUI.Properties.Resources.DefaultLook32;
			// r1 is the image-list cell and r2 the source picture; the picture is centered
			// horizontally at the top of the cell, with the name in the strip below.
			Rectangle r1 = new Rectangle(0, 0, galleryImageList.LinkedImageList.ImageSize.Width, galleryImageList.LinkedImageList.ImageSize.Height);
            Rectangle r2 = new Rectangle(0, 0, defaultLookImage.Width, defaultLookImage.Height);
			// The caller owns the returned bitmap; UpdateGallery stores it in LookImages and
			// disposes it on the next rebuild.
			Bitmap image = new Bitmap(r1.Width, r1.Height, PixelFormat.Format32bppPArgb);
			using(defaultLookImage)
			using(Font font = new Font(FontFamily.GenericSansSerif, 6.5f))
			using(Graphics graph = Graphics.FromImage(image))
			using(ImageAttributes iattr = new ImageAttributes())
			{
				SizeF textSize = graph.MeasureString(look.Name, font);
				graph.InterpolationMode = InterpolationMode.High;
				graph.SmoothingMode = SmoothingMode.HighQuality;
				// An all-zero look would give the identity and match the plain picture, so it is
				// drawn distinctly instead: the default picture pulled toward grey, overlaid with
				// NoLook32.
				if (look.Brightness == 0 && look.Contrast == 0 && look.Saturation == 0 && look.WhiteBalance == 0)
				{
					// special case for "no effect"-Look - uses different image
                    Bitmap img = melveLia.VidTriUI.Properties.Resources.NoLook32;
					// Each output channel is half its own input plus a quarter of each other
					// channel, pulling colors toward grey while each channel's weights still sum
					// to 1.
					iattr.SetColorMatrix(new ColorMatrix(new float[][]
					{
						new float[5] { 0.50f, 0.25f, 0.25f, 0.0f, 0.0f },
						new float[5] { 0.25f, 0.50f, 0.25f, 0.0f, 0.0f },
						new float[5] { 0.25f, 0.25f, 0.50f, 0.0f, 0.0f },
						new float[5] { 0.00f, 0.00f, 0.00f, 1.0f, 0.0f },
						new float[5] { 0.00f, 0.00f, 0.00f, 0.0f, 1.0f },
					}));
					graph.DrawImage(defaultLookImage, new Rectangle((r1.Width - r2.Width) / 2, 0, r2.Width, r2.Height), 0, 0,
						defaultLookImage.Width, defaultLookImage.Height, GraphicsUnit.Pixel, iattr);
                    // The overlay is drawn at three quarters opacity (alpha scaled by 0.75), and
                    // red output also gains 0.2 of the green and blue inputs.
                    iattr.SetColorMatrix(new ColorMatrix(new float[][]
					{
						new float[5] { 1.00f, 0.00f, 0.00f, 0.0f, 0.0f },
						new float[5] { 0.20f, 0.80f, 0.00f, 0.0f, 0.0f },
						new float[5] { 0.20f, 0.00f, 0.80f, 0.0f, 0.0f },
						new float[5] { 0.00f, 0.00f, 0.00f, 0.75f, 0.0f },
						new float[5] { 0.00f, 0.00f, 0.00f, 0.0f, 1.00f },
					}));
					// Centered by NoLook32's own width, which need not match the default
					// picture's.
					graph.DrawImage(img, new Rectangle((r1.Width - img.Width) / 2, 0, img.Width, img.Height), 0, 0,
						img.Width, img.Height, GraphicsUnit.Pixel, iattr);
					img.Dispose();
				}
				else
				{
					iattr.SetColorMatrix(CreateLookColorMatrix(look));
					graph.DrawImage(defaultLookImage, new Rectangle((r1.Width - r2.Width) / 2, 0, r2.Width, r2.Height), 0, 0,
						defaultLookImage.Width, defaultLookImage.Height, GraphicsUnit.Pixel, iattr);
				}
				// The name is centered horizontally and sits one pixel above the cell's bottom
				// edge, using the size measured before drawing; a name wider than the cell is cut
				// off at both sides by the bitmap bounds.
				graph.DrawString(look.Name, font, Brushes.DimGray, (r1.Width - textSize.Width) / 2.0f, r1.Height - textSize.Height - 1);
			}
			return image;
		}

		//---------------------------------------------------------------------

		private void UpdateGallery()
		{
			if (RibbonGroupGallery == null || Service == null)
			{
				return;
			}

			try
			{
				// Held for the whole rebuild, so changes to the gallery's ranges and images made
				// here are not handled as user actions.
				DisableNotifyCount++;

				// first clear all images in image list
				galleryImageList.Images.Clear();
				// the list may read the bitmaps it was given until it is cleared: release them now
				LookImages.ForEach(delegate(Bitmap image) { image.Dispose(); });
				LookImages.Clear();
				// clear the ranges
				RibbonGroupGallery.DropButtonRanges.Clear();

				// create the maps
				LooksToGalleryMap = new int[Service.Looks.Count];
				// Both maps are sized to the look count and filled as the groups are laid out
				// below.
				GalleryToLooksMap = new int[Service.Looks.Count];

				// create ranges and images
				List<string> groups = new List<string>();
				List<List<VidTriLook>> collOfColl = new List<List<VidTriLook>>();
				// sort into collOfColls
				for (int i = 0; i < Service.Looks.Count; i++)
				{
					var Look = Service.Looks[i];
					// Titles match case-insensitively under the current culture. Groups keep the
					// order in which their first look appears and store the first spelling seen.
					int j = groups.FindIndex(delegate(string name) { return name.Equals(Look.GroupTitle, StringComparison.CurrentCultureIgnoreCase); });
					if (j < 0)
					{
						j = groups.Count;
						groups.Add(Look.GroupTitle);
						collOfColl.Add(new List<VidTriLook>());
					}
					collOfColl[j].Add(Look);
				}
				// build ranges
				int index = 0;
				// Groups become contiguous gallery ranges. Example: looks A(g1), B(g2), C(g1) give
				// range g1 at 0..1 holding A and C and range g2 at 2..2 holding B, so
				// LooksToGalleryMap is [0,2,1] and GalleryToLooksMap is [0,2,1].
				for (int j = 0; j < collOfColl.Count; j++)
				{
					var subList = collOfColl[j];
					var name = groups[j];

					KryptonGalleryRange range = new KryptonGalleryRange();
					range.Heading = name;
					range.ImageIndexStart = index;
					// Each group holds at least one look, so ImageIndexEnd is never below
					// ImageIndexStart.
					range.ImageIndexEnd = index + subList.Count - 1;

					foreach (var look in subList)
					{
						int i = Service.Looks.IndexOf(look);
						LooksToGalleryMap[index] = i;
						GalleryToLooksMap[i] = index;
						index++;
					}
					RibbonGroupGallery.DropButtonRanges.Add(range);
				}
				// create images
				for (int i = 0; i < Service.Looks.Count; i++)
				{
					// Images are added in gallery order, so image-list index i, gallery position i
					// and LookImages[i] all refer to the same look.
					VidTriLook look = Service.Looks[LooksToGalleryMap[i]];

					LookImages.Add(CreateLookImage(look));
					galleryImageList.Images.Add(look.Name, LookImages[i]);
				}
			}
			finally
			{
				DisableNotifyCount--;
			}
		}

		//---------------------------------------------------------------------

		private void FindGallerySelectedItem()
		{
			if (RibbonGroupGallery == null || Service == null)
			{
				return;
			}
			// While tracking, the highlight follows the pointer; moving the selection then would
			// fight the preview, so matching waits until tracking ends.
			if (TrackingController != null)
			{
				if (TrackingController.Tracked)
				{
					return;
				}
			}
			// check if state of images correspond to state of Service.Looks
			if (galleryImageList.Images.Count != Service.Looks.Count)
			{
				return;
			}

			try
			{
				DisableNotifyCount++;
				// search the gallery image that is used in this
				bool found = false;
				// The service's current parameters expressed as a look, compared with each gallery
				// look through VidTriLook.Equals.
				VidTriLook state = Service.CurrentStateToLook();
				// Scanning from the last gallery position down means that when several looks equal
				// the current state, the one furthest along the gallery is selected.
				for (int i = Service.Looks.Count - 1; i >= 0; --i)
				{
					VidTriLook look = Service.Looks[LooksToGalleryMap[i]];
					if (VidTriLook.Equals(state, look))
					{
						RibbonGroupGallery.SelectedIndex = i;
						found = true;
						break;
					}
				}
				if (!found)
				{
					// -1 clears the highlight when the current state matches no look in the list.
					RibbonGroupGallery.SelectedIndex = -1;
				}
			}
			finally
			{
				DisableNotifyCount--;
			}
		}

		//---------------------------------------------------------------------

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// PrvDispose unhooks every event before the image list held in components is released.
			if( disposing && (components != null) )
			{
				PrvDispose();
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		//---------------------------------------------------------------------

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;

		private ComponentFactory.Krypton.Toolkit.KryptonImageList galleryImageList;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.galleryImageList = new ComponentFactory.Krypton.Toolkit.KryptonImageList();
			//
			// galleryImageList
			//
			this.galleryImageList.Animated = false;
			this.galleryImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.galleryImageList.ImageSize = new System.Drawing.Size(32, 32);
			this.galleryImageList.Time = new decimal(new int[4] { 0, 0, 0, 0 });
		}
		#endregion
	}

}
