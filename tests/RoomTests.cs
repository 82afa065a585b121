/*
 * Drives the room screen from a fresh start through the text host, checking both the returned
 * screen text and the Framework's rooms and outdoor units. Covers picking a type, stepping
 * capacity, naming the room, moving between rooms, remarks, clearing and help.
 */
using Xunit;

/// <summary>The room jobs, from the home screen through the host on the app's own database.</summary>
public class RoomTests
{
	[Fact]
	public void ChoosingATypeFillsTheRoomAndProposesAnOutdoorUnit()
	{
		var host = Phone.StartFresh();
		host.Tap("TextView \"Room 1\"");
		Assert.Contains("TypeView", host.Tap("\"Select Type\""));
		string room = host.Tap("TextView \"AS\"");

		var framework = host.Framework();
		// The smallest AS unit, AS07RIY, goes into room 1, and the first outdoor unit becomes the
		// proposal. It is shown with max. indoor 2, an under-cap note and the figures 14 and 18.
		Assert.Equal("AS07RIY", framework.Rooms[0].SelectedModel.GetStringValue("id"));
		Assert.Same(framework.OutdoorUnits[0], framework.CalculatedOutdoorModel);
		Assert.StartsWith("== RoomScreen ==", room);
		Assert.Contains("TextView \"MSA014RIY2\"", room);
		Assert.Contains("TextView \"max. indoor: 2\"", room);
		Assert.Contains("TextView \"under-cap\"", room);
		Assert.Contains("TextView \"PV-AS07\"", room);
		Assert.Contains("TextView \"14\"", room);
		Assert.Contains("TextView \"18\"", room);

		string home = host.Tap(Phone.HomeButton);
		// The home card shows the short model name and a capacity with two decimals.
		Assert.Contains("TextView \"AS07\"", home);
		Assert.Contains("TextView \"2.00 kW\"", home);
	}

	[Fact]
	public void PlusAndMinusStepThroughTheCapacitiesOfTheType()
	{
		var host = Phone.StartWithRoomOneAS();
		var framework = host.Framework();

		host.Tap("@drawable/kwplus");
		// One plus moves the power from 07 to 09, and the proposal's _p1 follows at once with 9.
		Assert.Equal("09", framework.Rooms[0].SelectedModel.GetStringValue("power"));
		Assert.Equal("9", framework.OutdoorUnits[0].GetStringValue("_p1"));
		host.Tap("@drawable/kwplus");
		Assert.Contains("TextView \"PV-AS12\"", host.Screen());
		host.Tap("@drawable/kwmin");
		Assert.Contains("TextView \"PV-AS09\"", host.Screen());
	}

	[Fact]
	public void PlusAtTheLargestAndMinusAtTheSmallestChangeNothing()
	{
		var host = Phone.StartWithRoomOneAS();
		var framework = host.Framework();

		host.Tap("@drawable/kwmin");
		Assert.Equal("07", framework.Rooms[0].SelectedModel.GetStringValue("power"));
		// Minus at 07 leaves the power there; six pluses then end at 24.
		for (int i = 0; i < 6; i++)
			host.Tap("@drawable/kwplus");
		Assert.Equal("24", framework.Rooms[0].SelectedModel.GetStringValue("power"));
	}

	[Fact]
	public void TheRoomKeepsTheNameTypedOnItsCard()
	{
		var host = Phone.StartWithRoomOneAS();

		host.Tap("\"Type room description here\"");
		// The editor is found by the (focused marker on its line. Enter commits the name, which
		// then shows as text instead of an editor.
		int editor = host.Number("(focused");
		host.Run("type " + editor + " Kitchen");
		string room = host.Run("enter " + editor);

		Assert.Contains("TextView \"Kitchen\"", room);
		Assert.DoesNotContain("EditText \"Kitchen\"", room);
		Assert.Contains("TextView \"Kitchen\"", host.Tap(Phone.HomeButton));
	}

	[Fact]
	public void TheArrowsMoveBetweenTheRoomsAndWrapAround()
	{
		var host = Phone.StartFresh();
		host.Tap("TextView \"Room 1\"");

		// Previous from room 1 wraps to room 8, and next from there returns to room 1.
		Assert.Contains("TextView \"Room 8\"", host.Tap("@drawable/previousroom"));
		Assert.Contains("TextView \"Room 1\"", host.Tap("@drawable/nextroom"));
		Assert.Contains("TextView \"Room 2\"", host.Tap("@drawable/nextroom"));
	}

	[Fact]
	public void RemarksStayWithTheirRoom()
	{
		var host = Phone.StartFresh();
		host.Tap("TextView \"Room 1\"");

		// The remarks editor is the first EditText after the placeholder's view. The Done button
		// disappears once tapped, and each room keeps its own text.
		host.Tap("EditText", host.Number("\"Type your remarks here\""));
		host.Run("type " + host.Number("(focused") + " beside the window");
		Assert.DoesNotContain("Button \"Done\"", host.Tap("Button \"Done\""));
		host.Tap("@drawable/nextroom");
		Assert.Contains("EditText \"\"", host.Screen());
		Assert.Contains("EditText \"beside the window\"", host.Tap("@drawable/previousroom"));
		Assert.Equal("beside the window", host.Framework().Rooms[0].Remarks);
	}

	[Fact]
	public void ClearEmptiesTheRoomOnlyOnOk()
	{
		var host = Phone.StartWithRoomOneAS();
		var framework = host.Framework();

		// Cancel keeps the unit; ok empties the room, drops the proposal and shows Select Type
		// again.
		Assert.Contains("[dialog] \"Clear data\" \"Do you want to clear this room?\"", host.Tap("@drawable/delete"));
		host.Run("cancel");
		Assert.NotNull(framework.Rooms[0].SelectedModel);

		host.Tap("@drawable/delete");
		string room = host.Run("ok");
		Assert.Null(framework.Rooms[0].SelectedModel);
		Assert.Null(framework.CalculatedOutdoorModel);
		Assert.Contains("TextView \"Select Type\"", room);
	}

	[Fact]
	public void HelpDrawsItsCaptionsUntilTappedAndOpensAgain()
	{
		var host = Phone.StartWithRoomOneAS();

		string help = host.Tap("@drawable/help");
		// The help overlay stays drawn until tapped and comes back with the help button.
		Assert.Contains("HelpRoom drew \"Total heating capacity at \"", help);
		Assert.Contains("\"Change capacity of indoor unit\"", help);
		Assert.DoesNotContain("HelpRoom", host.Tap("HelpRoom"));
		Assert.Contains("HelpRoom", host.Tap("@drawable/help"));
	}
}
