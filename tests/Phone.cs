using System;
using System.IO;
using System.Linq;
using AndroidHost;
using Fenradex;
using RalviLin.Mobile;
using RalviLin.Share;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app through the text host, as a user does, and reads its screen.</summary>
static class Phone
{
	public static string Home
	{
		get { return Utils.DefaultPath; }
	}

	/// <summary>The top bar's home button (a settings screen also shows @drawable/home_screen).</summary>
	public const string HomeButton = "Button \"\" background @drawable/home";

	/// <summary>A fresh device: HOME holds nothing of the app's, and the settings are read anew.</summary>
	public static Host StartFresh()
	{
		if (Directory.Exists(Home))
			Directory.Delete(Home, true);
		Directory.CreateDirectory(Home);
		return Start();
	}

	/// <summary>Starts the app again on the same device, as a new process reads its settings file.</summary>
	public static Host Start()
	{
		Vault.Load();
		return Host.Start(typeof(MyApplication).Assembly.Location);
	}

	/// <summary>A fresh start on which room 1 holds the smallest unit of type AS, on its room screen.</summary>
	public static Host StartWithRoomOneAS()
	{
		var host = StartFresh();
		host.Tap("TextView \"Room 1\"");
		host.Tap("\"Select Type\"");
		host.Tap("TextView \"AS\"");
		return host;
	}

	/// <summary>Makes HOME/name.db anew from the SQL, as a caller of the library has its own database.</summary>
	public static void MakeDatabase(string name, string sql)
	{
		Directory.CreateDirectory(Home);
		File.Delete(Path.Combine(Home, name + ".db"));
		Assert.Equal("Ok", new Entries().RunQuerySQLite(name, sql));
	}

	public static Framework Framework(this Host host)
	{
		return ((MyApplication)host.App).Framework;
	}

	public static string[] Lines(this Host host)
	{
		return host.Screen().Split('\n');
	}

	/// <summary>The number of the first shown view whose line holds the text, after the given one.</summary>
	public static int Number(this Host host, string text, int after = 0)
	{
		string line = host.Lines().Skip(1).FirstOrDefault(l => l.Contains(text) && int.Parse(l.Substring(0, 4)) > after);
		if (line == null)
			throw new Exception("no view shows " + text + " on\n" + host.Screen());
		return int.Parse(line.Substring(0, 4));
	}

	/// <summary>Taps the first view that shows the text.</summary>
	public static string Tap(this Host host, string text, int after = 0)
	{
		return host.Run("tap " + host.Number(text, after));
	}
}
