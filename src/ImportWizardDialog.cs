/*
 * Collects settings for importing source documents into a project, moving them between a property
 * bag that the wizard pages read and write and an import-document object that is saved to disk.
 * The constructor registers nine pages and fills the bag from the document's defaults.
 * OnDialogInit prefills files from a startup URL or dropped URLs, and GetNextPage walks the pages
 * in a fixed order. ScanSourceFiles runs a temporary controller to resolve the chosen files into
 * MIF and book lists, and SetImporterSettings later passes those lists and the document to the
 * real controller, so the scan must succeed first or the lists stay null. WriteImportDocument
 * copies the bag back into the document and saves it.
 */
using System;
using System.Text;
using System.Windows.Forms;

using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.FramePluginKit;
using TELTATRO.ReplicatedFileSystemKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultFrameImportUserInterfaceKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	/// <summary>
	/// ImportWizard dialog for importing FrameMaker documents
	/// </summary>
	public class ImportWizardDialog : ImportWizardDialogBase, IFrameImportDialog
	{
		#region Instance Variables
		/// <summary>
		/// Created with a null argument and filled by SetDefaults in the constructor; replacing it
		/// through ImportDocument pushes its values into the bag.
		/// </summary>
		CatapultImportFrameFile mImportDocument = new CatapultImportFrameFile(null);
		/// <summary>
		/// Created at the end of the constructor; its SourceUrls and MifBooks are filled only by a
		/// successful ScanSourceFiles.
		/// </summary>
		FrameImporter mImporter;
		/// <summary>
		/// Stays null until ScanSourceFiles succeeds, and SetImporterSettings hands it to the
		/// controller as it is.
		/// </summary>
		UrlList mMifBookFiles;
		/// <summary>
		/// Explicit interface member that simply reads and writes the base dialog's TempUrl.
		/// </summary>
		IUrl IFrameImportDialog.TempUrl { get { return base.TempUrl; } set { base.TempUrl = value; } }
		#endregion

		public CatapultImportFrameFile ImportDocument { 
			get { return (mImportDocument); } 
			// Assigning swaps the document and at once copies its values into the bag and reloads
			// the pages through LoadImportDocument.
			set { mImportDocument = value; LoadImportDocument(); }
		}

		public IImporter Importer { get { return (mImporter); } }
		/// <summary>
		/// Returns the same instance as the public Importer, typed as the concrete importer for
		/// callers of the interface.
		/// </summary>
		FrameImporter IFrameImportDialog.Importer { get { return (mImporter); } }
		UrlList IFrameImportDialog.CollectStylesheets() { return (base.CollectStylesheets()); }

		#region Construction
		public ImportWizardDialog(bool newProject = false)
		{
			HelpSystemCSHID = "Import_FrameMaker_Wizard";
			// The project page asks for a new project either when the caller requests one or when
			// no project is open.
			bool projectNeeded = newProject || (CurrentProject == null);
			ImportEnterProjectInfoDialogPage importEnterProjectInfoDialogPage = new ImportEnterProjectInfoDialogPage();
			importEnterProjectInfoDialogPage.ForNewProject = projectNeeded;
			// Each page key is its name plus the import-type suffix, and GetNextPage and FindPage
			// rely on these exact joined strings, so renaming a page means changing every place
			// that uses it.
			AddPage(new ImportSelectImportFileDialogPage(), "ImportFile" + "FrameMaker");
			AddPage(importEnterProjectInfoDialogPage, "ProjectInfo" + "FrameMaker");
			AddPage(new ImportSelectSourceFilesDialogPage(), "SourceFiles" + "FrameMaker");
			AddPage(new ImportBreakOnStylesDialogPage(), "BreakOnStyles" + "FrameMaker");
			AddPage(new ImportOptionsDialogPage(), "Options" + "FrameMaker");
			AddPage(new ImportSelectStylesDialogPage(), "SelectStylesheet" + "FrameMaker");
			AddPage(new ImportMapStylesDialogPage(StyleMapType.Paragraph), "MapStylesPara" + "FrameMaker");
			AddPage(new ImportMapStylesDialogPage(StyleMapType.Character),"MapStylesChar" + "FrameMaker");
			AddPage(new ImportMapStylesDialogPage(StyleMapType.XRef), "MapStylesXRef" + "FrameMaker");

			WizardHeading = S.Get(86, "Import FrameMaker Documents...");
			WizardSubheading = "";
			Text = S.Get(87, "Import FrameMaker Wizard");
			// Must equal the suffix used in the page keys, because OnDialogInit finds the project
			// page with "ProjectInfo" + ImportType.
			ImportType = "FrameMaker";
			// Must run before the bag is filled, since the lines below copy the document's current
			// values.
			mImportDocument.SetDefaults();
			PropertyBag = new PropertyBag(DialogPropertyPath.Delimiter);

			// Fills the bag so the option pages open showing the defaults; AnchoredFrameHandling
			// is not filled here, so WriteImportDocument uses its own fallback unless a page sets
			// it.
			PropertyBag["attribute_ConvertInlineFormatting"] = mImportDocument.ConvertInlineFormatting;
			PropertyBag["attribute_PreserveSourceStyles"] = mImportDocument.PreserveSourceStyles;
			PropertyBag["attribute_KeepSourceLinks"] = mImportDocument.KeepSourceLinks;
			
			PropertyBag["attribute_AddContinuedLinks"] = mImportDocument.AddContinuedLinks;
			PropertyBag["attribute_AddContinuedFromLinks"] = mImportDocument.AddContinuedFromLinks;
			PropertyBag["attribute_ContinuedLinkFormat"] = mImportDocument.ContinuedLinkFormat;
			PropertyBag["attribute_ContinuedFromLinkFormat"] = mImportDocument.ContinuedFromLinkFormat;

			PropertyBag["attribute_UseMinCharLimit"] = mImportDocument.UseMinCharLimit;
			PropertyBag["attribute_UseMaxCharLimit"] = mImportDocument.UseMaxCharLimit;
			PropertyBag["attribute_MinCharLimit"] = mImportDocument.MinCharLimit;
			PropertyBag["attribute_MaxCharLimit"] = mImportDocument.MaxCharLimit;

			PropertyBag["attribute_AutoSync"] = mImportDocument.AutoSync;
			PropertyBag["attribute_GenerateImages"] = mImportDocument.GenerateImages;
			PropertyBag["attribute_GenerateCaptureImages"] = mImportDocument.GenerateCaptureImages;

			PropertyBag["attribute_FilenameLength"] = mImportDocument.FilenameLength;

			PropertyBag["attribute_PassthroughMarkerMethod"] = mImportDocument.PassthroughMarkerMethod;
			PropertyBag["attribute_EnablePassthroughMarkers"] = mImportDocument.EnablePassthroughMarkers;
			PropertyBag["attribute_PreserveImageSize"] = mImportDocument.PreserveImageSize;
			PropertyBag["attribute_CreateTableStyleForTables"] = mImportDocument.CreateTableStyleForTables;
			PropertyBag["attribute_ReimportTableStyles"] = mImportDocument.ReimportTableStyles;

			PropertyBag["attribute_ConvertMathFullFormToMathML"] = mImportDocument.ConvertMathFullFormToMathML;

			// Assigns the same bag object, not a copy, so accepted values and edited values are
			// one store.
			AcceptPropertyBag = PropertyBag;

			mImporter = new FrameImporter();
		}
		#endregion

		#region Operation Methods
		protected override void OnDialogInit(System.EventArgs e)
		{
			base.OnDialogInit (e);
			// userFile based off command-line startup (e.g, when
			// OnDemand converter is launched by clicking Preview
			// from FrameMaker full):
			if (StartupUrl != null)
			{
				// A saved import-settings file is loaded as a whole import document, while raw
				// source files only prefill the file list; other extensions are ignored.
				if (StartupUrl.HasExtensionIn(CatapultImportFile.ExtensionList))
				{
					PropertyBag["attribute_ImportDocument"] = StartupUrl.ToFileSystemPath();
				}
				else if (StartupUrl.HasExtensionIn("fm;mif;book;bookmif"))
				{
					PropertyBag["attribute_SourceFiles"] = StartupUrl.ToFileSystemPath();
				}
			}
			else if (DroppedUrls != null)
			{
				((ImportEnterProjectInfoDialogPage)FindPage("ProjectInfo" + ImportType)).ProjectUrl = CurrentProject.SourceUrl;
				PropertyBag["attribute_SourceFiles"] = DroppedUrls.ToString("|");
				SelectPage("SourceFilesFrameMaker");
			}
		}

		public override IImporterController CreateImporterController(Control refc)
		{
			return (new ImporterController(refc));
		}

		protected override void CheckStylesheets()
		{
			// Merge stylesheet and topic styles into project:
			if (!(mImportDocument.Stylesheet.IsEmpty))
			{
				// Copies the chosen stylesheet into Resources/Stylesheets under the project's
				// content folder, keeping its file name, and makes that copy the primary
				// stylesheet.
				IUrl newcss = mWorkingProject.ContentFolder.AddFolder("Resources").AddFolder("Stylesheets").AddFile(mImportDocument.Stylesheet.Name);
				FileSystem.Shared.CopyFile(mImportDocument.Stylesheet, newcss);
				PrimaryCss = newcss;
			}
		}

		protected override bool SetImporterSettings(IImporterController importer, string targetName, string targetFolder, bool isNewProject)
		{
			// The cast expects the controller made by CreateImporterController; base settings are
			// applied first, then the import-specific ones.
			ImporterController flareImporter = (ImporterController)importer;
			base.SetImporterSettings (importer, targetName, targetFolder, isNewProject);
			flareImporter.ImportDocument = mImportDocument;
			if (!mImportDocument.Stylesheet.IsEmpty)
			{
				flareImporter.PrimaryCss = mImportDocument.Stylesheet;
			}
			// For an existing project the controller also gets a scratch subfolder of the
			// project's temp folder and the document's generated and source file lists.
			if (!isNewProject)
			{
				flareImporter.TempFolder = mWorkingProject.TempFolder.AddFolder("FrameImport");
				flareImporter.OutputFiles = mImportDocument.GeneratedFiles;
				flareImporter.SourceFiles = mImportDocument.Files;
			}
			// These lists come from ScanSourceFiles and are null if it has not succeeded.
			flareImporter.MifFiles = mSourceFiles;
			flareImporter.MifBookFiles = mMifBookFiles;
			return true;
		}

		/// <summary>
		/// Loads the wizard values from ImportDocument
		/// </summary>
		protected void LoadImportDocument()
		{
			// Null name or folder is skipped so the bag keeps whatever value it already holds.
			if (mImportDocument.ProjectName != null)
				PropertyBag["attribute_ProjectName"] = mImportDocument.ProjectName;
			if (mImportDocument.ProjectFolder != null)
				PropertyBag["attribute_ProjectFolder"] = mImportDocument.ProjectFolder;

			PropertyBag["attribute_Stylesheet"] = mImportDocument.Stylesheet;
			// Lists are flattened with '|' to match the splits in ScanSourceFiles and
			// WriteImportDocument.
			PropertyBag["attribute_TopicStyles"] = mImportDocument.NewTopicStyles.Save("|");
			PropertyBag["attribute_SourceFiles"] = mImportDocument.Files.ToString("|");
			
			PropertyBag["attribute_KeepSourceLinks"] = mImportDocument.KeepSourceLinks;
			PropertyBag["attribute_PreserveSourceStyles"] = mImportDocument.PreserveSourceStyles;
			PropertyBag["attribute_ConvertInlineFormatting"] = mImportDocument.ConvertInlineFormatting;
			
			PropertyBag["attribute_AddContinuedLinks"] = mImportDocument.AddContinuedLinks;
			PropertyBag["attribute_AddContinuedFromLinks"] = mImportDocument.AddContinuedFromLinks;
			PropertyBag["attribute_ContinuedLinkFormat"] = mImportDocument.ContinuedLinkFormat;
			PropertyBag["attribute_ContinuedFromLinkFormat"] = mImportDocument.ContinuedFromLinkFormat;

			PropertyBag["attribute_UseMaxCharLimit"] = mImportDocument.UseMaxCharLimit;
			PropertyBag["attribute_UseMinCharLimit"] = mImportDocument.UseMinCharLimit;
			PropertyBag["attribute_MaxCharLimit"] = mImportDocument.MaxCharLimit;
			PropertyBag["attribute_MinCharLimit"] = mImportDocument.MinCharLimit;
			
			// Pushes the refreshed bag back into the pages so they show the loaded values.
			ReloadFromPropertyBag(PropertyBag);
		}
	
		public override bool ScanSourceFiles()
		{
			// Reads the root dialog's bag; an empty list stops here with an error and leaves any
			// earlier scan results in place.
			UrlList mifFiles = new UrlList(RootDialog.PropertyBag.GetString("attribute_SourceFiles"), '|');
			if (mifFiles.Count == 0)
			{
				UA.ReportException(S.Get(127, "FrameMaker documents have not been selected for import."));
				return (false);
			}
			else
			{
				// Each scan gets a fresh temporary folder and a throwaway controller attached to
				// the parent wizard.
				TempFolder = Url.GenerateTemporaryDirectory("FrameImport1");
				ImporterController importer = new ImporterController(ParentWizard);
				importer.TempFolder = TempFolder;
				importer.SourceFiles = mifFiles;
				importer.ImportDocument = mImportDocument;
				bool success = importer.ScanSourceFiles();
				// Results are cached only on success, both for SetImporterSettings and for the
				// importer exposed by this dialog.
				if (success)
				{
					mSourceFiles = importer.MifFiles;
					mMifBookFiles = importer.MifBookFiles;
					mImporter.SourceUrls = importer.MifFiles;
					mImporter.MifBooks = importer.MifBookFiles;
				}
				return (success);
			}
		}

		protected override void WriteImportDocument(string targetFolder)
		{
			mImportDocument.ProjectName = PropertyBag.GetString("attribute_ProjectName");
			mImportDocument.ProjectFolder = PropertyBag.GetString("attribute_ProjectFolder");
			mImportDocument.Stylesheet = new Url(PropertyBag.GetString("attribute_Stylesheet"));
			mImportDocument.KeepSourceLinks = PropertyBag.GetBoolean("attribute_KeepSourceLinks", false);
			mImportDocument.PreserveSourceStyles = PropertyBag.GetBoolean("attribute_PreserveSourceStyles", false);
			mImportDocument.ConvertInlineFormatting = PropertyBag.GetBoolean("attribute_ConvertInlineFormatting", false);
			mImportDocument.AddContinuedLinks = PropertyBag.GetBoolean("attribute_AddContinuedLinks", false);
			mImportDocument.AddContinuedFromLinks = PropertyBag.GetBoolean("attribute_AddContinuedFromLinks", false);
			mImportDocument.ContinuedLinkFormat = PropertyBag.GetString("attribute_ContinuedLinkFormat");
			mImportDocument.ContinuedFromLinkFormat = PropertyBag.GetString("attribute_ContinuedFromLinkFormat");
			// Passes 5000, 1000 and 24 as fallbacks for the numeric settings when the stored text
			// is used to get an int.
			mImportDocument.MaxCharLimit = Value.GetIntValue(PropertyBag.GetString("attribute_MaxCharLimit"), 5000);
			mImportDocument.MinCharLimit = Value.GetIntValue(PropertyBag.GetString("attribute_MinCharLimit"), 1000);
			mImportDocument.UseMaxCharLimit = PropertyBag.GetBoolean("attribute_UseMaxCharLimit", false);
			mImportDocument.UseMinCharLimit = PropertyBag.GetBoolean("attribute_UseMinCharLimit", false);
			mImportDocument.AutoSync = PropertyBag.GetBoolean("attribute_AutoSync", false);
			mImportDocument.AnchoredFrameHandling = PropertyBag.GetString("attribute_AnchoredFrameHandling", "flattened");
			mImportDocument.FilenameLength = Value.GetIntValue(PropertyBag.GetString("attribute_FilenameLength"), 24);
			mImportDocument.EnablePassthroughMarkers = PropertyBag.GetBoolean("attribute_EnablePassthroughMarkers", true);
			mImportDocument.PassthroughMarkerMethod = PropertyBag.GetString("attribute_PassthroughMarkerMethod", "text");
			mImportDocument.PreserveImageSize = PropertyBag.GetBoolean("attribute_PreserveImageSize", true);
			mImportDocument.CreateTableStyleForTables = PropertyBag.GetBoolean("attribute_CreateTableStyleForTables", true);
			mImportDocument.ReimportTableStyles = PropertyBag.GetBoolean("attribute_ReimportTableStyles", true);
			mImportDocument.ConvertMathFullFormToMathML = PropertyBag.GetBoolean("attribute_ConvertMathFullFormToMathML", true);

			StringList styles = new StringList(PropertyBag.GetString("attribute_TopicStyles"), '|', false);			
			mImportDocument.NewTopicStyles = styles;

			UrlList sourceFiles = new UrlList(PropertyBag.GetString("attribute_SourceFiles"), '|');
			mImportDocument.Files = sourceFiles;

			// With no source files nothing is saved; otherwise the save path is the first source
			// file with its extension swapped, for example chapter1.mif becoming chapter1 plus the
			// import-file extension, made unique inside targetFolder.
			if (sourceFiles.Count > 0)
			{
				Url saveUrl = sourceFiles[0].Clone();
				saveUrl.Extension = CatapultImportFrameFile.Extension;
				IUrl saveFile = GenerateUniqueSavePath( saveUrl, targetFolder);

				mImportDocument.Save(saveFile);
			}
		}
	
		public override string GetNextPage(string currentPage)
		{
			// Pages run in a fixed line; the last page and any unknown key return null, which ends
			// forward navigation.
			switch (currentPage)
			{
				case "ImportFileFrameMaker":
					return ("ProjectInfoFrameMaker");
				case "ProjectInfoFrameMaker":
					return ("SourceFilesFrameMaker");
				case "SourceFilesFrameMaker":
					return ("BreakOnStylesFrameMaker");
				case "BreakOnStylesFrameMaker":
					return ("OptionsFrameMaker");
				case "OptionsFrameMaker":
					return ("SelectStylesheetFrameMaker");
				case "SelectStylesheetFrameMaker":
					return ("MapStylesParaFrameMaker");
				case "MapStylesParaFrameMaker":
					return ("MapStylesCharFrameMaker");
				case "MapStylesCharFrameMaker":
					return ("MapStylesXRefFrameMaker");
				case "MapStylesXRefFrameMaker":
					return (null);
				default:
					return (null);
			}
		}


		/// <summary>
		/// Checks to see if FrameMaker, req'd to generate the output, is installed.  If
		/// so, will check if the Flare plugin is installed and offers to install it.
		/// </summary>
		/// <returns>True if FrameMaker and the plugin are installed; else false.</returns>
		public override bool CheckRequiredProgramInstalled()
		{
			FramePlugin	plugin = new FramePlugin();
			// A null version lookup is treated as the program not being installed, which stops the
			// import; an unsupported version only warns and goes on.
			if (plugin.LookupHighestFrameMakerVersion() == null)
			{
				UA.Format(S.Get(34, "Adobe FrameMaker is required to import a FrameMaker document."));
				UA.ReportException();
				return (false);
			}
			else if (!plugin.IsSupportedVersion())
			{				
				UA.Format(S.Get(182, "Your version of FrameMaker is not officially supported in this version of Flare. Results may vary."));
				UA.ReportWarning();
			}

			bool	isInstalled = false;
			// An exception while checking for the plugin is shown to the user and counts as
			// failure.
			try
			{
				isInstalled = plugin.CheckFrameMakerPluginInstalled();
			}
			catch (Exception e)
			{
				UA.Format(e.Message);
				UA.ReportException();
				return (false);
			}

			// When the plugin is missing the user may install it; declining or a failed install
			// returns false, and a successful install returns true without checking again.
			if (!isInstalled)
			{
				UA.Format(S.Get(35, "The TorbeTra Flare plugin for FrameMaker is not installed.\n\nDo you want to install it?"));
				if (!UA.ConfirmYesNo())
					return (false);
				else
				{
					try
					{
						plugin.InstallFrameMakerPlugin();
					}
					catch (Exception e)
					{
						UA.Format(S.Get(38, "Failed to install the FrameMaker plugin") + Environment.NewLine + Environment.NewLine + e.Message);
						UA.ConfirmOK();
						return (false);
					}
				}
			}
			return (true);
		}
		#endregion
	}
}
