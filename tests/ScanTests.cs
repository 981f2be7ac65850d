/*
 * Runs the importer's scan over sample documents and books, checking which MIF files it writes,
 * which paragraph and table styles it collects, and how stale MIFs, same-named chapters, lock
 * files, missing chapters and unsaveable documents are handled. The last test drives the wizard's
 * check for the FrameMaker installation and its plug-in. Each test builds its own scanner through
 * Scanner, which gets a new temporary folder every time, so MIF files from one test never reach
 * another. The constructor points FRAMEMAKER_HOME back at the shared installation before each
 * test, because the wizard test switches that variable to other copies.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultFrameImportUserInterfaceKit;
using TELTATRO.CoreKit;
using Xunit;

/// <summary>FrameMaker documents and books saved as MIF and scanned for their styles, and the FrameMaker check.</summary>
public class ScanTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test and undoes any
	/// change the wizard test made to the environment variable.
	/// </summary>
	public ScanTests() { Support.InstallFrameMaker(); }

	/// <summary>
	/// With withoutUI true, a missing chapter surfaces as a LogEntryException; with false, it goes
	/// through UserAssistent prompts, as the two missing-chapter tests show.
	/// </summary>
	static ImporterController Scanner(bool withoutUI, params string[] sources)
	{
		return new ImporterController(null)
		{
			RunWithoutUI = withoutUI,
			TempFolder = Url.GenerateTemporaryDirectory("Tests"),
			SourceFiles = new UrlList(new StringList(sources)),
			ImportDocument = new CatapultImportFrameFile(null),
		};
	}

	/// <summary>
	/// Keeps only the file names in list order, so assertions do not depend on the temporary
	/// folder's path.
	/// </summary>
	static string[] Names(UrlList urls) { return urls.Select(u => u.Name).ToArray(); }

	[Fact]
	public void ABookIsSavedAsMifWithItsChaptersAndTheirStylesAreCollected()
	{
		ImporterController scanner = Scanner(true, Support.Sample("manual.book"));
		Assert.True(scanner.ScanSourceFiles());
		Assert.Equal(new[] { "ch1.mif", "ch2.mif" }, Names(scanner.MifFiles));
		// The book itself becomes manual.mif and is listed apart from its chapters.
		Assert.Equal(new[] { "manual.mif" }, Names(scanner.MifBookFiles));
		// Support.Files gives relative names in sorted order, so all three MIFs must sit directly
		// in the scanner's temporary folder.
		Assert.Equal(new[] { "ch1.mif", "ch2.mif", "manual.mif" }, Support.Files(scanner.TempFolder.ToFileSystemPath(), "*.mif"));
		// The order is compared exactly, and the table of contents and index styles are still
		// collected here; the wizard's style page leaves them out later.
		Assert.Equal(new[] { "ContentsTOC", "Heading1", "Body", "CellBody", "IndexIX" }, scanner.GetUsedParagraphStyles());
		Assert.Equal(new[] { "Format A" }, scanner.GetUsedTableStyles());
	}

	[Fact]
	public void AMifNewerThanItsSourceIsUsedAgain()
	{
		ImporterController scanner = Scanner(true, Support.Sample("ch1.fm"));
		string mif = Path.Combine(scanner.TempFolder.ToFileSystemPath(), "ch1.mif");
		// The MIF is dated one minute after its source, so the scan reuses it rather than saving
		// the document again, and only its single style is collected.
		File.WriteAllText(mif, "<MIFFile 2015> <TextFlow <Para <PgfTag `Earlier'> <ParaLine <String `Saved before'> > > >");
		File.SetLastWriteTime(mif, File.GetLastWriteTime(Support.Sample("ch1.fm")).AddMinutes(1));
		Assert.True(scanner.ScanSourceFiles());
		Assert.Equal(new[] { "Earlier" }, scanner.GetUsedParagraphStyles());
	}

	[Fact]
	public void ChaptersWithTheSameNameInTwoFoldersAreSavedAsMifsOfTheirOwn()
	{
		// Both copies are named ch1.fm but hold different documents, so two distinct MIF entries
		// show that the second did not overwrite the first.
		string first = Path.Combine(Support.NewFolder(), "ch1.fm"), second = Path.Combine(Support.NewFolder(), "ch1.fm");
		File.Copy(Support.Sample("ch1.fm"), first);
		File.Copy(Support.Sample("ch2.fm"), second);
		ImporterController scanner = Scanner(true, first, second);
		Assert.True(scanner.ScanSourceFiles());
		Assert.Equal(2, scanner.MifFiles.Distinct().Count());
		Assert.Contains("CellBody", scanner.GetUsedParagraphStyles());
	}

	[Fact]
	public void LockFilesAreRemovedAndASharePointDocumentIsScannedFromALocalCopy()
	{
		string folder = Support.NewFolder();
		string chapter = Path.Combine(folder, "ch1.fm");
		File.Copy(Support.Sample("ch1.fm"), chapter);
		// An empty lock file beside the chapter must be gone once the scan has run.
		File.WriteAllText(chapter + ".lck", "");
		// The sharepoint: prefix sends the path through the local-copy branch, whose MIF name
		// starts with MCSP instead of the chapter's own name.
		ImporterController scanner = Scanner(true, "sharepoint:" + chapter);
		Assert.True(scanner.ScanSourceFiles());
		Assert.False(File.Exists(chapter + ".lck"));
		Assert.StartsWith("MCSP", scanner.MifFiles.Single().Name);
		Assert.Contains("ContentsTOC", scanner.GetUsedParagraphStyles());
	}

	[Fact]
	public void WithoutUIAMissingChapterThrowsItsLogEntry()
	{
		// Without UI there is no prompt to skip the chapter, so the scan throws and the message
		// names the absent chapter's path.
		LogEntryException e = Assert.Throws<LogEntryException>(() => Scanner(true, Support.Sample("missing.book")).ScanSourceFiles());
		Assert.Equal("Missing FrameMaker chapter document " + Support.Sample("lost.fm"), e.LogEntry.Message);
	}

	[Fact]
	public void WithUIAMissingChapterMayBeSkippedAndADocumentFrameMakerCannotSaveIsReported()
	{
		// Answering true continues past the missing-chapter prompt, so the scan succeeds with only
		// ch1.
		UserAssistent.Answer(true);
		ImporterController scanner = Scanner(false, Support.Sample("missing.book"));
		Assert.True(scanner.ScanSourceFiles());
		Assert.Equal("Missing FrameMaker chapter document:\n\n" + Support.Sample("lost.fm") + "\n\nWould you like to continue import?", UserAssistent.Messages.Last());
		Assert.Equal(new[] { "ch1.mif" }, Names(scanner.MifFiles));

		UserAssistent.Answer(true);
		// broken.fm cannot be saved as MIF, so the scan returns false and MifFiles stays null,
		// even though intro.mif is already a MIF.
		scanner = Scanner(false, Support.Sample("broken.fm"), Support.Sample("intro.mif"));
		Assert.False(scanner.ScanSourceFiles());
		Assert.Equal("Failed to save " + Support.Sample("broken.fm") + " as MIF", UserAssistent.Messages.Last());
		Assert.Null(scanner.MifFiles);
	}

	[Fact]
	public void TheWizardNeedsFrameMakerAndOffersToInstallItsPlugin()
	{
		new TELTATRO.AppKit.Application();
		using (ImportWizardDialog wizard = new ImportWizardDialog())
		{
			// With no FRAMEMAKER_HOME set, Run ends in Cancel and reports that FrameMaker is
			// required.
			Support.UseFrameMaker(null);
			UserAssistent.Answer(true);
			Assert.Equal(DialogResult.Cancel, wizard.Run(null));
			Assert.Equal("Adobe FrameMaker is required to import a FrameMaker document.", UserAssistent.Messages.Last());

			// A fresh copy has no plug-in, and declining the offer to install it leaves the check
			// false.
			string home = Support.CopyFrameMakerHome();
			Support.UseFrameMaker(home);
			UserAssistent.Answer(false);
			Assert.False(wizard.CheckRequiredProgramInstalled());
			Assert.Contains("plugin for FrameMaker is not installed", UserAssistent.Messages.Last());

			// A version file holding 9.0 adds an unsupported-version warning as the second-to-last
			// message; two true answers accept both prompts, and the plug-in is copied under
			// fminit/Plugins.
			File.WriteAllText(Path.Combine(home, "version"), "9.0");
			UserAssistent.Answer(true, true);
			Assert.True(wizard.CheckRequiredProgramInstalled());
			Assert.StartsWith("Your version of FrameMaker is not officially supported", UserAssistent.Messages[UserAssistent.Messages.Count - 2]);
			Assert.True(File.Exists(Path.Combine(home, "fminit", "Plugins", "CatapultFrameImport.dll")));

			home = Support.CopyFrameMakerHome();
			// A plain file where the fminit folder should be makes the plug-in install fail, so
			// the check returns false even though both prompts are accepted.
			File.WriteAllText(Path.Combine(home, "fminit"), "not a folder");
			Support.UseFrameMaker(home);
			UserAssistent.Answer(true, true);
			Assert.False(wizard.CheckRequiredProgramInstalled());
			Assert.StartsWith("Failed to install the FrameMaker plugin", UserAssistent.Messages.Last());
		}
		// Restores the shared installation for the tests that follow.
		Support.InstallFrameMaker();
	}
}
