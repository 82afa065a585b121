using System;
namespace RalviLin.Mobile
{
	public class Parameters
	{
		private static Entries parameters = new Entries ();

		public static string Database { get; set; }

		public static string Table { get; set; }

		public static string GetValue (string key)
		{
			return GetValue (key, "");
		}

		public static decimal GetDecimalValue (string key)
		{
			return Utils.GetDecimal (GetValue (key, ""));
		}

		/// <summary>
		/// Keys are lower-cased before matching, so the stored ids must be lower case too. If
		/// Database is empty, Load leaves parameters empty and the default is returned.
		/// </summary>
		public static string GetValue (string key, string defa)
		{
			key = key.ToLower ();
			if (parameters == null)
				Load ();
			// An empty result triggers a reload on every lookup.
			if (parameters.Count == 0)
				Load ();
			for (int i = 0; i < parameters.Count; i++) {
				if (parameters [i].GetStringValue ("id").Equals (key))
					return parameters [i].GetStringValue ("val");
			}
			return defa;
		}

		public static void Load ()
		{
			if (string.IsNullOrEmpty (Database))
				return;
			if (string.IsNullOrEmpty (Table))
				Table = "parameters;";
			parameters=new Entries ();
			parameters.LoadQuerySQLite(Database, "select * from " + Table + " ;");
			System.Console.WriteLine("parameters count: "+parameters.Count);
		}
	}
}
