/*
 * Saves a project and its per-room detail rows into the local SQLite database, then copies unsent
 * rows to a remote database on a background thread. A status column tracks each row: "00" when
 * first saved, "01" once the remote insert answers "Ok", "02" when it does not. Rows in "00" or
 * "02" are picked up again by every later sync. The same class loads lookup tables, sorted for
 * known names. Every call uses the database name from DB. SaveProject writes locally first and
 * then starts a sync.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;

using Android.OS;

using RalviLin.Mobile;

namespace RalviLin.Share
{
	public class Database
	{
		static Hashtable cacheTable = new Hashtable();
		const  string newDatabaseVersion = "";

		public delegate void OnProgress(int val);

		public static event OnProgress Progress;

		/// <summary>
		/// Reads the database name from the Vault setting "database" and falls back to "fenradex"
		/// when that setting is an empty string.
		/// </summary>
		public static string DB
		{
			get
			{
				string ret = Vault.GetStringValue("database");
				
				if (ret.Equals("")) ret = "fenradex";
				
				return ret;
			}
		}
		
		/// <summary>
		/// Runs the sync on a new thread and returns at once. Each call starts its own thread and
		/// nothing waits for it to finish.
		/// </summary>
		public static void SyncDatabases()
		{
			Thread t = new Thread(new ThreadStart(SyncDatabasesNow));
				
			t.Start();
		}
		
		/// <summary>
		/// On a static method, Synchronized locks on the type, so threads started by SyncDatabases
		/// run one at a time instead of sending the same pending rows twice.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void SyncDatabasesNow()
		{
			// This entry only carries the remote connection. Its Url is read from Vault when each
			// sync starts, so a changed "url" setting applies from the next sync on.
			Entry mainEntry = new Entry();
				
			mainEntry.Connection.Url = Vault.GetStringValue("url");
				
			Entries entries = new Entries(); 

			// Both never-sent ("00") and previously failed ("02") rows are selected, so failed
			// rows are retried on each sync.
			entries.LoadQuerySQLite(DB, "select * from projectsdetail where status = '00' or status = '02';");

			Console.WriteLine("****************************************************************");
			
			Console.WriteLine("Sending to home " + entries.Count + " projectsdetail");
			
			for(int i=0; i< entries.Count; i++)
			{
				// Builds a literal insert with every value in single quotes and passed through
				// Escape. The value order must match the column list exactly. The type column is
				// written in double quotes, so it is treated as a column name.
				string query = "insert into projectsdetail ( ";
				
				query += "id, projectid, roomnr, description, remarks, indoormodel, \"type\", power, cooling, heating_10, cooling_nom, heating_nom, utr, status";
					
				query += " ) ";

				query += " values ( ";

				query += "'" + Escape(entries[i].GetStringValue("id")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("projectid")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("roomnr")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("description")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("remarks")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("indoormodel")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("type")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("power")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("cooling")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("heating_10")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("cooling_nom")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("heating_nom")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("utr")) + "',";
				query += "'" + Escape(entries[i].GetStringValue("status")) + "'";
					
				query += " );";
					
				// The insert still carries the local status ("00" or "02"), not the "01" set
				// afterwards.
				string ret = mainEntry.RunQuery(DB, query);
					
				// Only the exact reply "Ok" counts as success. Any other text marks the row "02"
				// so the next sync resends it. UpdateSQLite writes back only the status column,
				// matched on id.
				if (ret.Equals("Ok")) 
				{
					entries[i].SetValue("status", "01");
					
					entries[i].UpdateSQLite(DB, "projectsdetail", "id", "status");
				}
				else 
				{
					entries[i].SetValue("status", "02");
					
					entries[i].UpdateSQLite(DB, "projectsdetail", "id", "status");
				}
					
				Console.WriteLine("Query: " + query);
				Console.WriteLine("URL: " + Vault.GetStringValue("url"));
				Console.WriteLine("DB: " + DB);
				Console.WriteLine(i + " Record " + entries[i].GetStringValue("id") + " - " + ret);
				
				
				Console.WriteLine("**************************************************************************");

			}
			
			// Projects are sent after all detail rows, using a fresh Entries list so detail
			// results do not mix into it.
			entries = new Entries(); 

			entries.LoadQuerySQLite(DB, "select * from projects where status = '00' or status = '02';");

			Console.WriteLine("Found " + entries.Count + " projects");
			
			for(int j=0; j< entries.Count; j++)
			{
				string query = "insert into projects ( ";
				
				// The column list has 26 names and is matched one-for-one by the 26 values below.
				// The owner column is double-quoted like type in the detail insert.
				query += "id, description, remarks, outdoormodel, color, cap, m8, cooling, heating, heating_10, p1, p2, \"owner\", ownername, ownertel, installer, customername, customertel, status, language, brand, version, country, type, os, date ";
					
				query += " ) ";

				query += " values ( ";

				query += "'" + Escape(entries[j].GetStringValue("id")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("description")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("remarks")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("outdoormodel")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("color")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("cap")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("m8")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("cooling")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("heating")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("heating_10")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("p1")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("p2")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("owner")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("ownername")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("ownertel")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("installer")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("customername")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("customertel")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("status")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("language")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("brand")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("version")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("country")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("type")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("os")) + "',";
				query += "'" + Escape(entries[j].GetStringValue("date")) + "'";
					
				query += " );";
					
				string ret = mainEntry.RunQuery(DB, query);
					
				if (ret.Equals("Ok")) 
				{
					entries[j].SetValue("status", "01");
					
					entries[j].UpdateSQLite(DB, "projects", "id", "status");
				}
				else 
				{
					entries[j].SetValue("status", "02");
					
					entries[j].UpdateSQLite(DB, "projects", "id", "status");
				}
				
				Console.WriteLine(j + " Saved " + entries[j].GetStringValue("id") + " - " + ret);
					
			}
		}
		
		/// <summary>
		/// Makes a value fit inside a single-quoted SQL literal by doubling each single quote, so
		/// it's becomes it''s. A null value turns into an empty literal.
		/// </summary>
		private static string Escape(string value)
		{
			if (value == null) return "";
			
			return value.Replace("'", "''");
		}
		
		/// <summary>
		/// Selects the rows of the given table whose key column equals the escaped key. Only the
		/// table name is lowercased; the key keeps its case.
		/// </summary>
		public static Entries Load(string table, string key)
		{
			table = table.ToLower();
			
			Entries ret = new Entries();
			
			ret.LoadQuerySQLite(DB, "select * from " + table + " where key = '" + Escape(key) + "';");
			
			return ret;
		}
		
		/// <summary>
		/// Known lookup tables come back sorted by their own fields. Any other name is lowercased
		/// and read from the table of that name, unsorted. Each load prints its row count.
		/// </summary>
		public static Entries Load(string key)
		{
			key = key.ToLower();
			
			Entries ret = new Entries();
			
			switch(key.ToLower())
			{
				case "indoorunits":

				ret.LoadQuerySQLite(DB, "select * from indoorunits;");
				
				Console.WriteLine(key + ": " + ret.Count);
				
				ret.Sort("power");
				
				return ret;
				
				case "outdoorunits":
			
				ret.LoadQuerySQLite(DB, "select * from outdoorunits;");
				
				Console.WriteLine(key + ": " + ret.Count);
				
				// Sorting uses several fields here: code first, then maxcon, then maxindex.
				ret.Sort(new string[]{"code", "maxcon", "maxindex"});
				
				return ret;
				
				case "indoortypes":
			
				ret.LoadQuerySQLite(DB, "select * from indoortypes;");

				Console.WriteLine(key + ": " + ret.Count);

				ret.Sort("srtorder");

				return ret;
				
				case "corrections":
			
				ret.LoadQuerySQLite(DB, "select * from corrections;");

				Console.WriteLine(key + ": " + ret.Count);

				ret.Sort("id");

				return ret;
				
			}
			
			// Only names not matched by a case above reach this query.
			ret.LoadQuerySQLite(DB, "select * from " + key + ";");
			
			Console.WriteLine(key + ": " + ret.Count);
			
			return ret;
		}

		/// <summary>
		/// Writes one projects row and one projectsdetail row for each room that has a selected
		/// model. All rows start with status "00", and a background sync is then started to send
		/// them.
		/// </summary>
		public static void SaveProject(Entry outdoorUnit, Room[] rooms, string description, string remarks, string customerName, string customerTel)
		{
			// The project id is the current UTC time as a Windows file-time tick count written in
			// decimal. Its detail rows reuse it as a prefix.
			string id = DateTime.UtcNow.ToFileTimeUtc().ToString(); 
			
			string owner = Vault.GetStringValue("mail");
			
			// Without a stored "mail" value nothing is saved and no sync starts.
			if (string.IsNullOrEmpty(owner)) return;
			
			string name = Vault.GetStringValue("name");
			string tel = Vault.GetStringValue("telephone");
			string installer = Vault.GetStringValue("company");
			
			string date = GetDateTime();
			
			Entry entry = new Entry();
			
			entry.SetValue("description", description);
			entry.SetValue("remarks", remarks);
			entry.SetValue("outdoormodel", outdoorUnit.GetStringValue("id"));
			entry.SetValue("color", outdoorUnit.GetStringValue("_color"));
			entry.SetValue("cap", outdoorUnit.GetStringValue("_cap"));
			entry.SetValue("m8", outdoorUnit.GetStringValue("_m8"));
			entry.SetValue("cooling", outdoorUnit.GetStringValue("_cooling"));
			entry.SetValue("heating_10", outdoorUnit.GetStringValue("_heating_10"));
			entry.SetValue("p1", outdoorUnit.GetStringValue("_p1"));
			entry.SetValue("p2", outdoorUnit.GetStringValue("_p2"));
			entry.SetValue("owner", owner);
			entry.SetValue("ownername", name);
			entry.SetValue("ownertel", tel);
			entry.SetValue("customername", customerName);
			entry.SetValue("customertel", customerTel);
			entry.SetValue("date", date);
			entry.SetValue("language", Vault.GetStringValue("language"));
			entry.SetValue("version", Vault.GetStringValue("version"));
			entry.SetValue("brand", Vault.GetStringValue("brand"));
			entry.SetValue("country", Vault.GetStringValue("country"));
			entry.SetValue("type", "android");
			// Build.VERSION.Sdk holds the device's Android API level as a string.
			entry.SetValue("os", Build.VERSION.Sdk);
			entry.SetValue("installer", installer);
			// "00" marks the row as not yet sent, so SyncDatabasesNow picks it up.
			entry.SetValue("status", "00");

			string ret = entry.AddNewSQLite(DB, "projects", "id", id);
		
			Console.WriteLine("Project saved: " + ret);
			
			// Rooms without a selected model are skipped, but numbering keeps the array position.
			// If only indexes 0 and 2 are chosen, rows get roomnr "1" and "3".
			for(int i=0; i<rooms.Length; i++)
			{
				if (rooms[i].SelectedModel != null) 
				{
					Entry roomEntry = new Entry();
					
					roomEntry.SetValue("projectid", id);
					roomEntry.SetValue("roomnr", (i+ 1).ToString());
					roomEntry.SetValue("description", rooms[i].Title);
					roomEntry.SetValue("remarks", rooms[i].Remarks);
					roomEntry.SetValue("indoormodel", rooms[i].SelectedModel.GetStringValue("id"));
					roomEntry.SetValue("type", rooms[i].SelectedModel.GetStringValue("type"));
					roomEntry.SetValue("power", rooms[i].SelectedModel.GetStringValue("power"));
					// Per-room figures are read from the outdoor unit under keys built from the
					// room number. For index 1 they are "_rc2", "_rh2_10", "_rc2_nom" and
					// "_rh2_nom".
					roomEntry.SetValue("cooling", outdoorUnit.GetStringValue("_rc" + (i+1)));
					roomEntry.SetValue("heating_10", outdoorUnit.GetStringValue("_rh" + (i+1) + "_10"));
					roomEntry.SetValue("cooling_nom", outdoorUnit.GetStringValue("_rc" + (i+1) + "_nom"));
					roomEntry.SetValue("heating_nom", outdoorUnit.GetStringValue("_rh" + (i+1) + "_nom"));
					roomEntry.SetValue("utr", outdoorUnit.GetStringValue("_utr"));
					roomEntry.SetValue("status", "00");
                   
					// Each detail id is the project id plus a dash and the room number, for
					// example the id followed by "-3" for the third room.
					ret = roomEntry.AddNewSQLite(DB, "projectsdetail", "id", id + "-" + (i+1));
		
					Console.WriteLine("Project detail " + (i+1) + " saved: " + ret);
				}
			}
			
			// Starts the upload without waiting, so the method returns before the remote inserts
			// run.
			SyncDatabases();
		}
		
		/// <summary>
		/// Builds local time as year, month and day run together, then a dash, hours, a colon,
		/// minutes, a dot and seconds. Each part is zero-padded, so month 3 becomes "03" and the
		/// pattern is yyyyMMdd-HH:mm.ss.
		/// </summary>
		private static string GetDateTime()
		{
			DateTime date = DateTime.Now;
			
			string ret = "";
			
			ret += date.Year.ToString().PadLeft(4, '0');
			ret += date.Month.ToString().PadLeft(2, '0');
			ret += date.Day.ToString().PadLeft(2, '0');
			ret += "-";
			ret += date.Hour.ToString().PadLeft(2, '0');
			ret += ":";
			ret += date.Minute.ToString().PadLeft(2, '0');
			ret += ".";
			ret += date.Second.ToString().PadLeft(2, '0');

			return ret;
		}
	}
}
