/*
 * Shows a one-screen form over the first row of a SQLite table. It creates and seeds the table if
 * needed, loads its rows, and stacks name, date and country fields with a Save button from top to
 * bottom. Save copies the field values into the row and writes those columns back, keyed by id.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using RalviLin.Mobile;

namespace FormExample
{
	/// <summary>
	/// A form on one row of a SQLite table: the fields show the row's values, and Save writes the
	/// edited values back with UpdateSQLite.
	/// </summary>
	[Activity(Label = "Customer form", MainLauncher = true)]
	public class FormActivity : Activity
	{
		const string Database = "example";
		Entry customer;
		StringField name;
		DateField since;
		SpinnerField country;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// The widgets size themselves in dp, so the scale comes first.
			Utils.Scale = Resources.DisplayMetrics.Density;

			var customers = new Entries();
			// "insert or ignore" leaves an existing row with id '1' untouched, so earlier saved
			// edits survive a restart and at least one row exists for customers[0].
			customers.RunQuerySQLite(Database, "create table if not exists customers (id TEXT PRIMARY KEY, name TEXT, since TEXT, country TEXT);" +
				"insert or ignore into customers values ('1', 'Jan Peters', '20230115', 'nl');");
			customers.LoadSQLite(Database, "customers");
			customer = customers[0];

			var countries = new SpinnerOptions();
			countries.Add(new SpinnerOption("nl", "Netherlands"));
			countries.Add(new SpinnerOption("be", "Belgium"));
			countries.Add(new SpinnerOption("fr", "France"));

			name = new StringField(this, "Name", customer.GetStringValue("name"), "");
			since = new DateField(this, "Customer since", customer.GetStringValue("since"), "dd/mm/yyyy");
			country = new SpinnerField(this, "Country", countries, "");
			country.SelectedOptionValue = customer.GetStringValue("country");

			var save = new Button(this);
			save.Id = Utils.Id;
			save.Text = "Save";
			save.Click += delegate {
				// The fields are read when Save is tapped, so what is written is what the user
				// last entered.
				customer.SetValue("name", name.FieldText);
				customer.SetValue("since", since.FieldText);
				customer.SetValue("country", country.SelectedOptionValue);
				customer.UpdateSQLite(Database, "customers", "id", new[] { "name", "since", "country" });
			};

			var form = new RelativeLayout(this);
			Android.Views.View above = null;
			// Each view is placed below the one before it by that view's Id, so every view needs
			// its own nonzero Id.
			foreach (var field in new Android.Views.View[] { name, since, country, save }) {
				var position = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
				if (above != null)
					position.AddRule(LayoutRules.Below, above.Id);
				field.LayoutParameters = position;
				form.AddView(field);
				above = field;
			}
			SetContentView(form);
		}
	}
}
