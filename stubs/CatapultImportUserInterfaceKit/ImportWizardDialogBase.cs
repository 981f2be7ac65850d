// Replaces TELTATRO.CatapultImportUserInterfaceKit's ImportWizardDialogBase, the host's import wizard:
// it checks the required program before it opens and, on Finish, runs the import into a temporary
// copy of the target project through the import type's controller.
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>What the wizard sets on an import type's controller before it runs the import.</summary>
	public interface IImporterController
	{
		IProject Project { get; set; }
		IUrl TempTargetFolder { get; set; }
		IUrl RealTargetFolder { get; set; }
		IUrl TempFolder { get; set; }
		IUrl PrimaryCss { get; set; }
		bool DeleteOld { get; set; }
		IUrl NewProjectFileUrl { get; set; }
		Task<bool> ImportAsync();
	}

	public abstract class ImportWizardDialogBase : WizardDialog
	{
		protected CatapultProject mWorkingProject;
		protected UrlList mSourceFiles;
		CatapultProject mTargetProject;

		public CatapultProject CurrentProject { get { return AppKit.Application.Shared == null ? null : AppKit.Application.Shared.CurrentProject; } }
		public string ImportType { get; set; }
		public Url StartupUrl { get; set; }
		public UrlList DroppedUrls { get; set; }
		public IUrl PrimaryCss { get; set; }
		public IUrl TempFolder { get; set; }

		/// <summary>The project file that the last import wrote.</summary>
		public IUrl ProjectFileUrl { get; private set; }

		public abstract IImporterController CreateImporterController(Control refControl);
		protected abstract void CheckStylesheets();
		public abstract bool ScanSourceFiles();
		protected abstract void WriteImportDocument(string targetFolder);
		public abstract bool CheckRequiredProgramInstalled();

		/// <summary>The wizard opens only when the program the import needs is installed.</summary>
		public override DialogResult Run(Control owner)
		{
			return CheckRequiredProgramInstalled() ? base.Run(owner) : DialogResult.Cancel;
		}

		/// <summary>The stylesheets of the open project.</summary>
		public UrlList CollectStylesheets()
		{
			return CurrentProject == null ? new UrlList()
				: FileSystem.Shared.CollectFiles(CurrentProject.ContentFolder, CatapultCssFile.FilePatterns, FileTreeOperation.Recursive, HiddenAttributeOperation.Exclude);
		}

		/// <summary>A path in targetFolder with url's file name, numbered when that file exists.</summary>
		protected IUrl GenerateUniqueSavePath(IUrl url, string targetFolder)
		{
			Url folder = new Url(targetFolder);
			IUrl path = folder.AddFile(url.Name);
			for (int i = 1; path.DoesFileExist(); i++)
				path = folder.AddFile(System.IO.Path.GetFileNameWithoutExtension(url.Name) + i, url.Extension);
			return path;
		}

		/// <summary>
		/// The import goes into a temporary target that holds the working project: a new project, or a
		/// copy of the project file of the existing project in the target folder.
		/// </summary>
		protected override async void OnFinish()
		{
			string targetName = PropertyBag.GetString("attribute_ProjectName");
			IUrl target = new Url(PropertyBag.GetString("attribute_ProjectFolder")).AddFolder(targetName);
			UrlList projectFiles = FileSystem.Shared.CollectFiles(target, "*.flprj", FileTreeOperation.TopOnly, HiddenAttributeOperation.Exclude);
			bool isNewProject = projectFiles.Count == 0;
			IUrl tempTarget = Url.GenerateTemporaryDirectory("ImportTarget");
			mWorkingProject = new CatapultProject();
			if (isNewProject)
			{
				mWorkingProject.SourceUrl = tempTarget.AddFile(targetName + ".flprj");
				mWorkingProject.Save();
			}
			else
			{
				mTargetProject = CatapultProject.Load(projectFiles[0]);
				mWorkingProject.SourceUrl = tempTarget.AddFile(projectFiles[0].Name);
				FileSystem.Shared.CopyFile(projectFiles[0], mWorkingProject.SourceUrl);
			}
			try
			{
				WriteImportDocument(Url.GenerateTemporaryDirectory("ImportSettings").ToFileSystemPath());
				CheckStylesheets();
				IImporterController controller = CreateImporterController(this);
				SetImporterSettings(controller, targetName, target.ToFileSystemPath(), isNewProject);
				if (await controller.ImportAsync())
				{
					ProjectFileUrl = controller.NewProjectFileUrl;
					CloseDialog(DialogResult.OK);
				}
			}
			catch (Exception e)
			{
				UA.ReportException(e.Message);
			}
		}

		/// <summary>
		/// The controller gets the project (the working project for a new one, the existing project
		/// otherwise), the temporary and real targets, a temporary folder and the primary stylesheet.
		/// </summary>
		protected virtual bool SetImporterSettings(IImporterController importer, string targetName, string targetFolder, bool isNewProject)
		{
			importer.Project = isNewProject ? mWorkingProject : mTargetProject;
			importer.TempTargetFolder = mWorkingProject.BaseUrl;
			importer.RealTargetFolder = new Url(targetFolder);
			importer.TempFolder = TempFolder ?? Url.GenerateTemporaryDirectory("FrameImport");
			importer.PrimaryCss = PrimaryCss;
			importer.DeleteOld = !isNewProject;
			return true;
		}
	}
}
