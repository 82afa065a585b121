/*
 * Process-wide application object, built before any activity. It creates the single Framework that
 * activities fetch by casting Application, and stores fixed settings plus the device's locale
 * country in Vault, then saves them. Next, BuildDb ensures a local copy of the bundled database
 * exists. Finally, Translations is pointed at that database and at the stored language, defaulting
 * to "en".
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
	[Application]
	public class MyApplication : Application
	{
		public Framework Framework { get; set; }

		public MyApplication (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			Defaults.InitFonts (this);
			// Utils.Scale is set once from the display density.
			Utils.Scale = Resources.DisplayMetrics.Density;
			Framework = new Framework ();
			Vault.SetValue ("version", "4.0");
			Vault.SetValue ("brand", "pelvitia");
			Vault.SetValue ("database", "fenradex_versie4");
			Vault.SetValue ("country", Android.App.Application.Context.Resources.Configuration.Locale.Country);
			Vault.SetValue ("url", "http://service.example/Hydra.asmx");
			Vault.Save ();
			BuildDb ();
			Translations.Database = Vault.GetStringValue ("database");
			Translations.Language = Vault.GetStringValue ("language", "en");
		}

		/// <summary>
		/// Copies the bundled database asset into Utils.DefaultPath, creating the folder if needed.
		/// A Vault flag keyed by the database name controls when the copy happens. While the flag
		/// is not "reset", any existing file is deleted and re-copied. After a successful copy the
		/// flag is set to "reset", so later launches keep the existing file.
		/// </summary>
		private void BuildDb ()
		{
			string path = Utils.DefaultPath;
			string dbPath = System.IO.Path.Combine(path, Vault.GetStringValue ("database") + ".db");
			if(!System.IO.Directory.Exists(path)) {
				System.IO.Directory.CreateDirectory (path);
			}
			
			if (!Vault.GetStringValue (Vault.GetStringValue ("database"), "").Equals ("reset")) {
				if (System.IO.File.Exists (dbPath)) {
					System.IO.File.Delete (dbPath);
				}
			}
			if (!System.IO.File.Exists (dbPath)) {				
				var inStream = Assets.Open (Vault.GetStringValue ("database") + ".db");
				System.IO.Stream streamToWriteTo = new System.IO.FileStream (dbPath, System.IO.FileMode.OpenOrCreate);
				byte[] buffer = new byte[1024];
				int read;
				// Copies the asset in 1024-byte chunks until Read returns 0.
				while ((read = inStream.Read (buffer, 0, buffer.Length)) > 0) {
					streamToWriteTo.Write (buffer, 0, read);
				}
				streamToWriteTo.Flush ();
				streamToWriteTo.Close ();
				inStream.Close ();
				Vault.SetValue (Vault.GetStringValue ("database"), "reset");
				Vault.Save ();
			}
		}
	}
}
