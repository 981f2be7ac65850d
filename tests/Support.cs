/*
 * Shared helpers for the tests: a throwaway FrameMaker installation copied from the stubs folder,
 * paths to sample documents, temporary folders, a saved empty project, and Windows Forms helpers
 * that find, click and wait for controls. The installation and the FRAMEMAKER_HOME variable are
 * process-wide state, which is why the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.FramePluginKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
	/// <summary>
	/// Set on the first call and reused afterwards, so the plug-in is installed only once per run.
	/// </summary>
	static string sFrameMakerHome;

	/// <summary>FrameMaker with its plug-in, as the wizard and the importer find them.</summary>
	public static void InstallFrameMaker()
	{
		if (sFrameMakerHome == null)
		{
			sFrameMakerHome = CopyFrameMakerHome();
			UseFrameMaker(sFrameMakerHome);
			new FramePlugin().InstallFrameMakerPlugin();
		}
		// Runs on every call, so a test that pointed the variable elsewhere gets the shared copy
		// back.
		UseFrameMaker(sFrameMakerHome);
	}

	/// <summary>A copy of the sample installation, without the plug-in.</summary>
	public static string CopyFrameMakerHome()
	{
		string home = NewFolder();
		string sample = Path.Combine(Root, "stubs", "FrameMakerHome");
		foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
		{
			// Each file keeps its path relative to the stub folder; the + 1 drops the separator
			// after the stub path.
			string target = Path.Combine(home, file.Substring(sample.Length + 1));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		return home;
	}

	public static void UseFrameMaker(string home) { Environment.SetEnvironmentVariable("FRAMEMAKER_HOME", home); }

	/// <summary>
	/// Four levels up from the folder of the test assembly, where the stubs and example folders are
	/// found.
	/// </summary>
	static string Root { get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Support).Assembly.Location), "../../../..")); } }

	/// <summary>A sample document of the example.</summary>
	public static string Sample(string name) { return Path.Combine(Root, "example", "samples", name); }

	public static string NewFolder() { return Url.GenerateTemporaryDirectory("Tests").ToFileSystemPath(); }

	public static CatapultProject NewProject(string name)
	{
		CatapultProject project = new CatapultProject { SourceUrl = new Url(Path.Combine(NewFolder(), name, name + ".flprj")) };
		project.Save();
		return project;
	}

	public static string[] Files(string folder, string pattern)
	{
		// Names are made relative to folder and sorted, so comparisons do not depend on the order
		// the disk lists files.
		return Directory.GetFiles(folder, pattern, SearchOption.AllDirectories).Select(f => f.Substring(folder.Length + 1)).OrderBy(f => f).ToArray();
	}

	/// <summary>
	/// Searches the whole control tree; Single throws when the name is absent or found more than
	/// once.
	/// </summary>
	public static T Find<T>(Control parent, string name) where T : Control { return (T)parent.Controls.Find(name, true).Single(); }

	public static IEnumerable<T> All<T>(Control parent) where T : Control
	{
		// Depth-first: each matching control is listed before its own descendants.
		return parent.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(All<T>(c)));
	}

	public static void Click(Control parent, string name) { Find<Button>(parent, name).PerformClick(); }

	/// <summary>Acts on the first shown form of type T once ready is true, from the message loop that shows it.</summary>
	public static void When<T>(Func<T, bool> ready, Action<T> action) where T : Form
	{
		// A Windows Forms timer ticks from the thread's message loop, so it still fires while a
		// modal dialog runs; disposing it before acting stops a second tick from acting on the
		// same form.
		Timer timer = new Timer { Interval = 50 };
		timer.Tick += delegate
		{
			T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && ready(f));
			if (form == null)
				return;
			timer.Dispose();
			action(form);
		};
		timer.Start();
	}
}
