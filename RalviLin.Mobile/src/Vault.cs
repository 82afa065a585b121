/*
 * Keeps application settings in one process-wide Hashtable loaded lazily from a key=value text
 * file, settings.cfg under Utils.DefaultPath unless Filename is set first. Keys are lower-cased on
 * load, read and write, so lookups ignore case. SetValue changes only memory, and Save rewrites
 * the whole file in Hashtable order.
 */
using System;
using System.Collections;
using System.IO;

namespace RalviLin.Mobile
{	
	public class Vault
	{
		private static Hashtable vault;
		private static string filename;
		
		public static string Filename
		{
		    get { return filename; }
		    set { filename = value; }
		}
		
		public static void SetValue (string key, string value)
		{
			key = key.ToLower ();
			if (vault == null)
			{
				Load ();
			}
			
			vault[key] = value;
		}
		
		public static decimal GetDecimalValue (string key, decimal defa)
		{
			return Utils.GetDecimal (GetStringValue (key, defa.ToString ()), defa);
		}
		
		public static string GetStringValue (string key)
		{
			return GetStringValue (key, "");
		}
		
		public static string GetStringValue (string key, string defa)
		{
			key = key.ToLower ();
			
			if (vault == null)
			{
				Load ();
			}
			
			string ret = (string) vault[key];
			
			
			// An empty or missing value falls back to built-in defaults for url, database and
			// version, so for those keys defa is never returned.
			if (string.IsNullOrEmpty (ret))
			{
				switch (key)
				{
					case "url":
						return "http://service.example/Hydra.asmx";
					
					case "database":
						return "database";
					
					case "version":
						return "1.0";
					
					default:
					
					break;
				}
				
				return defa;
			}
			
			return ret;
		}
		
		public static void Load()
		{
			vault = new Hashtable ();
			
			if (string.IsNullOrEmpty (filename))
			{
				filename = Path.Combine(Utils.DefaultPath, "settings.cfg");
			}
			
			if (File.Exists (filename))
			{
				string data = File.ReadAllText(filename);
				
				string[] lines = data.Split ('\n');
				if (lines != null)
				{

					for ( int i = 0; i < lines.Length; i++)
					{
						data = lines[i];
						int eqIndex = data.IndexOf('=');
						if (eqIndex >= 0)
						{
							// Splits on the first '=' only, so a value may contain '='. Lines
							// without '=' are skipped, and a later line overwrites an earlier one
							// with the same key.
							vault [data.Substring (0, eqIndex).ToLower()] = data.Substring (eqIndex+1);
						}
					}
				}
			}
		}

		public static void Save()
		{
			if (vault == null)
				return;
			
			string data = "";
			foreach (string key in vault.Keys)
			{
				data += key + "=" + vault[key] + "\n";
			}
			
			if (string.IsNullOrEmpty (filename))
			{
				filename = Path.Combine(Utils.DefaultPath, "settings.cfg");
			}

			if (File.Exists (filename))
			{
				File.Delete (filename);
			}
			
			File.WriteAllText (filename, data);
		}
	}
}
