/*
 * Drives the home screen through the text host as a user would, finding views by the text of their
 * screen lines. It checks both the returned screen text and the app's Framework. Covers the
 * outdoor unit choice, clearing all data, help, settings and language, the about screen, and the
 * translation fallback.
 */
using System.IO;
using AndroidHost;
using RalviLin.Mobile;
using Xunit;

/// <summary>The home screen jobs, through the host on the app's own database.</summary>
public class HomeTests
{
	/// <summary>Room 1 holds the smallest AS unit, back on the home screen.</summary>
	static Host HomeWithOneRoom()
	{
		var host = Phone.StartWithRoomOneAS();
		host.Tap(Phone.HomeButton);
		return host;
	}

	[Fact]
	public void AnOutdoorUnitPickedByHandReplacesTheProposalUntilReset()
	{
		var host = HomeWithOneRoom();
		var framework = host.Framework();

		string list = host.Tap("OutdoorUnit");
		Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(list, "OutdoorUnitCell").Count);
		Assert.Contains("TextView \"under-cap\"", list);
		string home = host.Tap("TextView \"MSA018RIY2\"");
		Assert.StartsWith("== HomeScreen ==", home);
		Assert.Contains("TextView \"MSA018RIY2\"", home);
		// The pick is the second unit in OutdoorUnits; Reset to automatic clears it, and home
		// falls back to the proposal, MSA014RIY2.
		Assert.Same(framework.OutdoorUnits[1], framework.SelectedOutdoorModel);

