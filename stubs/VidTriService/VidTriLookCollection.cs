// Stand-in for melveLia's VidTriService look collection (not served by any registry): the looks of
// a VidTriMediaServiceComponent; raises Modifiled (sic, the maker's name) when a look is added.

using System;
using System.Collections.ObjectModel;

namespace melveLia.VidTriService
{
	public class VidTriLookCollection : Collection<VidTriLook>
	{
		public event EventHandler Modifiled;

		protected override void InsertItem(int index, VidTriLook item)
		{
			base.InsertItem(index, item);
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
