using System;
using System.Linq;


namespace RalviLin.Mobile
{	
	/// <summary>
	/// A static cache of the translations table, read from local SQLite on first lookup.
	/// </summary>
	public class Translations
	{
		private static Entries translations;
		private static string language = "en";
		private static string database = "";
		private static string table = "translations";
		
		/// <summary>
		/// This property sets/gets the language used by the Translations class to find its values.
		/// </summary>
		public static string Language
		{
		    get { return language; }
		    set { language = value; }
		}

		/// <summary>
		/// This property sets/gets the database the translations class loads from. 
		/// </summary>
		public static string Database
		{
		    get { return database; }
		    set { database = value; }
		}

		/// <summary>
		/// This property sets get gets the table from which translations are read. The table should 
		/// include columns named ID, EN, optional language codes
		/// </summary>
		public static string Table
		{
		    get { return table; }
		    set { table = value; }
		}
		
		/// <summary>
		/// This method returns the string representation for the selected language. The language must be a column name in the 
		/// translations table. If the Key is not found, the default value is returned.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		public static string GetValue (string key)
		{
			return GetValue (key, "");
		}
		
		public static string GetValue (string key, string defa)
		{
			if (translations == null)
			{
				Load ();
			}
			
			// An empty table causes a reload on every lookup, and each reload reads the whole
			// table again.
			if (translations.Count == 0)
			{
				Load ();
			}

			for (int i = 0; i < translations.Count; i++)
			{	
				if (translations [i].GetStringValue ("id").Equals (key))
				{
					if (translations[i].GetStringValue ("id").Equals ("T005b"))
					{
						Console.WriteLine (key);
					}
					
					// The lookup falls back from the current language column to "en" and then to
					// defa. For example, a blank "de" cell returns the English text. Id matching
					// is case-sensitive and scans all rows.
					string text = translations [i].GetStringValue (language);
					
					if (text.Equals (""))
					{
						text = translations [i].GetStringValue ("en");
						
						if (text.Equals (""))
						{
							return defa;
						}
							
					}
					
					return text;
				}
			}
			return defa;
		}
		
		public static void Load ()
		{	
			translations = new Entries ();
			
			// A failed load leaves an empty list; the reason is kept only in the Entries Error.
			translations.LoadQuerySQLite (database, "select * from " + table + " ;");
			Console.WriteLine ("Translations count: " + translations.Count);

		}
	}
}
