/*
 * Reads and writes rows held as key/value records, either through a web-service proxy or in a
 * local SQLite file. Connection forwards calls to the Hydra proxy and turns exceptions into
 * strings or false. Entry holds one row in a Hashtable keyed by upper-cased names and builds
 * UPDATE, INSERT and DELETE text, sent either to the service or to a .db file under
 * Utils.DefaultPath. Entries is a list of Entry rows that fills itself from the service's XML
 * reply or from a SQLite reader, and sorts by string comparison of key fields. Before any remote
 * call, StartHttpService rebuilds the proxy with the current Url, and Entry.RunQuery and
 * Entries.Load do this on every call.
 */
using System;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Collections;

using Mono.Data.Sqlite;
using System.Data;



namespace RalviLin.Mobile
{
	/// <summary>
	/// Wraps the Hydra proxy so that every call returns a string or bool; no exception reaches the
	/// caller.
	/// </summary>
	public class Connection
	{		
		private string database = "sampledb";
		private string url = "http://localhost";
		/// <summary>
		/// Created here so calls work before StartHttpService, but this instance keeps the proxy's
		/// default Url until StartHttpService replaces it with one pointed at url.
		/// </summary>
		private RalviLin.Mobile.Hydra.Hydra hydra = new RalviLin.Mobile.Hydra.Hydra();
		/// <summary>
		/// Holds the full exception text of the last failing Load or LoadQuery. Both reset it to
		/// empty on entry; the other methods never touch it.
		/// </summary>
		private string error = "";
		
		public Connection ()
		{
		}
		
		public string Url
		{
		    get { return this.url; }
		    set { this.url = value; }
		}
		
		public string Database
		{
		    get { return this.database; }
		    set { this.database = value; }
		}

		public string Error
		{
		    get { return this.error; }
		}
		
		/// <summary>
		/// Returns the service's reply, or "" on any exception with the text kept in Error.
		/// Entries.Load reads Error after such an empty reply fails to parse.
		/// </summary>
		public string Load (string database, string table)
		{
			error = "";
			try{
		    	return hydra.Load (database, table);
			}catch(Exception e){
		    	error = e.ToString();
		    	return "";
			}
		}
		
		public string LoadQuery (string database, string query)
		{
			error = "";
			try{
		    	return hydra.LoadQuery (database, query);
			}catch(Exception e){
				error = e.ToString();
				return "";
			}
		}
		
		/// <summary>
		/// Unlike Load, this does not set Error: the returned string is either the service reply or
		/// the exception text itself.
		/// </summary>
		public string RunQuery (string database, string query)
		{
			try{
		    	return hydra.RunQuery (database, query);
			}catch(Exception e){
				return e.ToString();
			}
		}
		
		/// <summary>
		/// Any exception collapses to the literal "error" and its details are dropped; Login and
		/// RequestAccount follow the same pattern.
		/// </summary>
		public string ResetPassword(string database, string email, string language)
		{
			try
			{
		    	return (hydra.ResetPassword(database, email, language));
			}
			catch (Exception)
			{
			    return "error";
			}
		}
		
		public string Login(string database, string email, string pwd)
		{
			try
			{
		    	return hydra.Login (database, email, pwd);
			}
			catch (Exception)
			{
			    return "error";
			}
		}
		
		public string RequestAccount(string database, string name, string email, string language)
		{
			try
			{
		    	return (hydra.RequestAccount(database, name, email, language));
			}
			catch (Exception)
			{
			    return "error";
			}
		}
				
		/// <summary>
		/// True only when the service answers exactly "Ok" (case-sensitive). Any other reply, or
		/// any exception such as an unreachable host, gives false.
		/// </summary>
		public bool Ping()
		{
			try{
		    	return hydra.Ping().Equals("Ok");
			}catch(Exception){
				return false;
			}
		}
		
		/*
		 * This function initializes the web reference to the Hydra Server.
		 */
		public void StartHttpService()
		{
			// On Windows NT platforms this installs a callback that accepts a server certificate
			// only when there are no SSL policy errors. ServicePointManager is process-wide, so
			// the callback applies to every HTTPS request in the process.
			if (System.Environment.OSVersion.Platform == PlatformID.Win32NT) {
				System.Net.ServicePointManager.ServerCertificateValidationCallback =
				delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate a,
				          System.Security.Cryptography.X509Certificates.X509Chain b,
				          System.Net.Security.SslPolicyErrors c)
					{
			    		return c == System.Net.Security.SslPolicyErrors.None;
					};
			}
			
