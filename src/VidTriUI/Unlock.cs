using System;
using System.IO;
using System.Xml.Serialization;

namespace melveLia.VidTriUI {
	
	/// <summary>
	/// Purchase texts and shop link of FormUnlock, read from a plain XML file (Unlock.xml).
	/// </summary>
	public class Unlock {
		
		public string PurchaseInfoText { get; set; }
		
		public string PurchaseLinkText { get; set; }
		
		public string PurchaseTitle { get; set; }
		
		public string PurchaseLink { get; set; }
		
		public static Unlock LoadFromFile(string fileName) {
			using (Stream stream = File.OpenRead(fileName)) {
				return (Unlock)new XmlSerializer(typeof(Unlock)).Deserialize(stream);
			}
		}
		
		/// <summary>
		/// Fills each text left empty with the localized default, and the link with the shop's.
		/// </summary>
		public void AutoComplete() {
			if (string.IsNullOrEmpty(PurchaseTitle))
				PurchaseTitle = Localize.Title_PurchaseFullVersion_2343FD030C87485CB8E23D3C5EF03CD3;
			if (string.IsNullOrEmpty(PurchaseLinkText))
				PurchaseLinkText = Localize.Button_ClickEnterShop_B5D75A34529E47648D51453DE2D23DCA;
			if (string.IsNullOrEmpty(PurchaseInfoText))
				PurchaseInfoText = Localize.Info_SerialUnlocksDemo_94C67FE6F88D4229AAA6E8AC288BA3A7;
			if (string.IsNullOrEmpty(PurchaseLink))
				PurchaseLink = "http://www.vendor.example";
		}
	}
}
