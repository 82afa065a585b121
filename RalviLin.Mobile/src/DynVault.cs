using System;
using System.Collections;
using System.IO;
namespace RalviLin.Mobile
{
	/// <summary>
	/// Dyn vault.
	/// </summary>
	public class DynVault
	{
		public DynVault (string filename)
		{
			Filename = filename;

		}

		/// <summary>
		/// Gets or sets the filename.
		/// </summary>
		/// <value>The filename.</value>
		public string Filename{ get; set; }

		/// <summary>
		/// The vault.
		/// </summary>
		Hashtable vault;

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void SetValue (string key, string value){
			// Keys are lower-cased on write, read and load, so lookups are case-insensitive.
			key = key.ToLower ();
			// Loads lazily on first use, so a value set before any load is not lost when the file
			// is read.
			if (vault == null)
				this.Load ();
			// Changes stay in memory until Save is called.
			vault[key] = value;
		}

		/// <summary>
		/// Gets the string value.
		/// </summary>
		/// <returns>The string value.</returns>
		/// <param name="key">Key.</param>
		public string GetStringValue(string key){
			return GetStringValue (key, "");
		}

		/// <summary>
		/// Gets the string value.
		/// </summary>
		/// <returns>The string value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defa">Defa.</param>
		public string GetStringValue(string key, string defa){
			key = key.ToLower ();
			if (vault == null)
				this.Load ();
			string val = (string)vault[key];
			// An empty stored value is treated as missing and gives the default.
			if (string.IsNullOrEmpty (val))
				return defa;
			else
				return val;


		}

		/// <summary>
		/// Загрузка в Hashtable всех параметров из файла конфигурации
		/// </summary>
		public void Load(){
			// Each call replaces the in-memory table, discarding unsaved changes.
			vault = new Hashtable();
			if(string.IsNullOrEmpty(Filename))
				Filename = System.IO.Path.Combine(Utils.DefaultPath, "settings.cfg");
			if(File.Exists(Filename)){
				string orig = File.ReadAllText(Filename);
				// Splits on newline only; a trailing carriage return stays part of the value.
				string[] split = orig.Split('\n');
				if(split!=null){
					for(int i=0;i<split.Length;i++){
						orig = split[i];
						// Only the first '=' splits key from value, so values may contain '='.
						// Lines without '=' are skipped; a later duplicate key overwrites an
						// earlier one.
						int iEquals = orig.IndexOf('=');
						if(iEquals>=0){
							vault[orig.Substring(0, iEquals).ToLower()] = orig.Substring(iEquals+1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the vault and remove settings file as well.
		/// </summary>
		public void Clear(){
			if(string.IsNullOrEmpty(Filename))
				Filename = System.IO.Path.Combine (Utils.DefaultPath, "settings.cfg");
			if(File.Exists(Filename)){
				File.Delete(Filename);
			}
			vault = new Hashtable ();
		}
		/// <summary>
		/// Сохраняем значения vault в файл настроек
		/// </summary>
		public void Save() {
			// Nothing was loaded or set, so nothing is written and the file stays as it is.
			if(vault==null) return;
			string text = "";
			foreach(string key in vault.Keys){
				// Values containing a newline would be split into separate lines by the next Load.
				text = text+key+"="+vault[key]+"\n";
			}
			if(string.IsNullOrEmpty(Filename))
				Filename =System.IO.Path.Combine(Utils.DefaultPath, "settings.cfg");
			if(File.Exists(Filename)){
				File.Delete(Filename);
			}
			File.WriteAllText(Filename, text);
		}
	}
}
