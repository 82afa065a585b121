/*
 * Tests the library's field widgets. Each widget is built on the top activity of a phone host,
 * which Context starts on first read. Show places the widgets on that activity, and the host's
 * text commands drive them. Type enters text in the EditText found after a label and returns the
 * screen dump. Assertions read that dump, whose lines describe views such as EditText "text",
 * along with the widgets' own properties and events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidHost;
using RalviLin.Mobile;
using Xunit;

/// <summary>RalviLin.Mobile's widgets, put on an activity's screen by a caller and used through the host.</summary>
public class WidgetTests
{
	/// <summary>
	/// Null until Context is first read, then reused for the rest of the test.
	/// </summary>
	Host host;

	/// <summary>Puts the widgets on the screen of a started activity, one under the other.</summary>
	Host Show(params View[] widgets)
	{
		var form = new RelativeLayout(host.Top);
		foreach (View widget in widgets)
			form.AddView(widget);
		// Replaces whatever the activity showed before with the new layout.
		host.Top.SetContentView(form);
		return host;
	}

	Android.Content.Context Context
	{
		// The first read starts a fresh phone; later reads return the same host's top activity.
		get { return (host = host ?? Phone.StartFresh()).Top; }
	}

	string Type(string after, string text)
	{
		return host.Run("type " + host.Number("EditText", host.Number(after)) + " " + text);
	}

	[Fact]
	public void AStringFieldShowsItsPartsAndReportsTypingFocusAndInfo()
	{
		var changes = new List<object>();
		var focus = new List<bool>();
		string info = null;
		var field = new StringField(Context, "Name", "Jan", "kg");
		var other = new StringField(Context, "Other", "", "");
		field.FieldChange += value => changes.Add(value);
		field.FieldFocusChange += (sender, e) => focus.Add(e.HasFocus);
		field.ClickInfo += key => info = key;
		// With no InfoKey set, no button is shown. After InfoKey is set, a button with an empty
		// label appears, and tapping it raises ClickInfo with the key.
		Assert.DoesNotContain("Button", Show(field, other).Screen());

		field.InfoKey = "name-help";
		string screen = Type("\"Name \"", "Piet");
		// The label carries a trailing space, and the unit "kg" is its own TextView.
		Assert.Contains("TextView \"Name \"", screen);
		Assert.Contains("EditText \"Piet\"", screen);
		Assert.Contains("TextView \"kg\"", screen);
		Assert.Equal("Piet", field.FieldText);
		Assert.Equal("Piet", changes.Last());
		// Typing in the other field moves the focus, so focus reports true and then false.
		Type("\"Other \"", "x");
		Assert.Equal(new[] { true, false }, focus);
		host.Tap("Button \"\"");
		Assert.Equal("name-help", info);
	}

	[Fact]
	public void NumberFieldsReadAndWriteTheirValues()
	{
		var numeric = new NumericField(Context, "Numeric", "", "");
		var integer = new IntegerField(Context, "Integer", 7, "");
		Show(numeric, integer);

		// Written values are shown with a dot, and a typed comma is read as the decimal point:
		// "3,75" gives 3.75.
		numeric.FieldValue = 1.25m;
		Assert.Contains("EditText \"1.25\"", host.Screen());
		Type("\"Numeric \"", "3,75");
		Type("\"Integer \"", "42");
		Assert.Equal(3.75m, numeric.FieldValue);
		Assert.Equal(42, integer.FieldValue);
	}

	[Fact]
	public void LeadingZerosGoWhileTyping()
	{
		var numeric = new NumericField(Context, "Numeric", "", "");
		var decimalField = new DecimalField(Context, "Decimal", "", "");
		var integer = new IntegerField(Context, "Integer", "", "");
		Show(numeric, decimalField, integer);

		// Leading zeros are dropped while typing: "007" shows as "7" and "-05" as "-5" with its
		// sign kept. "0.5" keeps its single zero before the point.
		foreach (string label in new[] { "\"Numeric \"", "\"Decimal \"", "\"Integer \"" })
			Assert.Contains("EditText \"7\"", Type(label, "007"));
		Assert.Contains("EditText \"-5\"", Type("\"Numeric \"", "-05"));
		Assert.Contains("EditText \"-5\"", Type("\"Decimal \"", "-05"));
		Assert.Contains("EditText \"0.5\"", Type("\"Decimal \"", "0.5"));
		Assert.Contains("EditText \"0.5\"", Type("\"Numeric \"", "0.5"));
	}

	[Fact]
	public void ADateFieldShowsDaysFirstAndKeepsYearsFirst()
	{
		var date = new DateField(Context, "Date", "20230305", "");
		// Stored text is yyyyMMdd and is shown as dd/MM/yyyy, while FieldText keeps the stored
		// form.
		Assert.Contains("EditText \"05/03/2023\"", Show(date).Screen());
		Assert.Equal("20230305", date.FieldText);
		Assert.Equal(new DateTime(2023, 3, 5), date.FieldValue);

		// Empty text reads as ZeroDate and shows an empty box.
		date.FieldText = "";
		Assert.Equal(DateField.ZeroDate, date.FieldValue);
		Assert.Equal("", date.FieldText);
		Assert.Contains("EditText \"\"", host.Screen());
	}

	[Fact]
	public void ATypedDateIsClampedWithTheCaretOnTheCorrectedPart()
	{
		var date = new DateField(Context, "Date", "", "");
		Show(date);

		// 2023 has no 29 February, so day 31 clamps to 28 with the caret at 2. Month 14 clamps to
		// 12 with the caret at 5. When both parts are out of range, both clamp and the caret is at
		// 5.
		Assert.Contains("EditText \"28/02/2023\" (focused, caret 2)", Type("\"Date \"", "31/02/2023"));
		Assert.Contains("EditText \"10/12/2023\" (focused, caret 5)", Type("\"Date \"", "10/14/2023"));
		Assert.Contains("EditText \"31/12/2023\" (focused, caret 5)", Type("\"Date \"", "32/13/2023"));
		Assert.Equal("20231231", date.FieldText);
		// The test expects a two-digit year to give the current year.
		Type("\"Date \"", "01/06/20");
		Assert.Equal(new DateTime(DateTime.Now.Year, 6, 1), date.FieldValue);
		Type("\"Date \"", "");
		Assert.Equal("", date.FieldText);
	}

	[Fact]
	public void MailPasswordAndInputFieldsAreStringFields()
	{
		var mail = new MailField(Context, "Mail", "", "");
		var password = new PasswordField(Context, "Password", "", "");
		var input = new InputField(Context, "Remarks", "", "");
		Show(mail, password, input);

		Type("\"Mail \"", "jan@example.com");
		// The password is shown masked, yet FieldText returns the typed text.
		Assert.Contains("EditText \"******\"", Type("\"Password \"", "secret"));
		Type("\"Remarks \"", "two floors");
		Assert.Equal(new[] { "jan@example.com", "secret", "two floors" }, new StringField[] { mail, password, input }.Select(f => f.FieldText));
	}

	[Fact]
	public void ABooleanFieldReportsEachChange()
	{
		var changes = new List<object>();
		var field = new BooleanField(Context, "Heating", "TRUE");
		field.Checked += value => changes.Add(value);
		Assert.Contains("CheckBox \"\" [x]", Show(field).Screen());

		// Setting the already-checked value adds no change. The tap unchecks the box and reports
		// false exactly once.
		field.FieldChecked = true;
		Assert.Contains("CheckBox \"\" [ ]", host.Tap("CheckBox"));
		Assert.False(field.FieldChecked);
		Assert.Equal(new object[] { false }, changes);
	}

	[Fact]
	public void ASpinnerFieldShowsPicksAndRefreshesItsOptions()
	{
		var options = new SpinnerOptions();
		options.Add(new SpinnerOption("nl", "Nederlands"));
		options.Add(new SpinnerOption("fr", "Français"));
		var picks = new List<string>();
		var field = new SpinnerField(Context, "Language", options, "(ISO)");
		field.FieldChange += option => picks.Add(option.Value);
		field.SelectedOptionValue = "fr";
		// The spinner line shows the selected text, then "of" and all options joined by "|".
		Assert.Contains("\"Français\" of Nederlands|Français", Show(field).Screen());
		Assert.Contains("TextView \"(ISO)\"", host.Screen());

		// Picking index 0 selects the first option and reports its value once through FieldChange.
		host.Run("pick " + host.Number(" Spinner ") + " 0");
		Assert.Equal("nl", field.SelectedOptionValue);
		Assert.Equal(new[] { "nl" }, picks);
		options.Add(new SpinnerOption("en", "English"));
		// Refresh shows an option added to the shared SpinnerOptions after the field was built.
		field.Refresh();
		Assert.Contains("of Nederlands|Français|English", host.Screen());
	}

	[Fact]
	public void ALegendViewFramesItsContentUnderItsLabel()
	{
		var legend = new LegendView(Context, "Customer");
		legend.AddContent(new LabelField(Context, "Since 2023"));
		string[] lines = Show(legend).Lines();

		// In the dump, the content comes before the label. The LabelField sits one column deeper
		// than the RelativeLayout line above it, and its text gets a trailing space.
		int label = Array.FindIndex(lines, l => l.EndsWith("TextView \"Customer\""));
		int content = Array.FindIndex(lines, l => l.EndsWith("LabelField"));
		Assert.EndsWith("TextView \"Since 2023 \"", lines[content + 1]);
		Assert.True(content < label);
		Assert.Equal(lines[content - 1].IndexOf("RelativeLayout") + 1, lines[content].IndexOf("LabelField"));
	}
}
