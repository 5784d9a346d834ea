using System;
using System.Windows.Forms;

namespace melveLia.VidTriUI
{
	static class Program
	{
		/// <summary>
		/// Starts VidTri; a clip named on the command line is opened at once.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			FormMain form = new FormMain();
			if (args.Length > 0)
			{
				form.OpenClip(args[0]);
			}
			Application.Run(form);
		}
	}
}
