/*
 * Runs Framework.Calculate on a small SQLite catalogue and checks the fields it writes onto each
 * outdoor unit entry, such as _color, _cap, totals and per-room values. The Calculate helper adds
 * the given outdoor units and gives each one a cooling table and a heating table, with the same
 * row for every key. It then names the database in Vault and puts models[i] in room i before
 * calculating. Keys list eight two-digit powers, one per room.
 */
using System.Linq;
using RalviLin.Mobile;
using RalviLin.Share;
using Xunit;

/// <summary>The rules of Framework.Calculate, on a small catalogue that each test makes.</summary>
public class CalculateTests
{
	const string Catalogue = @"
		CREATE TABLE indoortypes (title, description, srtorder);
		CREATE TABLE indoorunits (id, type, power, code, photo, pelvitia, fujitsu);
		INSERT INTO indoorunits VALUES ('S9', 'AS', '9', 'B', '', '', ''), ('S09', 'AS', '09', 'B', '', '', ''), ('S12', 'AS', '12', 'B', '', '', ''), ('S18', 'AS', '18', 'B', '', '', '');
		CREATE TABLE outdoorunits (id, code, mincon, maxcon, minindex, maxindex, cooling, photo, fujitsu);
		CREATE TABLE settings (id, val);
		INSERT INTO settings VALUES ('CC09', '2.5'), ('CC12', '5.75'), ('CC18', '5.2'), ('HC12', '4.1'), ('HCM12', '3.1'), ('HCMM12', '4.2');
		CREATE TABLE corrections (id, correction);
		INSERT INTO corrections VALUES ('80', '1.10'), ('90', '1.05'), ('100', '1.00'), ('110', '0.95'), ('120', '0.90'), ('130', '0.85');";

	/// <summary>The framework on the catalogue plus the outdoor units and their cooling and heating
	/// rows; every room i gets the indoor unit named in models[i].</summary>
	static Framework Calculate(string outdoor, string[] keys, params string[] models)
	{
		string sql = Catalogue + "INSERT INTO outdoorunits VALUES " + outdoor + ";";
		// Takes the text between each unit's first two quotes: ('FITS', ... splits at ( into
		// 'FITS', ..., and the second piece of that at the quote is FITS.
		foreach (string id in outdoor.Split('(').Skip(1).Select(unit => unit.Split('\'')[1])) {
			sql += "CREATE TABLE " + id + "_cooling (key, total, room_1, room_2, room_3, room_4, room_5, room_6, room_7, room_8);";
			sql += "CREATE TABLE " + id + "_heating (key, total, total_10, room_1, room_2, room_3, room_4, room_5, room_6, room_7, room_8, room_1_10, room_2_10, room_3_10, room_4_10, room_5_10, room_6_10, room_7_10, room_8_10);";
			foreach (string key in keys) {
				// Every key gets the same numbers, which the asserts name: cooling total 11 and
				// room_1 5.5; heating total 8, total_10 6, room_1 4 and room_1_10 3.
				sql += "INSERT INTO " + id + "_cooling VALUES ('" + key + "', '11', '5.5', '5.5', '1', '0', '0', '0', '0', '0');";
				sql += "INSERT INTO " + id + "_heating VALUES ('" + key + "', '8', '6', '4', '4', '1', '0', '0', '0', '0', '0', '3', '3', '1', '0', '0', '0', '0', '0');";
			}
		}
		Phone.MakeDatabase("rules", sql);
		Vault.SetValue("database", "rules");
		var framework = new Framework();
		framework.Init();
		for (int i = 0; i < models.Length; i++)
			framework.Rooms[i].SelectedModel = framework.IndoorUnits.First(unit => unit.GetStringValue("id") == models[i]);
		framework.Calculate();
		return framework;
	}

	static Entry Unit(Framework framework, string id)
	{
		return framework.OutdoorUnits.First(unit => unit.GetStringValue("id") == id);
	}

