/*
 * Checks the app's first and later starts. A fresh start copies the catalogue database, writes
 * settings.cfg, shows eight empty room tiles and loads the catalogue rows into the framework. A
 * later Start keeps rows added to the copy.
 */
using System.IO;
using System.Linq;
using RalviLin.Mobile;
using Xunit;

public class StartTests
{
	[Fact]
	public void AFreshStartShowsTheHomeScreenOnTheCopiedCatalogue()
	{
		var host = Phone.StartFresh();

		string[] lines = host.Lines();
		Assert.Equal("== HomeScreen ==", lines[0]);
		Assert.Contains(lines, l => l.EndsWith("TextView \"No outdoor unit selected\""));
		// For rooms 1 to 8, the line right after each tile's label must be its "Empty" text.
		for (int room = 1; room <= 8; room++) {
			int tile = System.Array.FindIndex(lines, l => l.EndsWith("TextView \"Room " + room + "\""));
			Assert.EndsWith("TextView \"Empty\"", lines[tile + 1]);
		}
		string settings = File.ReadAllText(Path.Combine(Phone.Home, "settings.cfg"));
		// Each setting ends with "\n", so including the newline checks the whole value.
		Assert.Contains("version=4.0\n", settings);
		Assert.Contains("brand=pelvitia\n", settings);
		Assert.Contains("database=fenradex_versie4\n", settings);
		var framework = host.Framework();
		Assert.Equal(5, framework.OutdoorUnits.Count);
		Assert.Equal(6, framework.IndoorUnitTypes.Count);
		Assert.Equal("AS", framework.IndoorUnitTypes[0].GetStringValue("title"));
		Assert.Contains(framework.IndoorUnits, unit => unit.GetStringValue("pelvitia") == "PV-AS07");
	}

	[Fact]
	public void ASecondStartKeepsTheCopiedDatabase()
	{
		Phone.StartFresh();
		// A row added between the two starts must still be there after Start.
		Assert.Equal("Ok", new Entries().RunQuerySQLite("fenradex_versie4", "insert into projects (id, status) values ('kept', '01');"));

		Phone.Start();

		Assert.Contains("fenradex_versie4=reset", File.ReadAllText(Path.Combine(Phone.Home, "settings.cfg")));
		var projects = new Entries();
		projects.LoadQuerySQLite("fenradex_versie4", "select * from projects;");
		Assert.Equal("kept", projects.Single().GetStringValue("id"));
	}
}
