/*
 * Drives the import wizard page by page in a dialog that is actually shown, setting controls and
 * pressing buttons as a user would, then checking the property bag and import document behind
 * them. Open lets a test seed the property bag or the import document before it jumps to a page
 * and shows the dialog. Controls are looked up by name inside one page. Pressing mNext reports
 * problems through UserAssistent, so tests set an answer first and then read the last message.
 * Style lists, stylesheet targets and maps are read back through the grids' named columns.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultFrameImportUserInterfaceKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using Xunit;

/// <summary>The wizard's pages, hosted in ImportWizardDialog as the example opens it.</summary>
public class WizardPageTests
{
	/// <summary>
	/// setup runs before SelectPage, so seeded values are what the page loads when it is entered.
	/// </summary>
	static ImportWizardDialog Open(string page, System.Action<ImportWizardDialog> setup = null)
	{
		new TELTATRO.AppKit.Application();
		ImportWizardDialog wizard = new ImportWizardDialog();
		if (setup != null)
			setup(wizard);
		wizard.SelectPage(page);
		wizard.Show();
		return wizard;
	}

	/// <summary>
	/// Searches only under the named page, so controls with the same name on other pages cannot
	/// clash.
	/// </summary>
	static T Find<T>(ImportWizardDialog wizard, string page, string name) where T : Control
	{
		return Support.Find<T>(wizard.FindPage(page), name);
	}

	/// <summary>
	/// Matches on the first column's text and deselects every other row, so each call replaces the
	/// selection.
	/// </summary>
	static void Select(DataGridView grid, params string[] values)
	{
		foreach (DataGridViewRow row in grid.Rows)
			row.Selected = values.Contains(row.Cells[0].Value as string);
	}

	/// <summary>
	/// Values in displayed row order, which the move and sort checks compare.
	/// </summary>
	static string[] Column(DataGridView grid, string column)
	{
		return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value as string).ToArray();
	}

	[Fact]
	public void ProjectInfoOffersDefaultsRefusesAnExistingFolderAndKeepsTheNameForTheNextRun()
	{
		// A fresh config folder means no project name saved by an earlier run; the second dialog
		// at the end reads back the name this one stored.
		System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Support.NewFolder());
		string folder = Support.NewFolder();
		Directory.CreateDirectory(Path.Combine(folder, "Existing"));
		using (ImportWizardDialog wizard = Open("ProjectInfoFrameMaker"))
		{
			ComboBox name = Find<ComboBox>(wizard, "ProjectInfoFrameMaker", "sync_attribute_ProjectName");
			ComboBox projectFolder = Find<ComboBox>(wizard, "ProjectInfoFrameMaker", "sync_attribute_ProjectFolder");
			// The defaults are a generated name and the My Projects folder under the user's
			// documents.
			Assert.StartsWith("NewProject", name.Text);
			Assert.Equal(Path.Combine(Url.UserDocumentsPath.ToFileSystemPath(), "My Projects"), projectFolder.Text);

			// The chosen folder already holds a folder named Existing, so Next reports that it
			// exists and the page stays.
			projectFolder.Text = folder;
			name.Text = "Existing";
			UserAssistent.Answer(true);
			Support.Click(wizard, "mNext");
			Assert.Contains("already exists", UserAssistent.Messages.Last());
			Assert.True(wizard.FindPage("ProjectInfoFrameMaker").Visible);

			// Leading and trailing spaces are trimmed before the name is stored in the bag.
			name.Text = " Fresh ";
			Support.Click(wizard, "mNext");
			Assert.True(wizard.FindPage("SourceFilesFrameMaker").Visible);
			Assert.Equal("Fresh", wizard.PropertyBag.GetString("attribute_ProjectName"));
		}
		// A new dialog offers the last accepted name.
		using (ImportWizardDialog wizard = Open("ProjectInfoFrameMaker"))
			Assert.Equal("Fresh", Find<ComboBox>(wizard, "ProjectInfoFrameMaker", "sync_attribute_ProjectName").Text);
	}

	[Fact]
	public void SourceFilesMoveAndRemoveAndMissingOrIllegalNamesAreRefused()
	{
		// A name containing # is copied to a temporary folder to set off the illegal-filename
		// check.
		string odd = Path.Combine(Support.NewFolder(), "odd#name.mif");
		File.Copy(Support.Sample("intro.mif"), odd);
		string[] files = { Support.Sample("intro.mif"), Support.Sample("guide.mif"), Support.Sample("ch1.fm"), Support.Sample("ch2.fm") };
		// The bag holds the source list as paths joined by |.
		using (ImportWizardDialog wizard = Open("SourceFilesFrameMaker", w => w.PropertyBag["attribute_SourceFiles"] = string.Join("|", files)))
		{
			DataGridView grid = Find<DataGridView>(wizard, "SourceFilesFrameMaker", "sync_attribute_SourceFiles");
			// Moving a single row down swaps it with the row below, and moving it up swaps it
			// back.
			Select(grid, files[0]);
			Support.Click(wizard.FindPage("SourceFilesFrameMaker"), "mDown");
			Assert.Equal(new[] { files[1], files[0], files[2], files[3] }, Column(grid, "SourceFile"));
			Support.Click(wizard.FindPage("SourceFilesFrameMaker"), "mUp");
			Assert.Equal(files, Column(grid, "SourceFile"));
			// Two adjacent selected rows move as a block: moving down puts the third file ahead of
			// both.
			Select(grid, files[0], files[1]);
			Support.Click(wizard.FindPage("SourceFilesFrameMaker"), "mDown");
			Assert.Equal(new[] { files[2], files[0], files[1], files[3] }, Column(grid, "SourceFile"));
			Support.Click(wizard.FindPage("SourceFilesFrameMaker"), "mUp");
			Assert.Equal(files, Column(grid, "SourceFile"));
			// Removing the last two rows rewrites the bag value with the remaining two paths.
			Select(grid, files[2], files[3]);
			Support.Click(wizard.FindPage("SourceFilesFrameMaker"), "mRemove");
			Assert.Equal(files.Take(2), Column(grid, "SourceFile"));
			Assert.Equal(files[0] + "|" + files[1], wizard.PropertyBag.GetString("attribute_SourceFiles"));

			// Reloading from the bag refreshes the grid; the missing path gets a Missing file
			// status, and Next refuses the list.
			wizard.ReloadFromPropertyBag(Bag(wizard, "attribute_SourceFiles", files[0] + "|" + Support.Sample("gone.mif")));
			Assert.Equal("Missing file", grid.Rows[1].Cells["Status"].Value);
			UserAssistent.Answer(true);
			Support.Click(wizard, "mNext");
			Assert.StartsWith("Missing source file", UserAssistent.Messages.Last());

			// The # in the name is refused on Next, and the page stays visible.
			wizard.ReloadFromPropertyBag(Bag(wizard, "attribute_SourceFiles", odd));
			UserAssistent.Answer(true);
			Support.Click(wizard, "mNext");
			Assert.StartsWith("Illegal filename", UserAssistent.Messages.Last());
			Assert.True(wizard.FindPage("SourceFilesFrameMaker").Visible);
		}
	}

	static PropertyBag Bag(ImportWizardDialog wizard, string key, string value)
	{
		wizard.PropertyBag[key] = value;
		return wizard.PropertyBag;
	}

	[Fact]
	public void UsedStylesMoveToNewTopicStylesAndBackWithTocAndIndexStylesHidden()
	{
		// ContentsTOC and IndexIX are left out of the used list while BodyToc stays, and the rest
		// appears sorted by name.
		using (ImportWizardDialog wizard = Open("BreakOnStylesFrameMaker", w => w.ImportDocument.UsedParagraphStyles.AddRange(new[] { "Heading1", "ContentsTOC", "Body", "IndexIX", "BodyToc" })))
		{
			DataGridView used = Find<DataGridView>(wizard, "BreakOnStylesFrameMaker", "mUsedStyles");
			DataGridView topics = Find<DataGridView>(wizard, "BreakOnStylesFrameMaker", "mTopicStyles");
			Assert.Equal(new[] { "Body", "BodyToc", "Heading1" }, Column(used, "Style"));

			Select(used, "Heading1");
			Support.Click(wizard.FindPage("BreakOnStylesFrameMaker"), "mAdd");
			Select(used, "Body");
			Support.Click(wizard.FindPage("BreakOnStylesFrameMaker"), "mAdd");
			// Topic styles show in sorted order, not the order they were added, and are saved to
			// the bag joined by |.
			Assert.Equal(new[] { "Body", "Heading1" }, Column(topics, "Style"));
			Assert.Equal("Body|Heading1", wizard.PropertyBag.GetString("attribute_TopicStyles"));

			// Removing a topic style writes the shorter list back to the bag.
			Select(topics, "Body");
			Support.Click(wizard.FindPage("BreakOnStylesFrameMaker"), "mRemove");
			Assert.Equal(new[] { "Heading1" }, Column(topics, "Style"));
			Assert.Equal("Heading1", wizard.PropertyBag.GetString("attribute_TopicStyles"));
		}
	}

	[Fact]
	public void StylePreviewsShowTheSourceDefinitionOrThatThereAreSeveral()
	{
		CssStylesheet definitions = new CssStylesheet();
		// Note gets two rules, which the preview shows as several definitions instead of one.
		definitions.Parse("Body { font-weight: bold; } Note { color: blue; } Note { color: red; }");
		using (ImportWizardDialog wizard = Open("BreakOnStylesFrameMaker", w =>
		{
			w.ImportDocument.UsedParagraphStyles.AddRange(new[] { "Body", "Note" });
			w.ImportDocument.ParagraphStyleDefinitions.AddRange(definitions.Rules);
		}))
		{
			DataGridView used = Find<DataGridView>(wizard, "BreakOnStylesFrameMaker", "mUsedStyles");
			CustomWebBrowser preview = Support.All<CustomWebBrowser>(wizard.FindPage("BreakOnStylesFrameMaker")).Single();
			Select(used, "Body");
			// The preview puts the rule's declarations inline on a sample paragraph.
			Assert.Contains("style=\"font-weight: bold;\">Big Red Dog</p>", preview.DocumentText);
			Select(used, "Note");
			Assert.Contains("(multiple style definitions)", preview.DocumentText);
			// With nothing selected, the sample paragraph is gone from the preview.
			used.ClearSelection();
			Assert.DoesNotContain("Big Red Dog", preview.DocumentText);
		}
	}

	[Fact]
	public void OptionsFollowTheirCheckboxesAndValidateOnlyWhatIsTicked()
	{
		using (ImportWizardDialog wizard = Open("OptionsFrameMaker"))
		{
			CheckBox split = Find<CheckBox>(wizard, "OptionsFrameMaker", "sync_attribute_UseMaxCharLimit");
			ComboBox threshold = Find<ComboBox>(wizard, "OptionsFrameMaker", "sync_attribute_MaxCharLimit");
			NumericUpDown length = Find<NumericUpDown>(wizard, "OptionsFrameMaker", "sync_attribute_FilenameLength");
			// The threshold stays disabled until splitting is ticked, and it offers preset values.
			Assert.False(threshold.Enabled);
			Assert.Contains("10000", threshold.Items.Cast<object>());
			split.Checked = true;
			Assert.True(threshold.Enabled);
			split.Checked = false;
			// With splitting unticked, the invalid threshold is not checked, so only the
			// out-of-range length of 200 is reported.
			threshold.Text = "many";
			length.Value = 200;
			UserAssistent.Answer(true);
			Support.Click(wizard, "mNext");
			Assert.StartsWith("Filename Length", UserAssistent.Messages.Last());

			// Once splitting is ticked, the invalid threshold stops Next and the page stays.
			length.Value = 30;
			split.Checked = true;
			UserAssistent.Answer(true);
			Support.Click(wizard, "mNext");
			Assert.StartsWith("Split Long Topics Threshold", UserAssistent.Messages.Last());
			Assert.True(wizard.FindPage("OptionsFrameMaker").Visible);

			threshold.Text = "2000";
			// Choosing callout handling disables preserving image size; Next then stores each
			// option, with the radio choice saved as withCallouts.
			Find<RadioButton>(wizard, "OptionsFrameMaker", "mWithCalloutsRadioButton").PerformClick();
			Assert.False(Find<CheckBox>(wizard, "OptionsFrameMaker", "sync_attribute_PreserveImageSize").Enabled);
			Support.Click(wizard, "mNext");
			Assert.True(wizard.FindPage("SelectStylesheetFrameMaker").Visible);
			Assert.True(wizard.PropertyBag.GetBoolean("attribute_UseMaxCharLimit", false));
			Assert.Equal("2000", wizard.PropertyBag.GetString("attribute_MaxCharLimit"));
			Assert.Equal("30", wizard.PropertyBag.GetString("attribute_FilenameLength"));
			Assert.Equal("withCallouts", wizard.PropertyBag.GetString("attribute_AnchoredFrameHandling"));
		}
	}

	[Fact]
	public void TheFormatAndConversionStyleEditorsChangeWhatThePagesHold()
	{
		// One paragraph style is seeded in the import styles XML so the styles editor has a row to
		// change.
		using (ImportWizardDialog wizard = Open("OptionsFrameMaker", w => w.ImportDocument.ImportStyles.XmlDocument.DocumentElement.InnerXml = "<Style Type=\"paragraph\" Name=\"Body\">color: red;</Style>"))
		{
			Button edit = Find<Button>(wizard, "OptionsFrameMaker", "mEdit");
			// The format editor button stays disabled until continued links are ticked.
			Assert.False(edit.Enabled);
			Find<CheckBox>(wizard, "OptionsFrameMaker", "sync_attribute_AddContinuedLinks").Checked = true;
			// The editor dialog is modal, so When is set up before the click to fill it in and
			// accept it from inside its own loop.
			Support.When<TELTATRO.XmlFormatUserInterfaceKit.EditFormatDialog>(d => true, d =>
			{
				Support.Find<TextBox>(d, "mFormat").Text = "(continued in {title})";
				d.AcceptButton.PerformClick();
			});
			edit.PerformClick();
			Assert.Equal("(continued in {title})", wizard.PropertyBag.GetString("attribute_ContinuedLinkFormat"));

			Support.Click(wizard, "mNext");
			// Same for the import styles editor, found as any shown form that contains one; only
			// its first row's Css cell is changed.
			Support.When<Form>(f => Support.All<TELTATRO.CatapultImportStylesEditorKit.CatapultImportStylesEditor>(f).Any(), f =>
			{
				Support.All<DataGridView>(f).Single().Rows[0].Cells["Css"].Value = "color: green;";
				f.AcceptButton.PerformClick();
			});
			Find<Button>(wizard, "SelectStylesheetFrameMaker", "mImportStyles").PerformClick();
			// Accepting writes the edited CSS back into the Style element.
			Assert.Equal("color: green;", wizard.ImportDocument.ImportStyles.XmlDocument.DocumentElement.InnerText);
		}
	}

	[Fact]
	public void GoingBackSkipsValidation()
	{
		using (ImportWizardDialog wizard = Open("ProjectInfoFrameMaker"))
		{
			Support.Click(wizard, "mNext");
			Support.Click(wizard, "mBack");
			Support.Click(wizard, "mNext");
			// The source list is emptied, yet going Back must add no message.
			Find<DataGridView>(wizard, "SourceFilesFrameMaker", "sync_attribute_SourceFiles").Rows.Clear();
			int messages = UserAssistent.Messages.Count;
			Support.Click(wizard, "mBack");
			Assert.True(wizard.FindPage("ProjectInfoFrameMaker").Visible);
			Assert.Equal(messages, UserAssistent.Messages.Count);
		}
	}

	[Fact]
	public void AChosenStylesheetGivesItsClassesAsTargetsAndMapAndUnmapChangeTheImportMap()
	{
		using (ImportWizardDialog wizard = Open("SelectStylesheetFrameMaker", w => w.ImportDocument.UsedParagraphStyles.AddRange(new[] { "Body", "Heading1" })))
		{
			// Choosing not to preserve source styles disables the import styles button and stores
			// False in the bag.
			Find<ComboBox>(wizard, "SelectStylesheetFrameMaker", "sync_attribute_Stylesheet").Text = Support.Sample("styles.css");
			Find<RadioButton>(wizard, "SelectStylesheetFrameMaker", "mDontPreserve").PerformClick();
			Assert.False(Find<Button>(wizard, "SelectStylesheetFrameMaker", "mImportStyles").Enabled);
			Support.Click(wizard, "mNext");
			Assert.Equal("False", wizard.PropertyBag.GetString("attribute_PreserveSourceStyles"));

			DataGridView sources = Find<DataGridView>(wizard, "MapStylesParaFrameMaker", "mTable");
			DataGridView targets = Find<DataGridView>(wizard, "MapStylesParaFrameMaker", "mTargetTable");
			// The targets include the stylesheet's classes and elements plus a p.(FrameMaker
			// Style) entry.
			string[] offered = Column(targets, "TargetStyle");
			Assert.Contains("p.note", offered);
			Assert.Contains("h1", offered);
			Assert.Contains("p.(FrameMaker Style)", offered);

			Select(sources, "Body");
			Select(targets, "p.note");
			// Map stores the pair in ParagraphStylesMap and shows the target in the Body row,
			// which is the first row.
			Support.Click(wizard.FindPage("MapStylesParaFrameMaker"), "mMap");
			Assert.Equal("p.note", wizard.ImportDocument.ParagraphStylesMap["Body"]);
			Assert.Equal("p.note", sources.Rows[0].Cells["TargetStyle"].Value);

			Select(sources, "Body");
			// Unmap removes the Body key from the map.
			Support.Click(wizard.FindPage("MapStylesParaFrameMaker"), "mUnmap");
			Assert.False(wizard.ImportDocument.ParagraphStylesMap.ContainsKey("Body"));
		}
	}
}