			// A new proxy is built on each call, so cookies held in the previous proxy's
			// container, such as a login session, do not carry over.
			hydra = new RalviLin.Mobile.Hydra.Hydra();
			hydra.Url = url;
			hydra.CookieContainer = new System.Net.CookieContainer ();
		}
	}
						
	/// <summary>
	/// One record stored as a Hashtable from upper-cased field names to string, int or decimal
	/// values. Every getter and setter upper-cases the key, so field names are case-insensitive.
	/// </summary>
	[Serializable]
	public class Entry
	{
		/// <summary>
		/// Each *SQLite method assigns a new connection here, opens it, and closes it again in its
		/// finally block.
		/// </summary>
		private SqliteConnection sqlConnection;
		/// <summary>
		/// Entries.New replaces this with the owning list's connection, so all rows of one Entries
		/// share one proxy.
		/// </summary>
		private Connection conn = new Connection();
		private Hashtable fields = new Hashtable();
		private string sortKey = "Id";
		
		public Entry ()
		{
		}
		
		public Entry (string xml)
		{
			LoadXml (xml);
		}
	
		/// <summary>
		/// Copies only the named fields, under upper-cased keys and always as strings via GetValue,
		/// so a field missing from copy becomes "" instead of being absent. A null copy gives an
		/// empty entry.
		/// </summary>
		public Entry (Entry copy, string[] flds)
		{
			fields = new Hashtable ();
		
			if (copy != null)
			{
				for (int i = 0; i < flds.Length; i++)
				{
					fields [flds[i].ToUpper()] = copy.GetValue (flds [i]);
				}
			}
		}
		

		
		public Connection Connection
		{
		    get { return this.conn; }
		    set { this.conn = value; }
		}

		public string SortKey
		{
		    get { return this.sortKey; }
		    set { this.sortKey = value; }
		}
		
		/// <summary>
		/// Returns a snapshot of the stored upper-cased key names in Hashtable order, which is
		/// neither insertion order nor column order.
		/// </summary>
		public string[] Fields
		{
		    get 
			{
            	String[] keys = new String[fields.Keys.Count];
            	fields.Keys.CopyTo (keys,0);
            	return keys;		    
			}
		}
		
		/// <summary>
		/// Returns the raw stored object. A missing key gives defa, and so does a null key, because
		/// its ToUpper throws inside the try.
		/// </summary>
		public object GetValue (string key, object defa)
		{
			try
			{
				object ret = fields[key.ToUpper()];
				if (ret == null) return defa;
				
				return ret;
				
			}catch (Exception)
			{
				return defa;
			}
		}
		
		public string GetValue (string key)
		{
		    return GetStringValue (key, "");
		}
		
		/// <summary>
		/// Strings come back unchanged, ints go through Convert.ToString, and decimals or other
		/// types go through ToString, which follows the current culture. A missing key returns
		/// defa.
		/// </summary>
		public string GetStringValue (string key, string defa)
		{
			try
			{
				object ret = fields[key.ToUpper()];
				if (ret == null) return defa;
				if (ret is string) return (string) ret;
				if (ret is int) return Convert.ToString((int) ret);
				
				return ret.ToString();
				
			}catch (Exception)
			{
				return defa;
			}
		}
		
		public string GetStringValue (string key)
		{
	    	return GetStringValue (key, "");
		}

		public int GetIntValue (string key, int defa)
		{
			try
			{
				// A stored string is parsed by Utils.GetInteger, with defa as the fallback.
				// Anything else must unbox as int, so a stored decimal or a missing key throws and
				// the catch returns defa.
				if (fields[key.ToUpper()] is string) return Utils.GetInteger ((string) fields[key.ToUpper()], defa);
				int ret = (int) fields[key.ToUpper()];
				return ret;
				
			}catch (Exception)
			{
				return defa;
			}
		}
		
		public int GetIntValue (string key)
		{
	    	return GetIntValue (key, 0);
		}

		/// <summary>
		/// Returns decimal. A stored string goes through Utils.GetDecimal and a boxed decimal is
		/// unboxed. A boxed int throws on the unboxing, so after SetValue("qty", 3) this returns
		/// defa rather than 3.
		/// </summary>
		public decimal GetDoubleValue (string key, decimal defa)
		{
			try
			{
				if (fields[key.ToUpper()] is string) return Utils.GetDecimal ((string) fields[key.ToUpper()], defa);
				decimal ret = (decimal) fields[key.ToUpper()];
				return ret;
				
			}catch (Exception)
			{
				return defa;
			}
		}
		
		public decimal GetDoubleValue (string key)
		{
	    	return GetDoubleValue (key, 0);
		}

		public string GetDateValue (string key, string defa)
		{
			try
			{
				// Values set through SetValue(DateTime) are yyyyMMdd strings. A stored int or
				// decimal makes the cast throw and returns defa; a missing key returns defa
				// through ??.
				string ret = (string) fields[key.ToUpper()];
				return ret ?? defa;
				
			}catch (Exception)
			{
				return defa;
			}
		}
		
		public string GetDateValue (string key)
		{
	    	return GetDateValue (key, "");
		}

		public void SetValue (string key, string value)
		{
			// Null is stored as "" so that string reads and the XML output never meet null.
			if (value == null) value = "";
			key = key.ToUpper();
			fields [key] = value;
		}

		public void SetValue (string key, int value)
		{
			key = key.ToUpper();
			fields [key] = value;
		}

		public void SetValue (string key, DateTime value)
		{
			key = key.ToUpper();
			// The month and day are padded to two digits with no separators, so month 3 and day 5
			// become "03" and "05" after the year digits. The year itself is not padded.
			string d = "" + value.Year + value.Month.ToString().PadLeft(2,'0') + value.Day.ToString().PadLeft(2,'0');
			fields [key] = d;
		}

		public void SetValue (string key, decimal value)
		{
			
			key = key.ToUpper();
		
			fields [key] = value;
		}
		
		public string Update (string database, string table, string key, string field)
		{
			string[] flds = {field};
			return Update (database, table, key, flds);
		}
		
		/// <summary>
		/// Builds "UPDATE table SET f1 = 'v1', f2 = 'v2' WHERE key = 'k'; " from this entry's own
		/// values, doubling single quotes through Escape. Table and field names are inserted
		/// unquoted. For example, field "name" holding it's and key "id" holding 7 give UPDATE t
		/// SET name = 'it''s' WHERE id = '7'; . The statement goes through RunQuery, so the service
		/// must answer the ping.
		/// </summary>
		public string Update (string database, string table, string key, string[] fields)
		{
			try
			{
				if (!table.Equals ("") && !key.Equals (""))
				{
					string query = "UPDATE " + table + " SET ";
					
					for (int f = 0; f < fields.Length; f++)
					{
						if (f > 0)
						{
							query += ", ";
						}
					
						query += fields[f] + " = '" + Escape (GetStringValue (fields [f])) + "'";
					}
					
					query += " WHERE " + key + " = '" + Escape (GetStringValue (key)) + "'; ";
					
					return RunQuery (database, query);
				}
				else
				{
					// "Error" is followed directly by the table name and an asterisk; callers that
					// compare against "Ok" treat this as failure.
					return "Error" + table + "*";
				}
			}catch (Exception e)
			{
				return e.ToString ();
			}
		}
		
		/// <summary>
		/// Sets the connection's database, rebuilds the proxy and pings before sending, so every
		/// statement costs an extra round trip. An empty query and a failed ping both return "error
		/// ping".
		/// </summary>
		public string RunQuery(string database, string query)
		{
			try
			{
				if (!query.Equals (""))
				{
					conn.Database = database;
					conn.StartHttpService ();
					if (conn.Ping ())
				    	return conn.RunQuery (database, query);
				}
				
				return "error ping";
			}catch (Exception e)
			{
				return e.ToString ();
			}
	    }
		
		public string AddUnique (string database, string table, string key)
		{
			try
			{
				if (!database.Equals (""))
				{
					database.Equals (conn.Database);
				}
				if (!table.Equals ("") && !key.Equals (""))
				{
		    		return "Ok";
				}
				
				return "Error";
			}catch (Exception e)
			{
				return e.ToString();
			}
		}
		
		/// <summary>
		/// Lists key first with the passed value, then every other stored field in Hashtable order
		/// as a lower-cased column with a quoted, escaped value. A stored field equal to key
		/// (ignoring case) is skipped so the column is not listed twice. For example, key "Id" with
		/// value "5" and fields {ID, NAME=a} give INSERT INTO t  (id, name ) VALUES ( '5', 'a'); .
		/// </summary>
		public string AddNew (string database, string table, string key, string value)
		{
			try
			{
				if (!database.Equals (""))
				{
					database.Equals (conn.Database);
				}
				if (!table.Equals ("") && !key.Equals (""))
				{
					key = key.ToLower();
					
					string query = "INSERT INTO " + table + "  (";
					
					string names = key;
					string values = "'" + Escape (value) + "'";
					
					string fld = "";
					foreach (string field in fields.Keys)
					{
						fld = field;
						fld = fld.ToLower ();
						if (!key.Equals (fld))
						{
							names += ", " + fld;
							values += ", '" + Escape (GetStringValue (fld)) + "'";
						}
					}
					
					query += names + " ) VALUES ( " + values + "); ";
						
					return RunQuery (database, query);
				}
				
				return "Error";
			}catch (Exception e)
			{
				return "AddNew: " + e.ToString();
			}
		}
		
		/// <summary>
		/// Opens &lt;database&gt;.db under Utils.DefaultPath. A null or empty key deletes every row
		/// of the table; otherwise it deletes the rows whose key column equals value, with quotes
		/// doubled. Returns "Ok", "Error" when table is empty, or the exception text.
		/// </summary>
		public string DeleteSQLite (string database, string table, string key, string value)
		{
			SqliteCommand ctCommand = null;
			try
			{
				if (!table.Equals (""))
				{							 
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					sqlConnection = new SqliteConnection ("Data Source=" + filename);
						
					sqlConnection.Open ();
					ctCommand = sqlConnection.CreateCommand ();
					
					string query = "DELETE FROM " + table;
					
					if (string.IsNullOrEmpty (key)){
						query += ";";
					}else{
						query += " WHERE " + key + " = '" + Escape (value) + "'; ";
					}
					
					ctCommand.CommandText = query;

					SqliteDataReader dr1 = ctCommand.ExecuteReader ();
					dr1.Close ();
					dr1 = null;
						
					ctCommand.Dispose ();
					ctCommand = null;
				
					sqlConnection.Close ();

	    			return "Ok";
				}
				
				return "Error";
			}catch (Exception e)
			{
				return e.ToString();
			}finally
			{
				// Runs on success and on failure, so an exception thrown after Open still releases
				// the command and closes the file connection.
				if (ctCommand != null) ctCommand.Dispose ();
				if (sqlConnection != null) sqlConnection.Close ();
			}
	    }
		
		/// <summary>
		/// Builds the same INSERT as AddNew (key column first with value, then every other stored
		/// field) but runs it directly on the local .db file. A constraint violation comes back as
		/// exception text prefixed with "AddNew: ".
		/// </summary>
		public string AddNewSQLite (string database, string table, string key, string value)
		{
			SqliteCommand ctCommand = null;
			try
			{
				if (!table.Equals ("") && !key.Equals (""))
				{		
					key = key.ToLower();
					
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					sqlConnection = new SqliteConnection ("Data Source=" + filename);
						
					sqlConnection.Open ();
					ctCommand = sqlConnection.CreateCommand ();
					
					string query = "INSERT INTO " + table + "  (";
					
					string names = key;
					string values = "'" + Escape (value) + "'";
					
					foreach (DictionaryEntry field in fields)
					{
						if (!key.Equals (field.Key.ToString().ToLower()))
						{
							names += ", " + field.Key.ToString().ToLower();
							values += ", '" + Escape (GetStringValue (field.Key.ToString())) + "'";
						}
					}
					
					query += names + " ) VALUES ( " + values + "); ";
					
					ctCommand.CommandText = query;

					SqliteDataReader dr1 = ctCommand.ExecuteReader ();
					int a = dr1.RecordsAffected;
					dr1.Close ();
					dr1 = null;
						
					ctCommand.Dispose ();
					
					sqlConnection.Close ();

	    			return "Ok";
				}
				
				return "Error";
			}catch (Exception e)
			{
				return "AddNew: " + e.ToString();
			}finally
			{
				if (ctCommand != null) ctCommand.Dispose ();
				if (sqlConnection != null) sqlConnection.Close ();
			}
		}
		
		
		public string UpdateSQLite (string database, string table, string key, string field)
		{
			string[] flds = {field};
			return UpdateSQLite (database, table, key, flds);
		}
		
		/// <summary>
		/// Builds the same UPDATE text as Update but runs it on the local file. It returns "Ok"
		/// whether or not any row matched the key value.
		/// </summary>
		public string UpdateSQLite (string database, string table, string key, string[] fields)
		{
			SqliteCommand ctCommand = null;
			try
			{
				if (!table.Equals ("") && !key.Equals (""))
				{
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					sqlConnection = new SqliteConnection ("Data Source=" + filename);
						
					sqlConnection.Open ();
					ctCommand = sqlConnection.CreateCommand ();
				
					string query = "UPDATE " + table + " SET ";
					
					for (int f = 0; f < fields.Length; f++)
					{
						if (f > 0)
						{
							query += ", ";
						}
					
						query += fields[f] + " = '" + Escape (GetStringValue (fields [f])) + "'";
					}
					
					query += " WHERE " + key + " = '" + Escape (GetStringValue (key)) + "'; ";
					
					ctCommand.CommandText = query;

					SqliteDataReader dr1 = ctCommand.ExecuteReader ();
					dr1.Close ();
					dr1 = null;
						
					ctCommand.Dispose ();
					ctCommand = null;
					
					sqlConnection.Close ();

	    			return "Ok";
				}
				else
				{
					// Unlike Update, this error text has a colon and a space after "Error".
					return "Error: " + table + "*";
				}
			}catch (Exception e)
			{
				return e.ToString ();
			}finally
			{
				if (ctCommand != null) ctCommand.Dispose ();
				if (sqlConnection != null) sqlConnection.Close ();
			}
		}
		
		/// <summary>
		/// Deletes the rows whose key column equals this entry's own value for key, and has no
		/// delete-all case. An empty or null key produces " WHERE  = ''", which SQLite rejects, so
		/// the exception text is returned.
		/// </summary>
		public string DeleteSQLite (string database, string table, string key)
		{
			SqliteCommand ctCommand = null;
			try
			{
				if (!table.Equals (""))
				{							 
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					sqlConnection = new SqliteConnection ("Data Source=" + filename);
						
					sqlConnection.Open ();
					ctCommand = sqlConnection.CreateCommand ();
					
					string query = "DELETE FROM " + table;
					query += " WHERE " + key + " = '" + Escape (GetStringValue (key)) + "'; ";
					
					ctCommand.CommandText = query;

					SqliteDataReader dr1 = ctCommand.ExecuteReader ();
					dr1.Close ();
					dr1 = null;
						
					ctCommand.Dispose ();
					ctCommand = null;
				
					sqlConnection.Close ();

	    			return "Ok";
				}
				
				return "Error";
			}catch (Exception e)
			{
				return e.ToString();
			}finally
			{
				if (ctCommand != null) ctCommand.Dispose ();
				if (sqlConnection != null) sqlConnection.Close ();
			}
	    }

		/// <summary>
		/// Doubles each single quote, which is how SQL writes a quote inside '...'; for example
		/// it's becomes it''s. Null becomes "" so callers can concatenate without checks.
		/// </summary>
		private string Escape (string value)
		{
			if (value == null) return "";
			return value.Replace ("'", "''");
		}
		
		/// <summary>
		/// Emits one element per field, named by the lower-cased key, with no outer wrapper;
		/// Entries.Xml adds &lt;entry&gt;. Text that passes isLDIFSafe goes into a CDATA
		/// &lt;value&gt;, and any "]]&gt;" is split across two sections so the CDATA is not closed
		/// early: a]]&gt;b becomes a]]]]&gt;&lt;![CDATA[&gt;b. Other text is UTF-8 base64 inside
		/// &lt;base64value&gt;.
		/// </summary>
		public string Xml
		{
		    get 
			{
            	String xmlData = "";
            	foreach (string field in fields.Keys)
            	{
            		xmlData += "<" + field.ToLower () + ">";
					
					string t = GetStringValue (field, "");
					if (isLDIFSafe (t)) {
						xmlData += "<value><![CDATA[";
						xmlData += t.Replace ("]]>","]]]]><![CDATA[>");
						xmlData += "]]></value>";
					}else{
						xmlData += "<base64value><![CDATA[";
						xmlData += Encode (t);
						xmlData += "]]></base64value>";
					}
					
            		xmlData += "</" + field.ToLower () + ">";
            	}
            	return xmlData;		    
			}
		}
		
		/// <summary>
		/// Discards all current fields first, so a parse failure leaves the entry empty. Input that
		/// does not start with &lt;entry&gt; after trimming is wrapped in one, which lets Entries
		/// pass in the inner XML of each element. With XmlResolver set to null, no external
		/// resources are fetched while parsing.
		/// </summary>
		public string LoadXml (string xml)
		{
			fields = new Hashtable ();
			
			try
			{
				XmlDocument doc = new XmlDocument ();
				doc.XmlResolver = null;
				if (xml.Trim().IndexOf ("<entry>") != 0)
				{
					doc.LoadXml ("<entry>" + xml + "</entry>");
				}
				else
				{
					doc.LoadXml (xml);
				}
				XmlNodeList lst = doc.ChildNodes;

				foreach (XmlNode subNode in lst)
				{
					if (subNode.Name.Equals ("entry"))
					{
						return buildEntryFromXML (subNode);
					}
				}

			}catch (Exception)
			{
				return "Error";
			}
			
			return "Error";
		}
		
		/// <summary>
		/// Each child element becomes one field with its name upper-cased. If an element name
		/// appears twice, the later value overwrites the earlier one. Always returns "Ok"; failures
		/// surface as exceptions caught in LoadXml.
		/// </summary>
		private string buildEntryFromXML (XmlNode doc)
		{
			XmlNodeList lst = doc.ChildNodes;
			
			foreach (XmlNode subNode in lst)
			{
				string f = subNode.Name.ToUpper ();
				string value = parseValueFromXML (subNode);
				fields [f] = value;
			}
				
			return "Ok";
		}
		
		/// <summary>
		/// Tests the UTF-8 bytes. Every non-ASCII character encodes to bytes of 128 or more, which
		/// turn negative as sbyte, so such text always goes to base64.
		/// </summary>
		private bool isLDIFSafe (string str)
		{	
			try {
				Encoding utf = Encoding.GetEncoding ("utf-8");
				byte[] b = utf.GetBytes (str);
				sbyte[] s = toSBytes(b);
				return isLDIFSafe (s);
			}catch(IOException) {
				throw new System.SystemException ("UTF-8 String encoding not supported by JVM");
			}
		}
		
		private sbyte[] toSBytes (byte[] byteArray)
		{
			sbyte[] sbytes = new sbyte[byteArray.Length];
		    for (int i = 0; i < byteArray.Length; i++)
		    {
	    		sbytes[i] = (sbyte) byteArray[i];
		    }
		    return sbytes;
		}
		
		/// <summary>
		/// The first byte may not be NUL, LF, CR, space, colon or '&lt;'; no byte may be NUL, LF,
		/// CR or negative; and the last byte may not be a space. An empty array counts as safe. For
		/// example, "a b" passes while " ab", "ab " and "x\ny" fail.
		/// </summary>
		private bool isLDIFSafe( sbyte[] bytes ) 
		{
			int len = bytes.Length;
		    if ( len > 0 ) {
		    	int c = bytes[0];
				switch (c) {
				    case '\0':
				    case '\n':
				    case '\r':
				    case ' ':
				    case ':':
				    case '<':
						return false;
				    default:
						if (c < 0)
							return false;
						break;
				}

		      	if( bytes[len-1] == ' ' ) {
		        	return false;
		      	}

		      	if ( len > 1 ) {
			        for ( int i = 1; i < bytes.Length; i++ ) {
				        c = bytes[i];
			          	switch (c) {
					        case '\0':
					        case '\n':
					        case '\r':
					          	return false;
					        default:
								if (c < 0)
								return false;
								break;
			          	}
			        }
		      	}
		    }
		    return true;
		}

		private string Encode (string str)
		{
			byte[] encData_byte = System.Text.Encoding.UTF8.GetBytes (str);
			return Convert.ToBase64String(encData_byte);
			
		}

		/// <summary>
		/// Reverses Encode. Invalid base64 throws FormatException, which reaches Entry.LoadXml's
		/// catch and becomes "Error".
		/// </summary>
		private string Decode (string str)
		{
			byte[] encData_byte = Convert.FromBase64String(str);
			return System.Text.Encoding.UTF8.GetString (encData_byte);
		}
		
		/// <summary>
		/// Visits every child, and the last child decides the result: a child that is neither
		/// &lt;value&gt; nor &lt;base64value&gt; resets it to "". InnerText joins adjacent CDATA
		/// sections, which undoes the "]]&gt;" split made by Xml.
		/// </summary>
		private string parseValueFromXML (XmlNode doc)
		{
			string v = "";
			
			XmlNodeList lst = doc.ChildNodes;
			
			foreach (XmlNode subNode in lst)
			{
				string value = "";
				if (subNode.Name.Equals ("value"))
				{						
					value = subNode.InnerText;
				}else if (subNode.Name.Equals ("base64value"))
				{
					value = Decode (subNode.InnerText);
				}
				
				v = value;
			}
				
			return v;
		}
	}
	
	/// <summary>
	/// A list of Entry rows that also remembers where they came from (database, table or query), so
	/// ReLoad and ReLoadSQLite can repeat the same load. Rows created through New share this list's
	/// Connection.
	/// </summary>
	public class Entries : List<Entry>
	{
		private SqliteConnection sqlConnection;
		private Connection conn = new Connection ();
		/// <summary>
		/// Used by Load(database, table), LoadSQLite(database, table) and the ReLoad methods. Sort
		/// replaces it whenever it is given a non-null array.
		/// </summary>
		private string[] sortKey = {"Id"};
		private string sortOrder = "";
		private string table = "";
		private string database = "";
		private string query = "";
		/// <summary>
		/// Set by Load and LoadSQLite: empty on success, otherwise "error ping", "Error " plus the
		/// connection's error, or exception text.
		/// </summary>
		private string error = "";
	
		public Entries ()
		{
		}

		public Connection Connection
		{
		    get { return this.conn; }
		    set { this.conn = value; }
		}
	
		public string Error
		{
		    get { return this.error; }
		}
		
		public string[] SortKey
		{
		    get { return this.sortKey; }
		    set { this.sortKey = value; }
		}

		public string SortOrder
		{
		    get { return this.sortOrder; }
		    set { this.sortOrder = value; }
		}
		
		public string Table
		{
		    get { return this.table; }
		    set { this.table = value; }
		}

		public string Database
		{
		    get { return this.database; }
		    set { this.database = value; }
		}

		public string Query
		{
		    get { return this.query; }
		    set { this.query = value; }
		}
	
		/// <summary>
		/// Neither clears the list nor sorts, so a second call appends another copy of the rows.
		/// The table field is left as it is, but it is ignored because query is non-empty.
		/// </summary>
		public void LoadQuerySQLite (string database, string query)
		{
			this.database = database;
			this.query = query;
			LoadSQLite();
		}
		
		public void LoadQuery (string database, string query)
		{
			this.database = database;
			this.query = query;
			Load ();
		}
			
		/// <summary>
		/// Clears query so that LoadSQLite selects the whole table, then sorts by the current
		/// sortKey. Existing rows are kept; ReLoadSQLite refreshes instead of appending.
		/// </summary>
		public void LoadSQLite (string database, string table)
		{
			this.table = table;
			this.query = "";
			this.database = database;
			LoadSQLite ();
			Sort (sortKey);
		}
		
		
		
		/// <summary>
		/// Behaves like Entry's four-argument DeleteSQLite, with the quote doubling written inline.
		/// It does not remove any rows from this list.
		/// </summary>
		public string DeleteSQLite (string database, string table, string key, string value)
		{
			SqliteCommand ctCommand = null;
			try
			{
				if (!table.Equals (""))
				{			 
					
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					sqlConnection = new SqliteConnection ("Data Source=" + filename);
					
					sqlConnection.Open ();
					ctCommand = sqlConnection.CreateCommand ();
				
					string query = "DELETE FROM " + table;
					
					if (string.IsNullOrEmpty (key)){
						query += ";";
					}else{
						query += " WHERE " + key + " = '" + (value ?? "").Replace ("'", "''") + "'; ";
					}
					
					ctCommand.CommandText = query;

					SqliteDataReader dr1 = ctCommand.ExecuteReader ();
					dr1.Close ();
					dr1 = null;
						
					ctCommand.Dispose ();
					ctCommand = null;
				
					sqlConnection.Close ();

	    			return "Ok";
				}
				
				return "Error";
			}catch (Exception e)
			{
				return e.ToString();
			}finally
			{
				if (ctCommand != null) ctCommand.Dispose ();
				if (sqlConnection != null) sqlConnection.Close ();
			}
	    }
		
		
		
		
		/// <summary>
		/// Runs any statement on the local file and discards its results. "Ok" means only that it
		/// ran without an exception; a null query returns the exception text.
		/// </summary>
		public string RunQuerySQLite(string database, string query)
	    {
			SqliteCommand ctCommand = null;
			try
			{
				if (!query.Equals (""))
				{		
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					
					sqlConnection = new SqliteConnection ("Data Source=" + filename);
						
					sqlConnection.Open ();
					ctCommand = sqlConnection.CreateCommand ();
				
					ctCommand.CommandText = query;

					SqliteDataReader dr1 = ctCommand.ExecuteReader ();
					dr1.Close ();
					dr1 = null;
						
					ctCommand.Dispose ();
					ctCommand = null;
				
					sqlConnection.Close ();

	    			return "Ok";
				}
				
				return "Error";
			}catch (Exception e)
			{
				return e.ToString();
			}finally
			{
				if (ctCommand != null) ctCommand.Dispose ();
				if (sqlConnection != null) sqlConnection.Close ();
			}
	    }
		
		public void Load (string database, string table)
		{
			this.table = table;
			this.query = "";
			this.database = database;
			Load ();
			Sort (sortKey);
		}
		
		/// <summary>
		/// Each reader row becomes a new Entry added through New. Every column is stored as
		/// Data[i].ToString() under its upper-cased name, so NULL becomes "" and numbers become
		/// text. The using blocks close the reader, command and connection even when a row fails.
		/// Errors go to Error instead of being thrown, and rows read before a failure stay in the
		/// list.
		/// </summary>
		public void LoadSQLite ()
		{
			error = "";
			
			try
			{
				// This only records the name on the shared Connection; no remote call is made.
				if (!database.Equals ("") && !database.Equals (this.Connection.Database))
				{
					this.Connection.Database = database;
				}
				
				if (!table.Equals ("") || !query.Equals (""))
				{
					string filename = Path.Combine(Utils.DefaultPath, database + ".db");
					using (sqlConnection = new SqliteConnection ("Data Source=" + filename))
					using (SqliteCommand cmd = sqlConnection.CreateCommand())
					{
						sqlConnection.Open ();
						
						if (query.Equals (""))
						{
							cmd.CommandText = "select * from " + table + ";";
						}else{
							cmd.CommandText = query;
						}
						
						using (SqliteDataReader Data = cmd.ExecuteReader())
						{
							while (Data.Read())
							{
								Entry entry = New ();
															
								for (int i = 0; i < Data.FieldCount; i++)
								{
									entry.SetValue (Data.GetName (i), Data[i].ToString ());
								}
							}
						}
					}
				}
			}catch (Exception e)
			{
				error = e.ToString ();
			}
		}
		
		/// <summary>
		/// Remote counterpart of LoadSQLite: rebuilds the proxy, pings, then appends rows parsed
		/// from the service's XML reply. An empty reply from a caught exception fails to parse, so
		/// Error becomes "Error " plus that exception text. A non-empty but malformed reply gives
		/// just "Error ". With both table and query empty, nothing happens and Error stays "".
		/// </summary>
		public void Load ()
		{
			error = "";
			
			try
			{
				if (!database.Equals ("") && !database.Equals (this.Connection.Database))
				{
					this.Connection.Database = database;
				}
				
				if (!table.Equals ("") || !query.Equals (""))
				{
					this.Connection.StartHttpService ();
					if (this.Connection.Ping ())
					{
						if (query.Equals (""))
						{
		    				if (!LoadXml (this.Connection.Load (database, table)).Equals ("Ok"))
								error = "Error " + this.Connection.Error;
						}
						else
						{
		    				if (!LoadXml (this.Connection.LoadQuery (database, query)).Equals ("Ok"))
								error = "Error " + this.Connection.Error;
						}
					}
					else
					{
						error = "error ping";
					}
				}
			}catch (Exception e)
			{
				error = e.ToString ();
			}
		}
		
		/// <summary>
		/// Clears first so the reload replaces the rows instead of appending, then re-sorts by the
		/// stored sortKey.
		/// </summary>
		public void ReLoadSQLite ()
		{
			Clear ();
			LoadSQLite();
			Sort (sortKey);
		}
		
		public void ReLoad ()
		{
			Clear ();
			Load ();
			Sort (sortKey);
		}
			
		/// <summary>
		/// this[Count - 1] is the entry just added, returned so the caller can fill it in.
		/// </summary>
		public Entry New ()
		{
			Entry entry = new Entry ();
			entry.Connection = this.Connection;
			Add (entry);
			return this[Count - 1];
		}
		
		public Entry New (string xml)
		{
			Entry entry = new Entry (xml);
			entry.Connection = this.Connection;
			Add (entry);
			return this[Count - 1];
		}
		
		public Entry New (Entry copy, string[] flds)
		{
			Entry entry = new Entry (copy, flds);
			entry.Connection = this.Connection;
			Add (entry);
			return this[Count - 1];
		}
		
		public void Sort (string sortKey)
		{
			string[] s = {sortKey};
			Sort (s);
		}
		
		/// <summary>
		/// A null argument keeps the current key list. Keys are compared as culture-sensitive
		/// strings, so Ids "10" and "9" sort with "10" first. List.Sort is not stable, so rows
		/// equal on every key may change order.
		/// </summary>
		public void Sort (string[] sortKey)
		{
			if (sortKey != null)
			{
				this.sortKey = sortKey;
			}
			
			if (this.sortKey != null)
			{
				Sorter sort = new Sorter (this.sortKey);
				Sort(new Comparison<Entry> (sort.compareTo));
			}
		}
		
		/// <summary>
		/// Wraps each Entry.Xml in &lt;entry&gt; inside one &lt;entries&gt; root, the shape LoadXml
		/// reads back. An empty list gives "&lt;entries&gt;&lt;/entries&gt;".
		/// </summary>
		public string Xml
		{
		    get 
			{
            	String xmlData = "<entries>";
				
				for (int i = 0; i < Count; i++)
				{
					xmlData += "<entry>" + this[i].Xml + "</entry>";
				}
				
            	xmlData += "</entries>";
				
            	return xmlData;		    
			}
		
		}
	
		/// <summary>
		/// The document root must be &lt;entries&gt;; anything else returns "Error". Rows are
		/// appended to the existing ones.
		/// </summary>
		public string LoadXml(string xml)
		{
			try
			{
				XmlDocument dom = new XmlDocument ();
				dom.XmlResolver = null;
				dom.LoadXml (xml);
				XmlNodeList lst = dom.ChildNodes;

				foreach (XmlNode subNode in lst)
				{
					if (subNode.Name.Equals ("entries"))
					{
						return buildEntriesFromXML (subNode);
					}
				}
				
			}catch (Exception)
			{
				return "Error";
			}
			
			return "Error";

		}
		
		/// <summary>
		/// Every child of &lt;entries&gt; becomes a row, whatever its element name, by passing its
		/// InnerXml to New; Entry wraps it in &lt;entry&gt; again. A child that fails to parse
		/// still adds an empty Entry, because Entry.LoadXml reports failure only through its return
		/// value, which is ignored here.
		/// </summary>
		private string buildEntriesFromXML (XmlNode doc)
		{
			XmlNodeList lst = doc.ChildNodes;
			
			foreach (XmlNode subNode in lst)
			{
				New (subNode.InnerXml);
			}
				
			return "Ok";
		}
		
		private class Sorter
		{
			private string[] sortKey;
			public Sorter (string[] sortKey)
			{
				this.sortKey = sortKey;
			}
			
			/// <summary>
			/// Returns the first non-zero string comparison, taking the keys in order. Entries
			/// equal on every key give 0, and an empty key list treats all entries as equal.
			/// </summary>
			public int compareTo (Entry p1, Entry p2)
			{
				int diff = 0;
				for (int i = 0; i < sortKey.Length; i++)
				{
					diff = p1.GetStringValue (sortKey[i]).CompareTo (p2.GetStringValue (sortKey[i]));
					if (diff != 0)
					{
						return diff;
					}
				}
				
				return diff;
			}
			
			public int compareNumericTo (Entry p1, Entry p2)
			{
				for (int i = 0; i < sortKey.Length; i++)
				{
					if (p1.GetIntValue (sortKey[i]) > p2.GetIntValue (sortKey[i]))
					{
						return 1;
					}
					else if (p1.GetIntValue (sortKey[i]) != p2.GetIntValue (sortKey[i]))
					{
						return -1;
					}

				}
				
				return 0;
			}
		}
		
		
		private class CompareCustDataType : IComparer<Entry>
		{
		  private string key;
		  public CompareCustDataType (string key)
		  {
		    this.key = key;
		  }
		  public int Compare(Entry x, Entry y)
		  {
		    return x.GetStringValue (key).CompareTo (y.GetStringValue  (key));
		  }
		}


		/// <summary>
		/// Binary-searches with a probe entry holding only this field. The result is meaningful
		/// only when the list is already sorted by the same key and comparison, as Sort(key) does.
		/// It returns a match's index, or the bitwise complement of the insertion point: for Ids
		/// "1" and "3", Search("Id", "2") returns -2.
		/// </summary>
		public int Search (string key, string value)
		{
			Entry e = new Entry ();
			e.SetValue (key, value);
			CompareCustDataType compareCustDataType = new CompareCustDataType(key);
			return BinarySearch (e, compareCustDataType);
		}
	}
}
