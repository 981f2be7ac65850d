using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CoreKit;

static class Support
{
	/// <summary>A sample document of the example.</summary>
	public static string Sample(string name)
	{
		return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/samples", name));
	}

	public static string NewFolder() { return Url.GenerateTemporaryDirectory("Tests").ToFileSystemPath(); }

	public static T Find<T>(Control parent, string name) where T : Control { return (T)parent.Controls.Find(name, true).Single(); }

	public static void Click(Control parent, string name) { Find<Button>(parent, name).PerformClick(); }
}
