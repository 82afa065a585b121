// Stand-in for the Hydra SOAP service (namespace http://ralvilin.com/FenradexHydra) that the app's
// Hydra.cs client calls. It answers the SOAP 1.1 calls on HttpListener and keeps each database as
// its own SQLite file <database>.db in its data folder, made from schema.sql on first use.
// RequestAccount, Login and ResetPassword are a plain stand-in for a sign-in service: an account is
// only a recorded mail address, and no password is checked or sent.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Mono.Data.Sqlite;

namespace HydraService
{
	public class Server
	{
		const string Ns = "http://ralvilin.com/FenradexHydra";
		readonly HttpListener listener = new HttpListener();
		readonly string dataFolder;
		readonly object gate = new object();

		public Server(int port, string dataFolder)
		{
			this.dataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(this.dataFolder);
			listener.Prefixes.Add("http://*:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			string method = "", result;
			try {
				XElement call = XDocument.Load(context.Request.InputStream).Descendants()
					.First(e => e.Name.LocalName == "Body").Elements().First();
				method = call.Name.LocalName;
				Func<string, string> arg = name => (string)call.Elements().FirstOrDefault(e => e.Name.LocalName == name) ?? "";
				lock (gate)
					result = Call(method, arg);
			} catch (Exception e) {
				result = e.Message;
			}
			var body = new XElement(XName.Get(method + "Response", Ns), new XElement(XName.Get(method + "Result", Ns), result));
			XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
			var envelope = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
				new XElement(soap + "Body", body)));
			byte[] bytes = Encoding.UTF8.GetBytes(envelope.Declaration + envelope.ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		string Call(string method, Func<string, string> arg)
		{
			switch (method) {
				case "Ping":
					return "Ok";
				case "RunQuery":
					return Run(arg("database"), arg("query"));
				case "Load":
					return Rows(arg("database"), "select * from " + arg("table") + ";");
				case "LoadQuery":
					return Rows(arg("database"), arg("query"));
				case "RequestAccount":
					if (Known(arg("database"), arg("mail")))
						return "error: " + arg("mail") + " has an account";
					Run(arg("database"), "insert into accounts (mail, name, language) values (@mail, @name, @language);",
						"@mail", arg("mail"), "@name", arg("name"), "@language", arg("language"));
					return "Ok";
				case "Login":
				case "ResetPassword":
					return Known(arg("database"), arg("user")) ? "Ok" : "error: unknown account";
				default:
					return "error: unknown method " + method;
			}
		}

		bool Known(string database, string mail)
		{
			using (var connection = Open(database))
			using (var command = connection.CreateCommand()) {
				command.CommandText = "select count(*) from accounts where mail = @mail;";
				command.Parameters.AddWithValue("@mail", mail);
				return Convert.ToInt32(command.ExecuteScalar()) > 0;
			}
		}

		string Run(string database, string query, params string[] parameters)
		{
			try {
				using (var connection = Open(database))
				using (var command = connection.CreateCommand()) {
					command.CommandText = query;
					for (int i = 0; i + 1 < parameters.Length; i += 2)
						command.Parameters.AddWithValue(parameters[i], parameters[i + 1]);
					command.ExecuteNonQuery();
				}
				return "Ok";
			} catch (Exception e) {
				return e.Message;
			}
		}

		/// <summary>The rows in the form Entries.LoadXml reads.</summary>
		string Rows(string database, string query)
		{
			var xml = new StringBuilder("<entries>");
			using (var connection = Open(database))
			using (var command = connection.CreateCommand()) {
				command.CommandText = query;
				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						xml.Append("<entry>");
						for (int i = 0; i < reader.FieldCount; i++) {
							string name = reader.GetName(i).ToLower();
							string value = reader[i].ToString().Replace("]]>", "]]]]><![CDATA[>");
							xml.Append('<').Append(name).Append("><value><![CDATA[").Append(value)
								.Append("]]></value></").Append(name).Append('>');
						}
						xml.Append("</entry>");
					}
				}
			}
			return xml.Append("</entries>").ToString();
		}

		SqliteConnection Open(string database)
		{
			string file = Path.Combine(dataFolder, database + ".db");
			bool create = !File.Exists(file) || new FileInfo(file).Length == 0;
			var connection = new SqliteConnection("Data Source=" + file);
			connection.Open();
			if (create)
				using (var command = connection.CreateCommand()) {
					command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
					command.ExecuteNonQuery();
				}
			return connection;
		}

		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			string data = args.Length > 1 ? args[1] : "hydra-data";
			var server = new Server(port, data);
			server.Start();
			Console.WriteLine("Hydra stand-in on port " + port + ", data in " + Path.GetFullPath(data));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
