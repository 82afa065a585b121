/*
 * Drives the phone host through the PDF screen and checks the project in the app's local SQLite
 * database and, after syncing, in the service's copy. Each test gets its own Service, which
 * Dispose stops. StartWithMail saves a mail before starting, so the PDF button does not ask for
 * personal data, and then points the url at the service. Local and Sent run the same SQL on the
 * two databases. The status column tracks syncing: '00' is unsent, '01' is accepted and '02' is
 * refused or failed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AndroidHost;
using RalviLin.Mobile;
using RalviLin.Share;
using Xunit;

/// <summary>Sending the project: the PDF screen, the local save and the sync to the Hydra stand-in.</summary>
public class SendTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance per test, so each test starts a service on a free port with an
	/// emptied data folder.
	/// </summary>
	readonly Service service = new Service();

	public void Dispose()
	{
		service.Dispose();
	}

	/// <summary>
	/// Runs the query on the named SQLite database and returns its rows in a new Entries.
	/// </summary>
	static Entries Rows(string database, string query)
	{
		var rows = new Entries();
		rows.LoadQuerySQLite(database, query);
		return rows;
	}

	static Entries Local(string query)
	{
		return Rows("fenradex_versie4", query);
	}

	/// <summary>The service's rows: a rooted path takes the place of HOME in LoadQuerySQLite's Path.Combine.</summary>
	Entries Sent(string query)
	{
		return Rows(Path.Combine(service.Data, "fenradex_versie4"), query);
	}

	/// <summary>A started app whose settings hold a mail, pointed at the service stand-in.</summary>
	Host StartWithMail()
	{
		Phone.StartFresh();
		// The mail is saved before the second start so the started app can read it; the url is
		// only set afterwards, and not saved.
		Vault.SetValue("mail", "jan@example.com");
		Vault.Save();
		var host = Phone.Start();
		Vault.SetValue("url", service.Url);
		return host;
	}

	[Fact]
	public void TheProjectIsSavedAndSentToTheService()
	{
		var host = StartWithMail();
		// Opens each of the first two tiles, picks type "AS" and returns home, so the project
		// holds two rooms.
		foreach (string room in new[] { "Room 1", "Room 2" }) {
			host.Tap("TextView \"" + room + "\"");
			host.Tap("\"Select Type\"");
			host.Tap("TextView \"AS\"");
			host.Tap(Phone.HomeButton);
		}
		host.Tap("@drawable/pdf");
		// Number finds the label's element, then the EditText after it; "type n text" enters text
		// there.
		host.Run("type " + host.Number("EditText", host.Number("\"Project title \"")) + " Villa");
		host.Run("type " + host.Number("EditText", host.Number("\"Customer name \"")) + " Mr. O'Neil");
		// Typing the last text returns a screen that still offers the Done button.
		Assert.Contains("Button \"Done\"", host.Run("type " + host.Number("EditText", host.Number("\"Type your remarks here \"")) + " two floors"));

		Assert.Contains("[dialog] \"PDF send\"", host.Tap("Button \"Create PDF\""));
		Assert.StartsWith("== HomeScreen ==", host.Run("ok"));

		Entries project = Local("select * from projects;");
		Assert.Equal("Villa", project.Single().GetStringValue("description"));
		Assert.Equal("MSA014RIY2", project[0].GetStringValue("outdoormodel"));
		Assert.Equal("Mr. O'Neil", project[0].GetStringValue("customername"));
		// Sync runs in the background, so this polls up to 300 times, 100 ms apart (about 30 s),
		// until the project row reaches '01'.
		for (int wait = 0; wait < 300 && Local("select * from projects where status = '01';").Count == 0; wait++)
			Thread.Sleep(100);
		Assert.Equal(new[] { "01", "01" }, Local("select * from projectsdetail order by roomnr;").Select(r => r.GetStringValue("status")));
		// The service holds both rooms in roomnr order, plus the remarks typed on the PDF screen.
		Entries sent = Sent("select * from projectsdetail order by roomnr;");
		Assert.Equal(new[] { "1", "2" }, sent.Select(r => r.GetStringValue("roomnr")));
		Assert.Equal("AS07RIY", sent[0].GetStringValue("indoormodel"));
		Assert.Equal("two floors", Sent("select * from projects;").Single().GetStringValue("remarks"));
	}

	[Fact]
	public void BackKeepsTheTypedTextsForTheNextVisit()
	{
		var host = StartWithMail();
		host.Tap("@drawable/pdf");
		host.Run("type " + host.Number("EditText", host.Number("\"Customer telephone \"")) + " 0101");
		// Leaving by the home button keeps the typed telephone on the framework, and the next
		// visit shows it again.
		host.Tap(Phone.HomeButton);

		Assert.Equal("0101", host.Framework().CustomerTel);
		Assert.Contains("EditText \"0101\"", host.Tap("@drawable/pdf"));
	}

	[Fact]
	public void ARowTheServiceRefusesIsMarked02()
	{
		StartWithMail();
		var local = new Entries();
		// A local unsent row whose id the service already holds, because of the direct insert
		// below, is refused when synced.
		local.RunQuerySQLite("fenradex_versie4", "insert into projectsdetail (id, roomnr, status) values ('taken', '1', '00');");
		local.Connection.Url = service.Url;
		local.Connection.StartHttpService();
		Assert.Equal("Ok", local.Connection.RunQuery("fenradex_versie4", "insert into projectsdetail (id) values ('taken');"));

		Database.SyncDatabasesNow();

		Assert.Equal("02", Local("select * from projectsdetail;").Single().GetStringValue("status"));

		// Nothing listens on port 1, so this sync fails and the new row also becomes '02'; once
		// the url is back, the next sync sends it and it becomes '01'.
		Vault.SetValue("url", "http://127.0.0.1:1/Hydra.asmx");
		local.RunQuerySQLite("fenradex_versie4", "insert into projectsdetail (id, roomnr, status) values ('later', '2', '00');");
		Database.SyncDatabasesNow();
		Assert.Equal("02", Local("select * from projectsdetail where id = 'later';").Single().GetStringValue("status"));
		Vault.SetValue("url", service.Url);
		Database.SyncDatabasesNow();
		Assert.Equal("01", Local("select * from projectsdetail where id = 'later';").Single().GetStringValue("status"));
	}

	[Fact]
	public void WithoutAMailThePdfButtonAsksForPersonalData()
	{
		var host = Phone.StartFresh();

		// With no mail saved, the PDF button opens a dialog: cancel stays on home, ok opens the
		// settings screen.
		Assert.Contains("[dialog] \"Personal data missing\"", host.Tap("@drawable/pdf"));
		Assert.StartsWith("== HomeScreen ==", host.Run("cancel"));
		host.Tap("@drawable/pdf");
		Assert.StartsWith("== SettingScreen ==", host.Run("ok"));
	}
}
