// The host's part, and no more: creates the stand-in application, opens a project when asked, and
// runs the kit's import wizard, or the headless re-import that the host runs before generating output.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultFrameImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;

static class Program
{
	/// <summary>
	/// Resolves a relative path against the current working directory, so each path argument
	/// reaches the kit as an absolute Url.
	/// </summary>
	static Url Argument(string path) { return new Url(Path.GetFullPath(path)); }

	[STAThread]
	static int Main(string[] args)
	{
		// The application object is created before any project is loaded or dialog is built, and
		// later lines reach it only through Application.Shared.
		new TELTATRO.AppKit.Application();
		// The headless mode needs exactly two arguments, such as "--reimport p.proj", and returns
		// Reimport's exit code without opening the wizard.
		if (args.Length == 2 && args[0] == "--reimport")
			return Reimport(CatapultProject.Load(Argument(args[1])));
		// "--project p.proj a.htm b.htm" opens p.proj and leaves a.htm and b.htm as the arguments
		// for the wizard.
		if (args.Length >= 2 && args[0] == "--project")
		{
			TELTATRO.AppKit.Application.Shared.CurrentProject = CatapultProject.Load(Argument(args[1]));
			args = args.Skip(2).ToArray();
		}
		using (ImportWizardDialog wizard = new ImportWizardDialog())
		{
			// With a project open, every remaining argument becomes a dropped URL. Without one,
			// only the first argument is used as the startup URL and the rest are ignored.
			if (TELTATRO.AppKit.Application.Shared.CurrentProject != null && args.Length > 0)
				wizard.DroppedUrls = new UrlList(new StringList(args.Select(a => Argument(a).ToString())));
			else if (args.Length > 0)
				wizard.StartupUrl = Argument(args[0]);
			// Any result other than OK, such as a cancel, ends with exit code 1.
			if (wizard.Run(null) != DialogResult.OK)
				return 1;
			Console.WriteLine("Project written to {0}", wizard.ProjectFileUrl);
		}
		return 0;
	}

	/// <summary>Re-imports every import of the project whose auto-reimport option is on, and prints the log.</summary>
	static int Reimport(CatapultProject project)
	{
		// Keeps Windows Forms from installing its synchronization context on this thread, which
		// then blocks on ImportAsync's Result below.
		WindowsFormsSynchronizationContext.AutoInstall = false;
		int failures = 0;
		IUrl imports = project.BaseUrl.AddFolder(CatapultProject.ProjectDataFolderName).AddFolder(CatapultImportFile.TypeFolder);
		// Only import files directly in the imports folder are read. Subfolders and hidden files
		// are left out.
		foreach (Url file in FileSystem.Shared.CollectFiles(imports, "*." + CatapultImportFrameFile.Extension, FileTreeOperation.TopOnly, HiddenAttributeOperation.Exclude))
		{
			CatapultImportFrameFile settings = new CatapultImportFrameFile(null);
			// A file that fails to load and a file with auto-reimport off are both skipped without
			// counting as failures.
			if (!settings.TryLoad(file, false) || !settings.AutoSync)
			{
				Console.WriteLine("Skipped {0}: {1}", file.Name, settings.LastExceptionString ?? "auto-reimport is off.");
				continue;
			}
			ImporterController controller = new ImporterController
			{
				RunWithoutUI = true,
				Project = project,
				ImportDocument = settings,
				SourceFiles = settings.Files,
				OutputFiles = settings.GeneratedFiles,
				DeleteOld = true,
				PrimaryCss = settings.Stylesheet,
				TempFolder = Url.GenerateTemporaryDirectory("FrameImport"),
				TempTargetFolder = Url.GenerateTemporaryDirectory("ImportTarget"),
				RealTargetFolder = project.BaseUrl,
			};
			try
			{
				// Result blocks until the import ends. A false result counts as one failure, and
				// an exception thrown inside arrives wrapped in an AggregateException.
				if (!controller.ImportAsync().Result)
					failures++;
			}
			catch (AggregateException e)
			{
				// A LogEntryException prints just its log entry. Any other inner exception prints
				// in full.
				LogEntryException entry = e.InnerException as LogEntryException;
				Console.WriteLine(entry != null ? entry.LogEntry.ToString() : e.InnerException.ToString());
				failures++;
			}
			// The controller's log is printed whether the import succeeded or failed.
			foreach (string line in controller.ExecContext.Lines)
				Console.WriteLine(line);
		}
		// With no import files, or with all of them skipped, the exit code is 0.
		return failures == 0 ? 0 : 1;
	}
}