	[Fact]
	public void UnitsAreGreenInRangeYellowUnderAndRedOver()
	{
		var framework = Calculate(
			"('OLD', 'A', '1', '2', '10', '30', '0', '', ''), ('FULL', 'B', '1', '0', '10', '30', '0', '', ''), " +
			"('SMALL', 'B', '1', '1', '5', '11', '0', '', ''), ('FITS', 'B', '1', '2', '10', '30', '0', '', ''), " +
			"('UNDER', 'B', '2', '2', '10', '31', '0', '', '')",
			new[] { "12-00-00-00-00-00-00-00" }, "S12");

		// OLD differs from FITS only in code A, while every indoor unit has code B. FULL has
		// maxcon 0, and SMALL has maxindex 11 against the S12's 12.
		foreach (string red in new[] { "OLD", "FULL", "SMALL" }) {
			Assert.Equal("red", Unit(framework, red).GetStringValue("_color"));
			Assert.Equal("over-cap", Unit(framework, red).GetStringValue("_cap"));
		}
		// UNDER asks for at least two rooms but gets one, so it is yellow under-cap, not red.
		Assert.Equal("yellow", Unit(framework, "UNDER").GetStringValue("_color"));
		Assert.Equal("under-cap", Unit(framework, "UNDER").GetStringValue("_cap"));
		var fits = Unit(framework, "FITS");
		Assert.Equal("green", fits.GetStringValue("_color"));
		Assert.Equal("", fits.GetStringValue("_cap"));
		// These values echo total, total_10 and room_1 of the rows.
		Assert.Equal("11", fits.GetStringValue("_cooling"));
		Assert.Equal("6", fits.GetStringValue("_heating_10"));
		Assert.Equal("5.5", fits.GetStringValue("_rc1"));
		Assert.Same(fits, framework.CalculatedOutdoorModel);

		// Room 1 has power '9' and room 2 has '12', and the only key is 12-09-.... Green means a
		// row matched, so the key puts the larger power first and writes 9 as 09.
		var padded = Unit(Calculate("('FITS', 'B', '1', '2', '10', '30', '0', '', '')", new[] { "12-09-00-00-00-00-00-00" }, "S9", "S12"), "FITS");
		Assert.Equal("green", padded.GetStringValue("_color"));
	}

	[Fact]
	public void MultiEightInterpolatesTheCorrectionBetweenTwoRows()
	{
		var framework = Calculate("('M8', 'B', '1', '8', '0', '0', '10', '', '')",
			new[] { "12-12-00-00-00-00-00-00" }, "S12", "S12");

		var m8 = Unit(framework, "M8");
		Assert.Equal("true", m8.GetStringValue("_m8"));
		Assert.Equal("green", m8.GetStringValue("_color"));
		// A _p1 of 115 lies halfway between the 110 and 120 rows, so the factor is 0.925, the
		// midpoint of 0.95 and 0.90. The expected 7.40 and 3.70 are heating total 8 and room_1 4
		// times 0.925, while cooling stays at 11.
		Assert.Equal("115", m8.GetStringValue("_p1"));
		Assert.Equal(0.925m, Utils.GetDecimal(m8.GetStringValue("_p2")));
		Assert.Equal(7.40m, Utils.GetDecimal(m8.GetStringValue("_heating_10")));
		Assert.Equal(3.70m, Utils.GetDecimal(m8.GetStringValue("_rh1_10")));
		Assert.Equal(11m, Utils.GetDecimal(m8.GetStringValue("_cooling")));
	}

	[Fact]
	public void TheFourRoomUnitTakesTwoRoomsWithAUtrAndThreeFromALowerIndex()
	{
		const string unit = "('MSA030RIY4', 'B', '3', '4', '32', '42', '0', '', '')";
		string[] keys = { "18-18-00-00-00-00-00-00", "12-09-09-00-00-00-00-00" };

		// Two S18 rooms add to 36, inside 32 to 42, but fall short of mincon 3. The unit is still
		// green and flagged _utr, with mincon shown as 2.
		var two = Unit(Calculate(unit, keys, "S18", "S18"), "MSA030RIY4");
		Assert.Equal("green", two.GetStringValue("_color"));
		Assert.Equal("true", two.GetStringValue("_utr"));
		Assert.Equal("2", two.GetStringValue("mincon"));

		// Three rooms add to 30, under minindex 32; the unit is green again, without _utr, and
		// minindex is shown as 27.
		var three = Unit(Calculate(unit, keys, "S09", "S09", "S12"), "MSA030RIY4");
		Assert.Equal("green", three.GetStringValue("_color"));
		Assert.Equal("false", three.GetStringValue("_utr"));
		Assert.Equal("27", three.GetStringValue("minindex"));
	}

	[Fact]
	public void AKeyWithNoRowFallsBackToTheSettings()
	{
		var framework = Calculate(
			"('FITS', 'B', '1', '2', '10', '30', '0', '', ''), ('UNDER', 'B', '2', '2', '10', '31', '0', '', '')",
			new string[0], "S12");

		// With no rows, FITS is red no-match, yet room values still come from settings by power:
		// 5.75 is CC12 and 4.1 is HC12. UNDER becomes the proposal.
		var fits = Unit(framework, "FITS");
		Assert.Equal("red", fits.GetStringValue("_color"));
		Assert.Equal("no-match", fits.GetStringValue("_cap"));
		Assert.Equal("5.75", fits.GetStringValue("_rc1"));
		Assert.Equal("4.1", Unit(framework, "UNDER").GetStringValue("_rh1_10"));
		Assert.Same(Unit(framework, "UNDER"), framework.CalculatedOutdoorModel);
	}
}
