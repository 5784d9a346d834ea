// Stand-in for melveLia's UI.Controls slider shape (not served by any registry): a caption that a
// ValueSliderControl draws in the corner given by Anchor, and the collection holding them.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace melveLia.UI.Controls
{
	public class ValueSliderShape
	{
		public ValueSliderShape()
		{
			ForeColor = SystemColors.ControlText;
			Anchor = AnchorStyles.Top | AnchorStyles.Left;
		}

		[Category("Appearance")]
		public string Text1 { get; set; }

		[Category("Appearance")]
		public Color ForeColor { get; set; }

		[Category("Layout")]
		public AnchorStyles Anchor { get; set; }
	}

	/// <summary>The shapes of a ValueSliderControl; raises Changed when shapes are added or cleared.</summary>
	public class ValueSliderShapeCollection : Collection<ValueSliderShape>
	{
		public event EventHandler Changed;

		protected override void InsertItem(int index, ValueSliderShape item)
		{
			base.InsertItem(index, item);
			OnChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnChanged();
		}

		private void OnChanged()
		{
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
