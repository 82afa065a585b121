/*
 * Calls RalviLin.Mobile as another program would: Entries and Entry on local SQLite files and
 * through a Connection to a service, and their XML form. It also covers the Vault and DynVault
 * settings files, Glossary, Parameters, Utils and Network. Tests that change static settings put
 * them back in a finally block for the tests that follow.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using RalviLin.Mobile;
using Xunit;

/// <summary>RalviLin.Mobile's data, settings and text services, called as another program calls them.</summary>
public class MobileTests
{
	static string[] Column(Entries entries, string field)
	{
		return entries.Select(e => e.GetStringValue(field)).ToArray();
	}

	[Fact]
	public void EntriesAndEntryKeepALocalTable()
	{
		Phone.MakeDatabase("shop", "CREATE TABLE items (id TEXT, name TEXT, price TEXT); INSERT INTO items VALUES ('2', 'pear', '3'), ('1', 'apple', '2');");
		var items = new Entries();
		items.LoadSQLite("shop", "items");
		// Rows come back as 1, 2 although 2 was inserted first; Search returns the index of the
		// matching row.
		Assert.Equal(new[] { "1", "2" }, Column(items, "id"));
		Assert.Equal(1, items.Search("id", "2"));
		items.Sort(new[] { "price" });
		Assert.Equal(new[] { "apple", "pear" }, Column(items, "name"));
		Assert.Equal(1, items.Search("price", "3"));
		Assert.Equal(3, items[1].GetIntValue("price"));
		Assert.Equal(3m, items[1].GetDoubleValue("price"));
		// Counts this process's open file descriptors on Linux; an equal count after ReLoadSQLite
		// shows the reload leaves no handle open.
		int open = Directory.GetFiles("/proc/self/fd").Length;
		items.ReLoadSQLite();
		Assert.Equal(open, Directory.GetFiles("/proc/self/fd").Length);

		var plum = new Entry();
		plum.SetValue("name", "plum");
		Assert.Equal("Ok", plum.AddNewSQLite("shop", "items", "id", "3"));
		// The updates name id as the column to match, so the entry is given id 3 first.
		plum.SetValue("id", "3");
		plum.SetValue("price", "5");
		Assert.Equal("Ok", plum.UpdateSQLite("shop", "items", "id", "price"));
		plum.SetValue("name", "prune");
		plum.SetValue("price", "6");
		Assert.Equal("Ok", plum.UpdateSQLite("shop", "items", "id", new[] { "name", "price" }));
		var cheap = new Entries();
		// Prices are stored as text, so > '2' compares strings: '3' and '6' pass. The names are
		// sorted before comparing because the query sets no order.
		cheap.LoadQuerySQLite("shop", "select * from items where price > '2';");
		Assert.Equal(new[] { "pear", "prune" }, Column(cheap, "name").OrderBy(n => n));

		Assert.Equal("Ok", plum.DeleteSQLite("shop", "items", "id"));
		Assert.Equal("Ok", new Entry().DeleteSQLite("shop", "items", "name", "pear"));
		Assert.Equal("Ok", items.RunQuerySQLite("shop", "insert into items values ('9', 'fig', '1');"));
		items.ReLoadSQLite();
		// Fig (price 1) before apple (price 2) is the price order that Sort set, kept across the
		// reload.
		Assert.Equal(new[] { "fig", "apple" }, Column(items, "name"));
		Assert.Equal("Ok", items.DeleteSQLite("shop", "items", "id", "9"));
		items.ReLoadSQLite();
		Assert.Equal("apple", items.Single().GetStringValue("name"));
	}

	[Fact]
	public void EntriesMakeTheSameEntriesAgainFromTheirXml()
	{
		var entries = new Entries();
		Entry entry = entries.New();
		entry.SetValue("plain", "text");
		entry.SetValue("spaced", " leading");
		entry.SetValue("tag", "<b>");
		entry.SetValue("city", "Liège");

		var copy = new Entries();
		// A leading space, markup and a non-ASCII letter all survive a trip through XML, both from
		// the collection and from a single entry.
		Assert.Equal("Ok", copy.LoadXml(entries.Xml));
		var single = new Entry(entry.Xml);

		foreach (string field in new[] { "plain", "spaced", "tag", "city" }) {
			Assert.Equal(entry.GetStringValue(field), copy.Single().GetStringValue(field));
			Assert.Equal(entry.GetStringValue(field), single.GetStringValue(field));
		}
	}

	[Fact]
	public void ValuesThatAreNotSafeAsTextGoInBase64()
	{
		var entry = new Entry();
		entry.SetValue("plain", "text");
		entry.SetValue("spaced", " leading");
		entry.SetValue("city", "Liège");

		string xml = entry.Xml;

		Assert.Contains("<plain><value><![CDATA[text]]></value></plain>", xml);
		// Plain ASCII stays as CDATA inside value, while the leading space and the è go into
		// base64value as base64 of their UTF-8 bytes.
		Assert.Contains("<spaced><base64value><![CDATA[" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(" leading")) + "]]></base64value></spaced>", xml);
		Assert.Contains("<city><base64value>", xml);
	}

	[Fact]
	public void DataGoesToAndComesFromTheService()
	{
		using (var service = new Service()) {
			var connection = new Connection { Url = service.Url };
			connection.StartHttpService();
			Assert.True(connection.Ping());
			Assert.Equal("Ok", connection.RunQuery("shop", "create table items (id TEXT, name TEXT);"));

			// Entry and Entries given the Connection send adds, updates, queries and loads to the
			// service; Connection.Load itself returns the raw XML.
			var entry = new Entry { Connection = connection };
			entry.SetValue("name", "apple");
			Assert.Equal("Ok", entry.AddNew("shop", "items", "id", "1"));
			entry.SetValue("id", "1");
			entry.SetValue("name", "pear");
			Assert.Equal("Ok", entry.Update("shop", "items", "id", "name"));
			Assert.Equal("Ok", entry.RunQuery("shop", "insert into items values ('2', 'fig');"));

			var items = new Entries { Connection = connection };
			items.Load("shop", "items");
			Assert.Equal(new[] { "pear", "fig" }, Column(items, "name"));
			var fig = new Entries { Connection = connection };
			fig.LoadQuery("shop", "select * from items where id = '2';");
			Assert.Equal("fig", fig.Single().GetStringValue("name"));
			Assert.Contains("<name><value><![CDATA[pear]]></value></name>", connection.Load("shop", "items"));
			Assert.Contains("fig", connection.LoadQuery("shop", "select name from items;"));
			var missing = new Entries { Connection = connection };
			// A missing table does not throw; the failure shows as an Error text starting with
			// Error.
			missing.Load("shop", "nothing_here");
			Assert.StartsWith("Error", missing.Error);
		}
	}

	[Fact]
	public void AccountCallsReachTheService()
	{
		using (var service = new Service()) {
			var connection = new Connection { Url = service.Url };
			connection.StartHttpService();

			Assert.Equal("Ok", connection.RequestAccount("shop", "Jan", "jan@example.com", "nl"));
			Assert.Equal("Ok", connection.Login("shop", "jan@example.com", "secret"));
			Assert.Equal("Ok", connection.ResetPassword("shop", "jan@example.com", "nl"));
		}
	}

	[Fact]
	public void VaultHasDefaultsAndKeepsWhatIsSaved()
	{
		string old = Vault.Filename;
		try {
			Vault.Filename = Path.Combine(Phone.Home, "vault.cfg");
			File.Delete(Vault.Filename);
			Vault.Load();
			// With the file deleted, Load falls back to built-in url, database and version values;
			// a key with no default returns the one passed in.
			Assert.Equal("http://service.example/Hydra.asmx", Vault.GetStringValue("url"));
			Assert.Equal("database", Vault.GetStringValue("database"));
			Assert.Equal("1.0", Vault.GetStringValue("version"));
			Assert.Equal("none", Vault.GetStringValue("mail", "none"));

			// The key is set as Mail and read as mail, so keys ignore case, and Save followed by
			// Load keeps the value.
			Vault.SetValue("Mail", "jan@example.com");
			Vault.Save();
			Vault.Load();
			Assert.Equal("jan@example.com", Vault.GetStringValue("mail"));
		} finally {
			Vault.Filename = old;
			Vault.Load();
		}
	}

	[Fact]
	public void VaultSplitsALineAtItsFirstEqualsSign()
	{
		string old = Vault.Filename;
		try {
			Vault.Filename = Path.Combine(Phone.Home, "vault.cfg");
			// Only the first = splits a line, so Query gets a=b. A line with no = does not stop
			// Load, and 1,5 reads as 1.5.
			File.WriteAllText(Vault.Filename, "Query=a=b\nno equals sign\nrate=1,5\n");
			Vault.Load();
			Assert.Equal("a=b", Vault.GetStringValue("query"));
			Assert.Equal(1.5m, Vault.GetDecimalValue("rate", 0));
		} finally {
			Vault.Filename = old;
			Vault.Load();
		}
	}

	[Fact]
	public void DynVaultLoadsSavesAndClearsItsFile()
	{
		Directory.CreateDirectory(Phone.Home);
		string file = Path.Combine(Phone.Home, "dyn.cfg");
		// Each DynVault works on the file given to its constructor.
		var vault = new DynVault(file);
		vault.SetValue("Colour", "blue");
		vault.Save();

		var again = new DynVault(file);
		again.Load();
		Assert.Equal("blue", again.GetStringValue("colour"));
		// Clear deletes the file and forgets the values, so the default comes back.
		again.Clear();
		Assert.False(File.Exists(file));
		Assert.Equal("none", again.GetStringValue("colour", "none"));

		string other = Path.Combine(Phone.Home, "other.cfg");
		// A second DynVault on another file neither creates that file nor moves the first one's
		// target; the first one's Save still writes dyn.cfg.
		new DynVault(other);
		vault.Save();
		Assert.True(File.Exists(file));
		Assert.False(File.Exists(other));
	}

	[Fact]
	public void GlossaryAndParametersAnswerFromTheirTables()
	{
		// StartFresh wipes HOME, so it runs before MakeDatabase; with an empty database name,
		// Parameters answers with the default.
		var host = Phone.StartFresh();
		Phone.MakeDatabase("lookup", "CREATE TABLE glossary (id, q_en, a_en, q_nl, a_nl); INSERT INTO glossary VALUES ('cop', 'COP?', 'Heat out per power in', 'COP?', 'Warmte uit per stroom in');" +
			"CREATE TABLE parameters (id, val); INSERT INTO parameters VALUES ('rate', '1,5');");
		Glossary.Database = "lookup";
		Glossary.Language = "nl";
		Parameters.Database = "";
		Assert.Equal("none", Parameters.GetValue("rate", "none"));
		Parameters.Database = "lookup";

		// Glossary answers in its Language, here from a_nl, and an unknown id gives Undefined:
		// plus the id. Parameters keys ignore case, and 1,5 reads as 1.5.
		Assert.Equal("Warmte uit per stroom in", Glossary.GetValue("cop").Answer);
		Assert.Equal("Undefined: cap", Glossary.GetValue("cap").Question);
		Assert.Equal("1,5", Parameters.GetValue("Rate"));
		Assert.Equal(1.5m, Parameters.GetDecimalValue("rate"));
		// Display opens a dialog with the question, the answer and an Ok button on the top
		// activity, and ok closes it.
		Glossary.Display(host.Top, "cop");
		Assert.Contains("[dialog] \"COP?\" \"Warmte uit per stroom in\"  ok: \"Ok\"", host.Screen());
		Assert.DoesNotContain("[dialog]", host.Run("ok"));
	}

	[Fact]
	public void UtilsConvertsCountsAndStamps()
	{
		Assert.Equal(12, Utils.GetInteger("12"));
		Assert.Equal(5, Utils.GetInteger("twelve", 5));
		// Comma and dot both read as the decimal separator; text that is not a number gives the
		// default.
		Assert.Equal(3.5f, Utils.GetFloat("3,5"));
		Assert.Equal(12.75m, Utils.GetDecimal("12,75"));
		Assert.Equal(12.75m, Utils.GetDecimal("12.75"));
		Assert.Matches(@"^\d{8}:\d{6}$", Utils.TimeStamp);
		Assert.StartsWith(DateTime.UtcNow.ToString("yyyyMMdd"), Utils.TimeStamp);
	}

	[Fact]
	public void UtilsFormatRoundsAndSeparates()
	{
		// true gives comma thousands and dot decimals, and false the reverse. 2.675 rounds to
		// 2.68, 1234.56 with no decimals becomes 1,235, and -1 as the third argument keeps all
		// five decimals.
		Assert.Equal("1,234,567.5", Utils.Format(1234567.5m, 1, 1, true));
		Assert.Equal("1.234.567,5", Utils.Format(1234567.5m, 1, 1, false));
		Assert.Equal("5.00", Utils.Format(5m, 2, 2, true));
		Assert.Equal("2.68", Utils.Format(2.675m, 2, 2, true));
		Assert.Equal("1,235", Utils.Format(1234.56m, 0, 0, true));
		Assert.Equal("3.14159", Utils.Format(3.14159m, 2, -1, true));
		Assert.Equal("-123", Utils.Format(-123m, 0, 0, true));
	}

	[Fact]
	public void GetDecimalGivesTheDefaultForBadInput()
	{
		// A string with both separators, as in 1.234,5, is refused just like abc and null.
		Assert.Equal(7m, Utils.GetDecimal("1.234,5", 7m));
		Assert.Equal(7m, Utils.GetDecimal("abc", 7m));
		Assert.Equal(7m, Utils.GetDecimal(null, 7m));
	}

	[Fact]
	public void NetworkReportsTheConnectivityOfTheDevice()
	{
		var host = Phone.StartFresh();

		// On the host's app the answer follows .NET's own network check; a Context with no system
		// services reports no network.
		Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), Network.DetectNetwork(host.App));
		Assert.False(Network.DetectNetwork(new NoServices()));
	}

	class NoServices : Android.Content.Context
	{
		public override Java.Lang.Object GetSystemService(string name)
		{
			return null;
		}
	}
}