		host.Tap("OutdoorUnit");
		string automatic = host.Tap("Button \"Reset to automatic\"");
		Assert.Null(framework.SelectedOutdoorModel);
		Assert.Contains("TextView \"MSA014RIY2\"", automatic);
	}

	[Fact]
	public void TappingTheChosenCellAgainClearsTheChoice()
	{
		var host = HomeWithOneRoom();
		var framework = host.Framework();

		host.Tap("OutdoorUnit");
		host.Tap("TextView \"MSA018RIY3\"");
		// When the list is opened again, it marks the chosen cell with the outdoorsel drawable.
		Assert.Contains("@drawable/outdoorsel", host.Tap("OutdoorUnit"));
		// Searching past the first cell's number skips any earlier view with the same name, so the
		// tap lands on the cell. Tapping the chosen cell again clears the choice.
		host.Tap("TextView \"MSA018RIY3\"", host.Number("OutdoorUnitCell"));
		Assert.Null(framework.SelectedOutdoorModel);

		// A cell whose UnitID points at a null entry leaves the choice empty when clicked.
		framework.OutdoorUnits.Add(null);
		var empty = new RalviLin.Share.OutdoorUnitCell(host.Top, framework) { UnitID = framework.OutdoorUnits.Count - 1 };
		empty.PerformClick();
		Assert.Null(framework.SelectedOutdoorModel);
	}

	[Fact]
	public void ClearAllEmptiesEveryRoomAndTheChoiceOnlyOnOk()
	{
		var host = HomeWithOneRoom();
		var framework = host.Framework();
		host.Tap("OutdoorUnit");
		host.Tap("TextView \"MSA018RIY2\"");

		Assert.Contains("\"Do you want to clear all data?\"", host.Tap("@drawable/delete"));
		// Cancel keeps room 1's unit; only ok clears every room, the choice and the proposal.
		host.Run("cancel");
		Assert.NotNull(framework.Rooms[0].SelectedModel);
		host.Tap("@drawable/delete");
		string home = host.Run("ok");

		Assert.Null(framework.Rooms[0].SelectedModel);
		Assert.Null(framework.SelectedOutdoorModel);
		Assert.Null(framework.CalculatedOutdoorModel);
		Assert.Contains("TextView \"No outdoor unit selected\"", home);
	}

	[Fact]
	public void HelpDrawsItsCaptionsUntilTappedAndOpensAgain()
	{
		var host = HomeWithOneRoom();

		string help = host.Tap("@drawable/help");
		// The host reports the captions the overlay draws; tapping the overlay removes it, and the
		// help button brings it back.
		Assert.Contains("HelpHome drew \"Total heating capacity at \" | \"-10°C outdoor / 20°C indoor\"", help);
		Assert.DoesNotContain("HelpHome", host.Tap("HelpHome"));
		Assert.Contains("HelpHome", host.Tap("@drawable/help"));
	}

	[Fact]
	public void SettingsAreSavedAndTheLanguageSwitchesTheTexts()
	{
		var host = Phone.StartFresh();
		host.Tap("@drawable/settings");

		// Spinner item 1 switches the texts to Dutch at once, and each later field is the first
		// EditText after its Dutch label.
		string dutch = host.Run("pick " + host.Number(" Spinner ") + " 1");
		Assert.Contains("TextView \"Naam\"", dutch);
		host.Run("type " + host.Number("EditText") + " Jan");
		host.Run("type " + host.Number("EditText", host.Number("\"E-mail\"")) + " jan@example.com");
		host.Run("type " + host.Number("EditText", host.Number("\"Bedrijf\"")) + " Koel BV");
		host.Run("type " + host.Number("EditText", host.Number("\"Telefoon\"")) + " 0101");
		string home = host.Tap(Phone.HomeButton);

		Assert.Contains("TextView \"Ruimte 1\"", home);
		Assert.Contains("TextView \"Leeg\"", home);
		string settings = File.ReadAllText(Path.Combine(Phone.Home, "settings.cfg"));
		// Each setting is a key=value line ending in a newline. Phone.Start reloads Vault, so
		// Dutch text after it shows the language was read back from the file.
		foreach (string line in new[] { "name=Jan", "mail=jan@example.com", "company=Koel BV", "telephone=0101", "language=nl" })
			Assert.Contains(line + "\n", settings);
		Assert.Contains("TextView \"Geen buitenunit gekozen\"", Phone.Start().Screen());
	}

	[Fact]
	public void ALanguagePickedButNotSavedIsDropped()
	{
		var host = Phone.StartFresh();
		host.Tap("@drawable/settings");
		host.Run("pick " + host.Number(" Spinner ") + " 2");

		// Leaving with back instead of home drops the pick: the language stays en and no language
		// line is written.
		host.Run("back");

		Assert.Equal("en", Translations.Language);
		Assert.Contains("TextView \"Empty\"", host.Screen());
		Assert.DoesNotContain("language=", File.ReadAllText(Path.Combine(Phone.Home, "settings.cfg")));
	}

	[Fact]
	public void AboutShowsTheAboutTextsInTheChosenLanguage()
	{
		var host = Phone.StartFresh();
		host.Tap("@drawable/settings");
		host.Run("pick " + host.Number(" Spinner ") + " 2");
		host.Tap(Phone.HomeButton);

		// Item 2 is French and is kept by going home, so About shows French texts.
		string about = host.Tap("@drawable/info");

		Assert.StartsWith("== AboutScreen ==", about);
		Assert.Contains("TextView \"Ce que fait cette application\"", about);
		Assert.Contains("pompe à chaleur multi-split", about);
	}

	[Fact]
	public void TranslationsFallBackToEnglishThenToTheDefault()
	{
		// Row A has Dutch, B only English, C neither, and D has no row; lookups try nl, then en,
		// then the given default.
		Phone.MakeDatabase("words", "CREATE TABLE translations (id, en, nl); INSERT INTO translations VALUES ('A', 'house', 'huis'), ('B', 'tree', ''), ('C', '', '');");
		string database = Translations.Database, language = Translations.Language;
		try {
			Translations.Database = "words";
			Translations.Language = "nl";
			Translations.Load();

			Assert.Equal("huis", Translations.GetValue("A", "x"));
			Assert.Equal("tree", Translations.GetValue("B", "x"));
			Assert.Equal("x", Translations.GetValue("C", "x"));
			Assert.Equal("x", Translations.GetValue("D", "x"));
		} finally {
			Translations.Database = database;
			Translations.Language = language;
			Translations.Load();
		}
	}
}
