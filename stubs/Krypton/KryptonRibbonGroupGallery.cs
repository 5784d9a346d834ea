// Stand-in for the Krypton Ribbon (ComponentFactory.Krypton.Ribbon), which no package registry
// serves: a thin layer on Windows Forms. Here the gallery is a plain scrolling control that shows
// all images of its KryptonImageList grouped by range, rather than a group inside a ribbon.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Ribbon
{
	/// <summary>The image an ImageSelect event is about.</summary>
	public class ImageSelectEventArgs : EventArgs
	{
		private readonly int mImageIndex;

		public ImageSelectEventArgs(int imageIndex)
		{
			mImageIndex = imageIndex;
		}

		public int ImageIndex
		{
			get { return mImageIndex; }
		}
	}

	/// <summary>A heading over the images ImageIndexStart..ImageIndexEnd.</summary>
	public class KryptonGalleryRange
	{
		private string mHeading = string.Empty;
		private int mImageIndexStart;
		private int mImageIndexEnd = -1;

		[Category("Visuals")]
		public string Heading
		{
			get { return mHeading; }
			set { mHeading = value; }
		}

		[Category("Visuals")]
		public int ImageIndexStart
		{
			get { return mImageIndexStart; }
			set { mImageIndexStart = value; }
		}

		[Category("Visuals")]
		public int ImageIndexEnd
		{
			get { return mImageIndexEnd; }
			set { mImageIndexEnd = value; }
		}
	}

	/// <summary>The ranges of a gallery; a change repaints the gallery.</summary>
	public class KryptonGalleryRangeCollection : Collection<KryptonGalleryRange>
	{
		private readonly Control mOwner;

		internal KryptonGalleryRangeCollection(Control owner)
		{
			mOwner = owner;
		}

		protected override void InsertItem(int index, KryptonGalleryRange item)
		{
			base.InsertItem(index, item);
			mOwner.Invalidate();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			mOwner.Invalidate();
		}
	}

	/// <summary>
	/// Shows the images of KryptonImageList: each range's heading as a line, then its images left
	/// to right, wrapping at the width; images in no range come last. The selected image is framed.
	/// Hovering an image raises TrackingImage; a click selects it (SelectedIndexChanged). Linked to
	/// a KryptonTrackingController, entering opens tracking, hovering an image raises its Tracking,
	/// and leaving or a click closes tracking (before the selection changes).
	/// </summary>
	public class KryptonRibbonGroupGallery : ScrollableControl
	{
		private const int Spacing = 4;
		private const int Frame = 3;

		private readonly KryptonGalleryRangeCollection mDropButtonRanges;
		private KryptonImageList mKryptonImageList;
		private KryptonTrackingController mTrackingController;
		private int mSelectedIndex = -1;
		private int mHotIndex = -1;

		// layout in content coordinates (before scrolling)
		private Rectangle[] mImageBounds = new Rectangle[0];
		private Rectangle[] mHeadingBounds = new Rectangle[0];

		public KryptonRibbonGroupGallery()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw, true);
			mDropButtonRanges = new KryptonGalleryRangeCollection(this);
			BackColor = SystemColors.Window;
			AutoScroll = true;
		}

		[Category("Visuals")]
		[DefaultValue(null)]
		public KryptonImageList KryptonImageList
		{
			get { return mKryptonImageList; }
			set
			{
				if (mKryptonImageList != value)
				{
					mKryptonImageList = value;
					Invalidate();
				}
			}
		}

		[Category("Visuals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public KryptonGalleryRangeCollection DropButtonRanges
		{
			get { return mDropButtonRanges; }
		}

		/// <summary>The selected image, -1 for none.</summary>
		[Category("Behavior")]
		[DefaultValue(-1)]
		public int SelectedIndex
		{
			get { return mSelectedIndex; }
			set
			{
				if (mSelectedIndex != value)
				{
					mSelectedIndex = value;
					Invalidate();
					OnSelectedIndexChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Linking")]
		[DefaultValue(null)]
		public KryptonTrackingController TrackingController
		{
			get { return mTrackingController; }
			set { mTrackingController = value; }
		}

		[Category("Action")]
		public event EventHandler SelectedIndexChanged;

		[Category("Action")]
		public event EventHandler<ImageSelectEventArgs> TrackingImage;

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler handler = SelectedIndexChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnTrackingImage(ImageSelectEventArgs e)
		{
			EventHandler<ImageSelectEventArgs> handler = TrackingImage;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		//---------------------------------------------------------------------
		// Layout and painting

		private int ImageCount
		{
			get { return mKryptonImageList == null ? 0 : mKryptonImageList.Images.Count; }
		}

		/// <summary>Places the headings and images; sets the scroll height to fit them.</summary>
		private void Arrange()
		{
			int count = ImageCount;
			Rectangle[] images = new Rectangle[count];
			Rectangle[] headings = new Rectangle[mDropButtonRanges.Count];
			bool[] placed = new bool[count];
			Size cell = count == 0 ? Size.Empty : mKryptonImageList.ImageSize + new Size(2 * Frame, 2 * Frame);
			int width = ClientSize.Width;
			int y = Spacing;
			for (int r = 0; r < mDropButtonRanges.Count; r++)
			{
				KryptonGalleryRange range = mDropButtonRanges[r];
				if (range.Heading.Length > 0)
				{
					headings[r] = new Rectangle(Spacing, y, Math.Max(0, width - 2 * Spacing), Font.Height + 2);
					y += headings[r].Height + 2;
				}
				y = Row(images, placed, Math.Max(0, range.ImageIndexStart), Math.Min(count - 1, range.ImageIndexEnd), cell, width, y);
			}
			y = Row(images, placed, 0, count - 1, cell, width, y);
			mImageBounds = images;
			mHeadingBounds = headings;
			if (AutoScrollMinSize.Height != y)
			{
				AutoScrollMinSize = new Size(0, y);
			}
		}

		/// <summary>Places the images first..last not placed yet in rows from y; returns the y below them.</summary>
		private static int Row(Rectangle[] images, bool[] placed, int first, int last, Size cell, int width, int y)
		{
			int x = Spacing;
			bool any = false;
			for (int i = first; i <= last; i++)
			{
				if (placed[i])
				{
					continue;
				}
				if (x > Spacing && x + cell.Width > width - Spacing)
				{
					x = Spacing;
					y += cell.Height + Spacing;
				}
				images[i] = new Rectangle(x, y, cell.Width, cell.Height);
				placed[i] = true;
				any = true;
				x += cell.Width + Spacing;
			}
			return any ? y + cell.Height + Spacing : y;
		}

		private Rectangle Scrolled(Rectangle r)
		{
			r.Offset(AutoScrollPosition);
			return r;
		}

		/// <summary>The image under a client point, -1 for none.</summary>
		private int HitTest(Point point)
		{
			Arrange();
			for (int i = 0; i < mImageBounds.Length; i++)
			{
				if (Scrolled(mImageBounds[i]).Contains(point))
				{
					return i;
				}
			}
			return -1;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Arrange();
			Graphics g = e.Graphics;
			using (Font headingFont = new Font(Font, FontStyle.Bold))
			{
				for (int r = 0; r < mHeadingBounds.Length; r++)
				{
					if (mHeadingBounds[r].IsEmpty)
					{
						continue;
					}
					Rectangle bounds = Scrolled(mHeadingBounds[r]);
					using (SolidBrush brush = new SolidBrush(SystemColors.Control))
					{
						g.FillRectangle(brush, bounds);
					}
					TextRenderer.DrawText(g, mDropButtonRanges[r].Heading, headingFont, bounds, SystemColors.ControlText,
						TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				}
			}
			for (int i = 0; i < mImageBounds.Length; i++)
			{
				Rectangle bounds = Scrolled(mImageBounds[i]);
				if (!bounds.IntersectsWith(e.ClipRectangle))
				{
					continue;
				}
				// the collection hands out a copy of the image
				using (Image image = mKryptonImageList.Images[i])
				{
					g.DrawImage(image, bounds.X + Frame, bounds.Y + Frame, image.Width, image.Height);
				}
				if (i == mSelectedIndex || i == mHotIndex)
				{
					using (Pen pen = new Pen(i == mSelectedIndex ? SystemColors.Highlight : SystemColors.HotTrack, i == mSelectedIndex ? 2 : 1))
					{
						bounds.Inflate(-1, -1);
						g.DrawRectangle(pen, bounds);
					}
				}
			}
		}

		//---------------------------------------------------------------------
		// Hover tracking and selection

		private void CloseTracking()
		{
			if (mTrackingController != null)
			{
				mTrackingController.CloseTracking();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (mTrackingController != null)
			{
				mTrackingController.OpenTracking();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = HitTest(e.Location);
			if (index != mHotIndex)
			{
				mHotIndex = index;
				Invalidate();
				if (index >= 0)
				{
					// tracking opens before the first image is reported (again after a click closed it)
					if (mTrackingController != null)
					{
						mTrackingController.OpenTracking();
					}
					OnTrackingImage(new ImageSelectEventArgs(index));
					if (mTrackingController != null)
					{
						mTrackingController.PerformTracking();
					}
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			mHotIndex = -1;
			Invalidate();
			CloseTracking();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left)
			{
				int index = HitTest(e.Location);
				if (index >= 0)
				{
					CloseTracking();
					SelectedIndex = index;
				}
			}
		}
	}
}
