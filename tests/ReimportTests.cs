/*
 * Tests the wizard's start modes and imports into an existing project. Import builds a headless
 * ImporterController from saved settings. FirstImport imports intro.mif with Heading2 as the new
 * topic style and returns the settings that import wrote into Project/Imports. The reimport tests
 * then edit or lock one output and import again with no new topic styles. Other tests check
 * failures that are logged or raised, and which files the overwrite dialog keeps.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultFrameImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using Xunit;

/// <summary>The start modes: saved settings, files dropped on an open project, and re-imports into it.</summary>
public class ReimportTests
{
	public ReimportTests()
	{
		Support.InstallFrameMaker();
		// As in the host's headless re-import, no window's message loop runs the import's continuations.
		WindowsFormsSynchronizationContext.AutoInstall = false;
	}

	[Fact]
	public void AStartupSettingsFileLoadsItsSettingsIntoTheWizard()
	{
		CatapultImportFrameFile saved = new CatapultImportFrameFile(null)
		{
			ProjectName = "Saved",
			ProjectFolder = Support.NewFolder(),
			Stylesheet = new Url(Support.Sample("styles.css")),
			NewTopicStyles = new StringList { "Heading2" },
			Files = new UrlList(new Url(Support.Sample("intro.mif"))),
			KeepSourceLinks = true,
		};
		string file = Path.Combine(Support.NewFolder(), "intro.flimpfm");
		saved.Save(new Url(file));
		new TELTATRO.AppKit.Application();
		// StartupUrl opens the wizard with the saved file already chosen on its first page. One
		// click on mNext then shows the saved project name, and the other settings are filled into
		// the property bag.
		using (ImportWizardDialog wizard = new ImportWizardDialog { StartupUrl = new Url(file) })
		{
			wizard.Show();
			Assert.Equal(file, Support.Find<ComboBox>(wizard, "sync_attribute_ImportDocument").Text);
			Support.Click(wizard, "mNext");
			Assert.Equal("Saved", Support.Find<ComboBox>(wizard, "sync_attribute_ProjectName").Text);
			Assert.Equal(Support.Sample("styles.css"), wizard.PropertyBag.GetString("attribute_Stylesheet"));
			Assert.Equal("Heading2", wizard.PropertyBag.GetString("attribute_TopicStyles"));
			Assert.Equal(Support.Sample("intro.mif"), wizard.PropertyBag.GetString("attribute_SourceFiles"));
			Assert.True(wizard.PropertyBag.GetBoolean("attribute_KeepSourceLinks", false));
		}
	}

	[Fact]
	public void FilesDroppedOnAnOpenProjectOpenTheSourceFilesPageForThatProject()
	{
		CatapultProject project = Support.NewProject("Open");
		// With a current project set, dropped files open the source files page with one row for
		// each file. The project info page is filled from that project, using the folder of
		// BaseUrl.
		new TELTATRO.AppKit.Application { CurrentProject = project };
		using (ImportWizardDialog wizard = new ImportWizardDialog { DroppedUrls = new UrlList(new StringList { Support.Sample("intro.mif"), Support.Sample("guide.mif") }) })
		{
			wizard.Show();
			Assert.True(wizard.FindPage("SourceFilesFrameMaker").Visible);
			Assert.Equal(2, Support.Find<DataGridView>(wizard, "sync_attribute_SourceFiles").Rows.Count);
			wizard.SelectPage("ProjectInfoFrameMaker");
			Assert.Equal("Open", Support.Find<ComboBox>(wizard, "sync_attribute_ProjectName").Text);
			Assert.Equal(project.BaseUrl.ToFolder().ToString(), Support.Find<ComboBox>(wizard, "sync_attribute_ProjectFolder").Text);
			// From the project info page, mNext leads back to the source files page.
			Support.Click(wizard, "mNext");
			Assert.True(wizard.FindPage("SourceFilesFrameMaker").Visible);
		}
	}

	/// <summary>A headless import of intro.mif into the project, as the host's re-import runs it.</summary>
	static ImporterController Import(CatapultProject project, CatapultImportFrameFile settings, bool deleteOld)
	{
		// SourceFiles and OutputFiles come from the settings, so a reimport gets the files the
		// earlier import listed as its output. DeleteOld chooses whether that old output is
		// replaced.
		return new ImporterController
		{
			RunWithoutUI = true,
			Project = project,
			ImportDocument = settings,
			SourceFiles = settings.Files,
			OutputFiles = settings.GeneratedFiles,
			DeleteOld = deleteOld,
			TempFolder = Url.GenerateTemporaryDirectory("Tests"),
			TempTargetFolder = Url.GenerateTemporaryDirectory("Tests"),
			RealTargetFolder = project.BaseUrl,
		};
	}

	static CatapultImportFrameFile FirstImport(CatapultProject project)
	{
		CatapultImportFrameFile settings = new CatapultImportFrameFile(null) { NewTopicStyles = new StringList { "Heading2" } };
		settings.Files.Add(new Url(Support.Sample("intro.mif")));
		// The settings are saved to a separate folder first. The import then writes its own copy
		// into Project/Imports, and that copy is loaded and returned for the later reimport.
		settings.Save(new Url(Path.Combine(Support.NewFolder(), "intro.flimpfm")));
		Assert.True(Import(project, settings, false).ImportAsync().Result);
		settings = new CatapultImportFrameFile(null);
		Assert.True(settings.TryLoad(project.BaseUrl.AddFolder("Project").AddFolder("Imports").AddFile("intro.flimpfm"), false));
		return settings;
	}

	[Fact]
	public void AReimportKeepsEditedTopicsAndReplacesTheRestOfTheOldOutput()
	{
		CatapultProject project = Support.NewProject("Reimport");
		CatapultImportFrameFile settings = FirstImport(project);
		string content = project.ContentFolder.ToFileSystemPath();
		// Heading2 as a topic style splits intro.mif into two topics.
		Assert.Equal(new[] { "Introduction.htm", "Resources/Stylesheets/intro.css", "Who_Should_Read_It.htm" }, Support.Files(content, "*"));
		string edited = Path.Combine(content, "Introduction.htm");
		File.WriteAllText(edited, "<html><body><p>Edited</p></body></html>");
		// The edited topic's write time is moved a minute back. The reimport is still expected to
		// keep it as edited.
		File.SetLastWriteTime(edited, DateTime.Now.AddMinutes(-1));

		// Without new topic styles, Who_Should_Read_It.htm is no longer produced and is expected
		// to be deleted as old output.
		settings.NewTopicStyles.Clear();
		ImporterController reimport = Import(project, settings, true);
		Assert.True(reimport.ImportAsync().Result);
		Assert.Equal(new[] { "Introduction.htm", "Resources/Stylesheets/intro.css" }, Support.Files(content, "*"));
		Assert.Contains("Edited", File.ReadAllText(edited));
		Assert.False(reimport.TempTargetFolder.DoesDirectoryExist());
		Assert.False(reimport.TempFolder.DoesDirectoryExist());

		CatapultImportFrameFile rewritten = new CatapultImportFrameFile(null);
		Assert.True(rewritten.TryLoad(settings.SourceUrl, false));
		// The rewritten settings list three generated files, and only the kept Introduction.htm is
		// marked as changed.
		Assert.Equal(new[] { "intro.css", "intro.fltoc", "Introduction.htm" }, rewritten.GeneratedFiles.Select(f => f.Url.Name).OrderBy(n => n));
		Assert.Equal(new[] { "Introduction.htm" }, rewritten.GeneratedFiles.ToChangedList().Select(f => f.Url.Name));
	}

	[Fact]
	public void WithUITheChangedTopicsAreOfferedForOverwritingAndTheUncheckedOnesKept()
	{
		CatapultProject project = Support.NewProject("Offered");
		CatapultImportFrameFile settings = FirstImport(project);
		string content = project.ContentFolder.ToFileSystemPath();
		string edited = Path.Combine(content, "Introduction.htm");
		File.WriteAllText(edited, "<html><body><p>Edited</p></body></html>");
		File.SetLastWriteTime(edited, DateTime.Now.AddMinutes(-1));
		settings.NewTopicStyles.Clear();
		ImporterController reimport = Import(project, settings, true);
		// RunWithoutUI is turned off after the controller is built, so the ConfirmDeleteDialog is
		// shown. mOK with no row checked (rows start unchecked) keeps the edited topic.
		reimport.RunWithoutUI = false;
		string[] offered = null;
		Support.When<ConfirmDeleteDialog>(d => true, d =>
		{
			offered = Support.Find<DataGridView>(d, "mTable").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["File"].Value + " in " + r.Cells["Folder"].Value).ToArray();
			Support.Click(d, "mOK");
		});
		Support.When<ResultDialog>(d => true, d => Support.Click(d, "mOK"));
		Assert.True(reimport.ImportAsync().Result);
		// Only the edited topic is offered, shown with its folder.
		Assert.Equal(new[] { "Introduction.htm in Content" }, offered);
		Assert.Equal(new[] { "Introduction.htm", "Resources/Stylesheets/intro.css" }, Support.Files(content, "*"));
		Assert.Contains("Edited", File.ReadAllText(edited));
	}

	[Fact]
	public void AReadOnlyFileInTheTargetStopsTheReimportBeforeAnythingIsDeleted()
	{
		CatapultProject project = Support.NewProject("ReadOnly");
		CatapultImportFrameFile settings = FirstImport(project);
		string locked = Path.Combine(project.ContentFolder.ToFileSystemPath(), "Who_Should_Read_It.htm");
		File.SetAttributes(locked, FileAttributes.ReadOnly);
		settings.NewTopicStyles.Clear();
		// A read-only topic makes the reimport fail, and the topic is expected to still exist, so
		// nothing was deleted first.
		Assert.False(Import(project, settings, true).ImportAsync().Result);
		Assert.True(File.Exists(locked));
		// The attribute is reset so the file can be changed or deleted again afterwards.
		File.SetAttributes(locked, FileAttributes.Normal);
	}

	[Fact]
	public void AHeadlessImportThatFailsToConvertLogsWhyInTheControllersContext()
	{
		CatapultProject project = Support.NewProject("Unconvertible");
		CatapultImportFrameFile settings = new CatapultImportFrameFile(null);
		settings.Files.Add(new Url(Support.Sample("badtable.mif")));
		ImporterController controller = Import(project, settings, false);
		Assert.False(controller.ImportAsync().Result);
		// Without a UI, the reason for the failure goes into ExecContext.Lines, prefixed with the
		// source's file name.
		Assert.Contains(controller.ExecContext.Lines, l => l.Contains("Failed to convert badtable.mif: Table 9 is anchored in the text but not defined."));
	}

	[Fact]
	public void AHeadlessImportWithoutFrameMakerOrItsPluginRaisesItsLogEntry()
	{
		CatapultProject project = Support.NewProject("Headless");
		CatapultImportFrameFile settings = new CatapultImportFrameFile(null);
		settings.Files.Add(new Url(Support.Sample("intro.mif")));
		// With no FrameMaker the import raises error 150001; with a copied FrameMaker home it
		// raises 150000. .Result wraps the task's exception in an AggregateException.
		Support.UseFrameMaker(null);
		AggregateException e = Assert.Throws<AggregateException>(() => Import(project, settings, false).ImportAsync().Result);
		Assert.Equal(150001, ((LogEntryException)e.InnerException).LogEntry.ErrorID);
		Support.UseFrameMaker(Support.CopyFrameMakerHome());
		e = Assert.Throws<AggregateException>(() => Import(project, settings, false).ImportAsync().Result);
		Assert.Equal(150000, ((LogEntryException)e.InnerException).LogEntry.ErrorID);
		// Installing FrameMaker again leaves the setup in place for later tests.
		Support.InstallFrameMaker();
	}

	[Fact]
	public void TheFilesToKeepAreTheRowsLeftUncheckedInTheOverwriteDialog()
	{
		string folder = Support.NewFolder();
		UrlTimeStampList changed = new UrlTimeStampList(new UrlList(new StringList(new[] { "a.htm", "b.htm", "c.htm" }.Select(n => Path.Combine(folder, n)))));
		using (ConfirmDeleteDialog dialog = new ConfirmDeleteDialog { OutUrls = changed, ProjectRoot = new Url(folder) })
		{
			dialog.Show();
			DataGridView grid = Support.Find<DataGridView>(dialog, "mTable");
			// Every row starts with Overwrite unchecked. mSelectAll then checks all three rows,
			// and unchecking row 1 leaves only b.htm to keep.
			Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(false, r.Cells["Overwrite"].Value));
			Support.Click(dialog, "mSelectAll");
			grid.Rows[1].Cells["Overwrite"].Value = false;
			Support.Click(dialog, "mOK");
			Assert.Equal(new[] { Path.Combine(folder, "b.htm") }, dialog.FilesToKeep.Select(u => u.ToString()));
		}
	}
}
