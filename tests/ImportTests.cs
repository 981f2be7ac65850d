/*
 * Tests drive the FrameMaker import from end to end. ReadyToImport fills the wizard's property bag
 * with a project name, a folder, two sample MIF sources and one topic style, then steps through
 * the pages and maps two styles. Each test then clicks Finish with its answer to the result dialog
 * arranged in advance. The tests check the files written into the new project, that the primary
 * stylesheet is kept, that cancelling leaves no project and no temporary import target, the report
 * and saved log of a failed conversion, when used styles are collected again, and the previews a
 * controller builds.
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

/// <summary>The import run by the wizard's Finish: ImporterController, the converter, the progress and result dialogs.</summary>
public class ImportTests
{
	/// <summary>
	/// xUnit creates a new instance of the class for each test, so Support.InstallFrameMaker runs
	/// again before every test.
	/// </summary>
	public ImportTests() { Support.InstallFrameMaker(); }

	/// <summary>The wizard after the scan of intro.mif and guide.mif, at the character map page where Import is offered.</summary>
	static ImportWizardDialog ReadyToImport(string projectFolder)
	{
		new TELTATRO.AppKit.Application();
		ImportWizardDialog wizard = new ImportWizardDialog();
		wizard.PropertyBag["attribute_ProjectName"] = "Guide";
		wizard.PropertyBag["attribute_ProjectFolder"] = projectFolder;
		// Several sources share one property value, separated by '|'; ImportWizardDialogTests
		// reads this same form back.
		wizard.PropertyBag["attribute_SourceFiles"] = Support.Sample("intro.mif") + "|" + Support.Sample("guide.mif");
		wizard.PropertyBag["attribute_TopicStyles"] = "Heading2";
		wizard.SelectPage("SourceFilesFrameMaker");
		wizard.Show();
		// Starting from the source files page, five clicks on mNext reach the character map page,
		// and the first test checks that this page is visible.
		for (int page = 0; page < 5; page++)
			Support.Click(wizard, "mNext");
		// These maps are set after the pages are stepped through. The first test expects Heading1
		// to come out as a plain h1 element, and Emphasis as an i element with class Emphasis.
		wizard.ImportDocument.ParagraphStylesMap["Heading1"] = "h1";
		wizard.ImportDocument.CharacterStyleMap["Emphasis"] = "i.(FrameMaker Style)";
		return wizard;
	}

	[Fact]
	public void ImportWritesTopicsStylesheetTocAndSettingsIntoTheNewProject()
	{
		string folder = Support.NewFolder();
		using (ImportWizardDialog wizard = ReadyToImport(folder))
		{
			Assert.True(wizard.FindPage("MapStylesCharFrameMaker").Visible);
			// The answer to the ResultDialog is arranged before mFinish is clicked, because the
			// click is what leads to that dialog; mOK accepts the result.
			Support.When<ResultDialog>(d => true, d => Support.Click(d, "mOK"));
			Support.Click(wizard, "mFinish");
			Assert.Equal(DialogResult.OK, wizard.DialogResult);
			// The project file is named after attribute_ProjectName and sits in a subfolder of the
			// same name.
			Assert.Equal(Path.Combine(folder, "Guide", "Guide.flprj"), wizard.ProjectFileUrl.ToString());
		}
		string project = Path.Combine(folder, "Guide");
		// The paths are relative to the project, use '/' and are listed in ordinal order. The
		// stylesheet, the TOC and the settings file are all named after the first source,
		// intro.mif.
		Assert.Equal(new[]
		{
			"Content/Introduction.htm", "Content/Opening_a_Project.htm", "Content/Resources/Stylesheets/intro.css",
			"Content/Who_Should_Read_It.htm", "Content/Working_With_Projects.htm", "Guide.flprj",
			"Project/Imports/intro.flimpfm", "Project/TOCs/intro.fltoc",
		}, Support.Files(project, "*"));
		string topic = File.ReadAllText(Path.Combine(project, "Content/Introduction.htm"));
		Assert.Contains("<h1>Introduction</h1>", topic);
		Assert.Contains("<i class=\"Emphasis\">new</i>", topic);
		Assert.Contains("href=\"Resources/Stylesheets/intro.css\"", topic);
		Assert.Contains("<p class=\"Heading2\">Who Should Read It</p>", File.ReadAllText(Path.Combine(project, "Content/Who_Should_Read_It.htm")));
		// TOC links are rooted at the project, starting with /Content.
		Assert.Contains("Link=\"/Content/Opening_a_Project.htm\"", File.ReadAllText(Path.Combine(project, "Project/TOCs/intro.fltoc")));

		CatapultImportFrameFile settings = new CatapultImportFrameFile(null);
		Assert.True(settings.TryLoad(new Url(Path.Combine(project, "Project/Imports/intro.flimpfm")), false));
		Assert.Equal("Guide", settings.ProjectName);
		Assert.Equal(new[] { "Heading2" }, settings.NewTopicStyles);
		// Six counts the generated files in the list above without Guide.flprj and intro.flimpfm:
		// four topics, the stylesheet and the TOC.
		Assert.Equal(6, settings.GeneratedFiles.Count);
		// Every generated file is recorded under the real project folder, not under a temporary
		// target.
		Assert.All(settings.GeneratedFiles, f => Assert.StartsWith(project, f.Url.ToString()));
	}

	[Fact]
	public void WithoutAChosenStylesheetThePrimaryStylesheetIsKept()
	{
		string folder = Support.NewFolder();
		using (ImportWizardDialog wizard = ReadyToImport(folder))
		{
			// PrimaryCss is set, but attribute_Stylesheet is left empty; the import is still
			// expected to copy styles.css into the project's stylesheets.
			wizard.PrimaryCss = new Url(Support.Sample("styles.css"));
			Support.When<ResultDialog>(d => true, d => Support.Click(d, "mOK"));
			Support.Click(wizard, "mFinish");
		}
		Assert.Contains("Content/Resources/Stylesheets/styles.css", Support.Files(Path.Combine(folder, "Guide"), "*"));
	}

	[Fact]
	public void CancellingTheResultDialogLeavesNoProject()
	{
		string folder = Support.NewFolder();
		// This snapshot of the ImportTarget* folders in the temp folder is taken before the
		// import, so the last assert can show that cancelling removes any target folder the import
		// created.
		string[] targets = Directory.GetDirectories(Path.GetTempPath(), "ImportTarget*");
		using (ImportWizardDialog wizard = ReadyToImport(folder))
		{
			Support.When<ResultDialog>(d => true, d => Support.Click(d, "mCancel"));
			Support.Click(wizard, "mFinish");
			Assert.NotEqual(DialogResult.OK, wizard.DialogResult);
			// After the result dialog is cancelled, the wizard stays open and does not return OK.
			Assert.True(wizard.Visible);
		}
		Assert.Empty(Directory.GetFileSystemEntries(folder));
		Assert.Equal(targets, Directory.GetDirectories(Path.GetTempPath(), "ImportTarget*"));
	}

	[Fact]
	public void AFailedConversionIsReportedAndItsLogSavedToTheReportsFolder()
	{
		CatapultProject project = Support.NewProject("Failing");
		// This controller is built directly, without the wizard. badtable.mif anchors table 9,
		// which it never defines.
		ImporterController controller = new ImporterController(null)
		{
			Project = project,
			ImportDocument = new CatapultImportFrameFile(null),
			MifFiles = new UrlList(new Url(Support.Sample("badtable.mif"))),
			TempFolder = Url.GenerateTemporaryDirectory("Tests"),
			TempTargetFolder = Url.GenerateTemporaryDirectory("Tests"),
			RealTargetFolder = project.BaseUrl,
		};
		string output = null;
		// The handler waits until mSaveLog is enabled and then reads the text of the first output
		// tab. Answer(true) is queued before mSaveLog is clicked, so the question that click
		// raises is answered yes.
		Support.When<ImportProgressDialog>(d => Support.Find<Button>(d, "mSaveLog").Enabled, d =>
		{
			output = Support.Find<OutputTabControl>(d, "mOutputBox").TabPages[0].Controls[0].Text;
			UserAssistent.Answer(true);
			Support.Click(d, "mSaveLog");
			Support.Click(d, "mCancel");
		});
		// .Result blocks until the import task ends; false marks the failed import.
		Assert.False(controller.ImportAsync().Result);
		Assert.Contains("Table 9 is anchored in the text but not defined.", output);
		Assert.Contains("Import failed.", output);
		// Single requires exactly one .log file in the reports folder.
		string log = Directory.GetFiles(project.ReportsFolder.ToFileSystemPath(), "*.log").Single();
		Assert.StartsWith("The new import log file", UserAssistent.Messages.Last());
		Assert.Contains("Table 9", File.ReadAllText(log));
		// The temporary target folder is removed even though the import failed.
		Assert.False(controller.TempTargetFolder.DoesDirectoryExist());
	}

	[Fact]
	public void StylesAreCollectedAgainOnlyWhenASourceChanged()
	{
		CatapultImportFrameFile settings = new CatapultImportFrameFile(null);
		ImporterController controller = new ImporterController { ImportDocument = settings };
		string mif = Path.Combine(Support.NewFolder(), "intro.mif");
		File.Copy(Support.Sample("intro.mif"), mif);
		UrlList mifs = new UrlList(new Url(mif));
		controller.CollectUsedData(mifs);
		// The four paragraph styles are expected in this order, and Note gets a CSS ruleset
		// definition.
		Assert.Equal(new[] { "Heading1", "Body", "Heading2", "Note" }, controller.GetUsedParagraphStyles());
		Assert.Equal(new[] { "Emphasis" }, controller.GetUsedCharacterStyles());
		Assert.IsType<TELTATRO.CssKit.CssRulesetItem>(settings.GetCssStylesForFrameParagraphStyle("Note"));

		settings.UsedParagraphStyles.Clear();
		// With the used styles cleared and the file unchanged, collecting again adds nothing, so
		// unchanged sources are not read a second time.
		controller.CollectUsedData(mifs);
		Assert.Empty(controller.GetUsedParagraphStyles());

		// Moving the write time a minute ahead makes the source count as changed, and all four
		// styles come back.
		File.SetLastWriteTime(mif, DateTime.Now.AddMinutes(1));
		controller.CollectUsedData(mifs);
		Assert.Equal(4, controller.GetUsedParagraphStyles().Count);

		settings = new CatapultImportFrameFile(null);
		new ImporterController { ImportDocument = settings }.CollectUsedData(new UrlList(new StringList { Support.Sample("ch1.fm"), Support.Sample("ch2.fm") }));
		// ContentsTOC occurs in both chapters but is expected to be defined only once.
		Assert.Single(settings.ParagraphStyleDefinitions, r => r.Tag == "ContentsTOC");
	}

	[Fact]
	public void PreviewsShowTopicsStylesheetsAndMediaOrSayThatThereIsNone()
	{
		string folder = Support.NewFolder();
		string topic = Path.Combine(folder, "topic.htm");
		// The format "Step <n+>: " is expected to become "Step 1: " in front of the paragraph's
		// text. The relative image source becomes an absolute path in the topic's folder.
		File.WriteAllText(topic, "<html><body><p data-autonum=\"Step &lt;n+&gt;: \">Go</p><img src=\"pic.png\" /></body></html>");
		// pic.tif is never written to disk; its preview is still expected to be a page with an img
		// element that points at the path.
		string tif = Path.Combine(folder, "pic.tif");
		ImporterController controller = new ImporterController { Project = new CatapultProject() };

		string preview = File.ReadAllText(controller.GeneratePreviewUrl(new Url(topic)).ToFileSystemPath());
		Assert.Contains("Step 1: Go", preview);
		Assert.Contains("src=\"" + Path.Combine(folder, "pic.png") + "\"", preview);
		// A stylesheet preview repeats the file's content unchanged, while a PNG is its own
		// preview URL.
		Assert.Equal(File.ReadAllText(Support.Sample("styles.css")), File.ReadAllText(controller.GeneratePreviewUrl(new Url(Support.Sample("styles.css"))).ToFileSystemPath()));
		Assert.Equal(Path.Combine(folder, "pic.png"), controller.GeneratePreviewUrl(new Url(Path.Combine(folder, "pic.png"))).ToString());
		Assert.Contains("<img src=\"" + tif + "\"", File.ReadAllText(controller.GeneratePreviewUrl(new Url(tif)).ToFileSystemPath()));
		// A MIF source has no preview, so a page saying so is expected.
		Assert.Contains("(no preview available)", File.ReadAllText(controller.GeneratePreviewUrl(new Url(Support.Sample("intro.mif"))).ToFileSystemPath()));
	}
}
