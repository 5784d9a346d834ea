// Stand-in for melveLia's VidTriService look collection (not served by any registry): the looks of
// a VidTriMediaServiceComponent; raises Modifiled (sic, the maker's name) on every change.

using System;
using System.Collections.ObjectModel;

namespace melveLia.VidTriService
{
	public class VidTriLookCollection : Collection<VidTriLook>
	{
		public event EventHandler Modifiled;

		protected override void InsertItem(int index, VidTriLook item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			base.InsertItem(index, item);
			OnModifiled();
		}

		protected override void SetItem(int index, VidTriLook item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			base.SetItem(index, item);
			OnModifiled();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnModifiled();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnModifiled();
		}

		private void OnModifiled()
		{
			EventHandler handler = Modifiled;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
