/*
 * Runs an import of FrameMaker sources into a project in stages, using the settings held in this
 * controller's fields. ConfirmDeleteOld works out which earlier outputs to delete and which
 * existing project files must not be overwritten. ScanSourceFiles turns the source files into MIF
 * and MIF book lists. ImportAsync then runs a FrameImporter into a temporary target folder, lets
 * the user review the results, and moves them into the real target folder. Finally it saves the
 * import document and removes the temporary folders. CollectUsedData and GeneratePreviewUrl serve
 * the dialogs: the first gathers the style tags the MIF files use, and the second builds preview
 * files.
 */
using System.Linq;
namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using TELTATRO.AppKit;
    using TELTATRO.CatapultFrameImportKit;
    using TELTATRO.CatapultImportUserInterfaceKit;
    using TELTATRO.CatapultProjectKit;
    using TELTATRO.CommonInterfacesKit;
    using TELTATRO.CoreKit;
    using TELTATRO.CssKit;
    using TELTATRO.FileBrowserKit;
    using TELTATRO.MifKit;
    using TELTATRO.ReplicatedFileSystemKit;
    using TELTATRO.XmlFormatKit;
    using TELTATRO.XmlKit;
    /// <summary>
    /// Callers set the properties before calling ImportAsync. It reads ImportDocument, Project,
    /// TempTargetFolder, RealTargetFolder and TempFolder, and either SourceFiles or MifFiles.
    /// OutputFiles is also needed when DeleteOld is set.
    /// </summary>
    public class ImporterController: Controller, IImporterController
    {
        /// <summary>
        /// When false, ConfirmDeleteOld returns at once without deleting or protecting anything,
        /// and the importer is told this is a new project import.
        /// </summary>
        private bool mDeleteOld = false;
        public bool DeleteOld
        {
            get { return mDeleteOld; }
            set { mDeleteOld = value; }
        }
        /// <summary>
        /// The setter casts with 'as', so an IImportFile of any other type is stored as null.
        /// </summary>
        private CatapultImportFrameFile mImportDocument = null;
        public IImportFile ImportDocument
        {
            get { return mImportDocument; }
            set { mImportDocument = value as CatapultImportFrameFile; }
        }
        private IUrl mNewProjectFileUrl = null;
        public IUrl NewProjectFileUrl
        {
            get { return mNewProjectFileUrl; }
            set { mNewProjectFileUrl = value; }
        }
        /// <summary>
        /// Before an import this holds the files and timestamps written by the previous run.
        /// ImportAsync replaces it with the new importer outputs, rewrites their folder prefix, and
        /// saves it as the import document's GeneratedFiles.
        /// </summary>
        private UrlTimeStampList mOutputFiles = null;
        public UrlTimeStampList OutputFiles
        {
            get { return mOutputFiles; }
            set { mOutputFiles = value; }
        }
        private IUrl mPrimaryCss = null;
        public IUrl PrimaryCss
        {
            get { return mPrimaryCss; }
            set { mPrimaryCss = value; }
        }
        /// <summary>
        /// Also stored through an 'as' cast; CatapultProject exposes the same field with its
        /// concrete type.
        /// </summary>
        private CatapultProject mProject = null;
        public IProject Project
        {
            get { return mProject; }
            set { mProject = value as CatapultProject; }
        }
        public CatapultProject CatapultProject
        {
            get { return mProject; }
        }
        /// <summary>
        /// The importer writes only into TempTargetFolder. RealTargetFolder receives a copy once
        /// the results are accepted.
        /// </summary>
        private IUrl mRealTargetFolder = null;
        public IUrl RealTargetFolder
        {
            get { return mRealTargetFolder; }
            set { mRealTargetFolder = value; }
        }
        /// <summary>
        /// When true, no dialogs are shown. A missing FrameMaker or FrameMaker plugin is thrown as
        /// a LogEntryException, and files are deleted directly.
        /// </summary>
        private bool mRunWithoutUI;
        public bool RunWithoutUI
        {
            get { return mRunWithoutUI; }
            set { mRunWithoutUI = value; }
        }
        private bool mShowSourceControlDialogs = false;
        public bool ShowSourceControlDialogs
        {
            get { return mShowSourceControlDialogs; }
            set { mShowSourceControlDialogs = value; }
        }
        private IUrlList mSourceFiles = null;
        public IUrlList SourceFiles
        {
            get { return mSourceFiles; }
            set { mSourceFiles = value; }
        }
        private IUrl mTempFolder = null;
        public IUrl TempFolder
        {
            get { return mTempFolder; }
            set { mTempFolder = value; }
        }
        private IUrl mTempTargetFolder = null;
        public IUrl TempTargetFolder
        {
            get { return mTempTargetFolder; }
            set { mTempTargetFolder = value; }
        }
        /// <summary>
        /// Created anew on each ImportAsync call, with its project file named temporary.flprj
        /// inside the temporary target folder.
        /// </summary>
        private CatapultProject mTemporaryProject = null;
        /// <summary>
        /// Stays null unless ConfirmDeleteOld runs with DeleteOld set. It then holds the previous
        /// outputs to remove from the real folder before the copy.
        /// </summary>
        private UrlList mDeleteFiles = null;
        /// <summary>
        /// If still null when ImportAsync starts, ScanSourceFiles fills it together with
        /// MifBookFiles. If a caller sets it beforehand, the scan and the headless installation
        /// checks are skipped.
        /// </summary>
        private UrlList mMifFiles = null;
        public UrlList MifFiles
        {
            get { return mMifFiles; }
            set { mMifFiles = value; }
        }
        private UrlList mMifBookFiles = null;
        public UrlList MifBookFiles
        {
            get { return mMifBookFiles; }
            set { mMifBookFiles = value; }
        }
        /// <summary>
        /// Holds project-relative paths of existing content and TOC files that are not scheduled
        /// for deletion. The importer receives this list, and ImportAsync later uses it to shift
        /// load times.
        /// </summary>
        private StringList mNonOverwritableFiles = new StringList();
        /// <summary>
        /// A new instance is created in each ImportAsync call. CollectUsedData registers loaded
        /// documents in it only once it exists.
        /// </summary>
        private FrameImporter mFrameImporter = null;
        private Control mRefControl = null;
        /// <summary>
        /// A separate instance, used only to build CSS rules in CollectUsedData.
        /// </summary>
        private FrameImporter mStyleImporter = new FrameImporter();
        public ImporterController(): this(null)
        {
        }

        /// <summary>
        /// The control is used as the owner of every dialog and to find the editor for check-out;
        /// the parameterless constructor passes null.
        /// </summary>
        public ImporterController(Control refc)
        {
            this.mRefControl = refc;
        }

        // ConfirmDeleteOld
        protected bool ConfirmDeleteOld()
        {
            // Returns false only when the user cancels the check-out or the confirmation dialog.
            // Otherwise it fills mDeleteFiles and mNonOverwritableFiles for ImportAsync.
            if (!DeleteOld)
            {
                return true;
            }

            // check out files first
            Editor editor = CommandRouter.FindEditor(mRefControl);
            // The project file and the import document are checked out along with the outputs;
            // AddUnique keeps each of them listed only once. If no editor is found, the check-out
            // step is skipped.
            UrlList outputFileList = mOutputFiles.ToUrlList();
            outputFileList.AddUnique(CatapultProject.SourceUrl.ToUrl());
            outputFileList.AddUnique(mImportDocument.SourceUrl.ToUrl());
            if (editor != null && editor.TryCheckOut(outputFileList, CheckOutAction.FileSave) == DialogAllResult.Cancel)
            {
                return false;
            }
            // Of the outputs that ToChangedList reports, only those still on disk are offered for
            // confirmation, since a missing file cannot be overwritten.
            UrlTimeStampList changedUrls = mOutputFiles.ToChangedList();
            UrlTimeStampList overwriteUrls = new UrlTimeStampList();

            // copy data from "changedUrls" to "overwriteUrls"
            foreach (UrlTimeStamp url in changedUrls)
            {
                if (url.Url.DoesFileExist())
                {
                    overwriteUrls.Add(url);
                }
            }

            // Example with previous outputs a, b and c, where b is reported changed and still
            // exists. With UI, the dialog lists b; if the user keeps b, then a and c are deleted.
            // Without UI, or if b no longer exists, the else branch keeps every changed file and
            // again deletes a and c.
            if (overwriteUrls.Count != 0 && !mRunWithoutUI)
            {
                using (ConfirmDeleteDialog dlg = new ConfirmDeleteDialog())
                {
                    dlg.OutUrls = overwriteUrls;
                    dlg.ProjectRoot = mRealTargetFolder;
                    if (dlg.Run(mRefControl) == DialogResult.Cancel)
                    {
                        return false;
                    }

                    mDeleteFiles = mOutputFiles.ToUrlList();
                    mDeleteFiles.RemoveEqual(dlg.FilesToKeep);
                }
            }
            else
            {
                // delete all files that were not changed
                mDeleteFiles = mOutputFiles.ToUrlList();
                mDeleteFiles.RemoveEqual(changedUrls.ToUrlList());
            }

            // The stylesheet named by the import document is never deleted, so it survives a
            // re-import.
            if (mImportDocument.Stylesheet != null)
            {
                mDeleteFiles.RemoveEqual(mImportDocument.Stylesheet);
            }

            // collect non-overwritable files
            string pattern = Url.ExtensionListToPatternList(CatapultProject.ImageFileExtensionList);
            pattern += ";" + CatapultTopicFile.FilePatterns;
            pattern += ";" + CatapultCssFile.FilePatterns;
            pattern += ";" + CatapultTocFile.FilePatterns;
            pattern += ";" + CatapultMasterPageFile.FilePatterns;

            // Searches the content and TOC folders recursively, skipping hidden files.
            // AppendUnique merges the two results without duplicates.
            UrlList collectedFiles = FileSystem.Shared.CollectFiles(CatapultProject.ContentFolder, pattern, FileTreeOperation.Recursive, HiddenAttributeOperation.Exclude);
            collectedFiles.AppendUnique(FileSystem.Shared.CollectFiles(CatapultProject.TocFolder, pattern, FileTreeOperation.Recursive, HiddenAttributeOperation.Exclude));

            // Files already scheduled for deletion may be overwritten. The rest are stored
            // relative to the project base URL as non-overwritable.
            if (mDeleteFiles != null && mDeleteFiles.Count > 0)
            {
                collectedFiles.RemoveEqual(mDeleteFiles);
            }
            collectedFiles.MakeRelative(CatapultProject.BaseUrl);
            mNonOverwritableFiles = collectedFiles.ToStringList();           
            return true;
        }

        // CopyFolder
        private bool CopyFolder(IUrl src, IUrl target)
        {
            // Copies every file recursively, creating missing folders and resetting read-only
            // flags on the copies. Any exception is stored in ExecContext.LastException and
            // reported as false, so callers only see the result.
            try
            {
                FileSystem.Shared.CopyContents(FileCopy.DestinationOldestFileWins, src, target, "*", null,
                    FileTreeOperation.Recursive, FolderCopy.Create, ReadOnlyAction.Fail, PostCopyAction.ResetReadOnly,
                    null);

                return true;
            }
            catch (Exception e)
            {
                ExecContext.LastException = e;
                return false;
            }
        }

        // DeleteFiles
        private bool DeleteFiles(UrlList files)
        {
            // A null list counts as success.
            if (files == null)
            {
                return true;
            }

            // In headless mode, files are deleted one by one, and ThrowOnAborted after each one
            // lets an abort stop the loop part way through with an exception.
            if (mRunWithoutUI)
            {
                foreach (Url url in files)
                {
                    FileSystem.Shared.DeleteFile(url);
                    ExecContext.ThrowOnAborted();
                }
                return true;
            }

            // check write access and delete files
            using (DeleteProgressDialog dlg = new DeleteProgressDialog())
            {
                // The dialog's file system is rooted at the folder of the first file, so the list
                // must have at least one entry; ImportAsync only calls this with Count > 0.
                dlg.SourceUrls = files;
                dlg.Rfs = new RfsNativeFileSystem(files[0].ToFolder());
                dlg.Recycle = false;
                DialogResult result = dlg.Run(mRefControl);
                return result == DialogResult.OK;
            }
        }

        // DeleteFolder
        private bool DeleteFolder(IUrl folder)
        {
            // A folder that does not exist counts as success, so calling this again after the
            // folder is gone still returns true.
            if (!folder.DoesDirectoryExist())
            {
                return true;
            }

            // Headless mode deletes directly and reports success. The dialog path succeeds only
            // when the dialog returns OK.
            if (mRunWithoutUI)
            {
                FileSystem.Shared.DeleteFolder(folder);
                return true;
            }

            // delete temporary folder
            using (DeleteProgressDialog dlg = new DeleteProgressDialog())
            {
                dlg.SourceUrls = new UrlList(folder);
                dlg.Rfs = new RfsNativeFileSystem(folder);
                dlg.Recycle = false;
                DialogResult result = dlg.Run(mRefControl);
                return result == DialogResult.OK;
            }
        }

        /// <summary>
        /// Chooses a preview by extension: topics are rendered to a temporary XHTML file,
        /// stylesheets are copied to a .txt file, and tif, tiff, wmf and emf images are wrapped in
        /// an HTML img tag. eps, ps and svg become a PNG when Ghostscript is available, other media
        /// files are returned unchanged, and anything else, including null, gets a placeholder
        /// page.
        /// </summary>
        public Url GeneratePreviewUrl(IUrl url)
        {
            Url retUrl = Url.GenerateTemporary("htm");
            if (url != null && url.HasExtensionIn(CatapultTopicFile.ExtensionList))
            {
                try
                {
                    // Links are made absolute because the XHTML is saved in a temporary location
                    // away from the topic's folder, and auto numbers are formatted so the preview
                    // shows the numbering.
                    CatapultTopicFile topic = new CatapultTopicFile(CatapultProject);              
                    topic.Load(url);
                    topic.CacheLinkSet();
                    topic.MakeAbsoluteLinks();
                    DocumentFormatter f = new DocumentFormatter();
                    f.FormatAutoNumbers(topic.Document);
                    XmlDocumentWrapper.SaveAsXhtml(topic.Document, retUrl);
                    return retUrl;
                }
                catch(Exception e)
                {
                    // The error text is written to the preview file, and that file is returned, so
                    // callers show the failure.
                    FileSystem.Shared.TryWriteToDisk(XmlNodeCreator.ToXmlText(S.Get(148, "Preview failed: ") + e.Message), retUrl);
                    return retUrl;
                }
            }
            else if (url != null && url.HasExtensionIn(CatapultCssFile.ExtensionList))
            {
                // Stylesheets are previewed as a plain-text copy in a new temporary .txt file
                // rather than in the .htm name created above.
                retUrl = Url.GenerateTemporary("txt");
                FileSystem.Shared.TryDeleteFile(retUrl);
                FileSystem.Shared.CopyFile(url, retUrl);
                return retUrl;
            }
            else if (url != null && url.HasExtensionIn(CatapultProject.MediaFileExtensionList))
            {
                // These == checks are ordinal and case-sensitive, so the branches match only when
                // Extension yields these lowercase forms.
                if (url.Extension == "tif" || url.Extension == "tiff" || url.Extension == "wmf" || url.Extension == "emf")
                {
                    // create html pointing to image
                    FileSystem.Shared.TryWriteToDisk(Dialog.GetPreviewStream(String.Format("<img src=\"{0}\" alt=\"{0}\"/>", url.ToFileSystemPath())), retUrl);
                    return retUrl;
                }
                else if (url.Extension == "eps" || url.Extension == "ps" || url.Extension == "svg")
                {
                    // for vector images, attempt to render the image to a PNG file and return that url instead
                    IVectorImageManager manager = AppComponentLoader.TryLoadVectorImageManagerInstance();
                    // The manager is null if it cannot be loaded. In that case, or without
                    // Ghostscript, the preview page shows the installation message instead.
                    if (manager != null && manager.IsGhostscriptInstalled)
                    {

                        Url pngGeneratedFileUrl = Url.GenerateTemporary("png");
                       
                        // call respective methods depending on file type
                        if (url.Extension == "eps" || url.Extension == "ps")
                        {
                            manager.PostscriptToPNG(url, pngGeneratedFileUrl);
                        }
                        else if (url.Extension == "svg")
                        {
                            manager.SVGToPNG(url, pngGeneratedFileUrl);
                        }
                       

                        // The PNG URL is returned in place of retUrl, so the temporary .htm name
                        // goes unused on this path.
                        return pngGeneratedFileUrl;
                    }
                    else
                    {
                        FileSystem.Shared.TryWriteToDisk(Dialog.GetPreviewStream(S.Get(27, "You must have Ghostscript installed to preview vector based images")), retUrl);
                        return retUrl;
                    }
                }
                else
                {
                    // Other media files are previewed straight from their original location.
                    return (Url)url;
                }
            }

            // Reached for a null URL or an extension that matches none of the lists above.
            FileSystem.Shared.TryWriteToDisk(Dialog.GetPreviewStream(S.Get(15, "(no preview available)")), retUrl);
            return retUrl;
        }
        /// <summary>
        /// The steps run in this order: confirm deletions, obtain the MIF lists, map the project
        /// file, set up the temporary project, run the importer, review the results, apply them,
        /// and clean up. Returns false when the user cancels or a step fails.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ImportAsync()
        {
            if (!ConfirmDeleteOld())
            {
                return false;
            }
            
            // A new importer per call means state from an earlier run is not reused.
            mFrameImporter = new FrameImporter();

            // create mif files
            if (mMifFiles == null)
            {
                // In headless mode, a missing FrameMaker is fatal and an unsupported version only
                // logs a warning. An exception from the plugin check is treated the same as a
                // missing plugin.
                if (mRunWithoutUI)
                {
                    // check errors
                    if (mFrameImporter.FramePlugin.LookupHighestFrameMakerVersion() == null)
                    {
                        var logEntry = new LogEntry()
                        {
                            ErrorID = 150001,
                            Message = S.Get(1, "Internal Error: Adobe FrameMaker is not installed on the system. Adobe FrameMaker and the FrameMaker Plugin are required to import FrameMaker documents."),
                            Subsystem = S.Get(2, "FrameMaker Import"),
                        };

                        throw new LogEntryException(logEntry);
                     
                    }
                    else if (!mFrameImporter.FramePlugin.IsSupportedVersion())
                    {
                        string warning = S.Get(181, "Warning: Your version of FrameMaker is not officially supported in this version of Flare. Results may vary.");
                        this.ExecContext.LogWarning(new LogEntry()
                        {
                            ErrorID = 150061,
                            Message = warning,
                            Subsystem = S.Get(2, "FrameMaker Import"),
                        });
                    }

                    // check for fr11 plugin
                    bool hasFrPlugin = false;
                    try
                    {
                        hasFrPlugin = mFrameImporter.FramePlugin.CheckFrameMakerPluginInstalled();
                    }
                    catch
                    {
                        // ignored
                    }
                    
                    if (!hasFrPlugin)
                    {
                        var logEntry = new LogEntry()
                        {
                            ErrorID = 150000,
                            Message = S.Get(178, "Internal Error: The FrameMaker Plugin is not properly installed on the system. The FrameMaker Plugin is required to import FrameMaker documents."),
                            Subsystem = S.Get(2, "FrameMaker Import"),
                        };

                        throw new LogEntryException(logEntry);
                    }
                }

               
                ExecContext.LogStandard(S.Get(5, "Scanning source files..."));
                if (!ScanSourceFiles())
                {
                    return false;
                }
            }
             // The project file is mapped from the temporary target folder to the real one. For
             // example, Temp/P.flprj with temporary target Temp/ and real target Proj/ becomes
             // Proj/P.flprj.
             mNewProjectFileUrl = mProject.SourceUrl.ToRelative(mTempTargetFolder).ToAbsolute(mRealTargetFolder);

            mTemporaryProject = new CatapultProject();
            mTemporaryProject.SourceUrl = mTempTargetFolder.AddFile("temporary.flprj"); 
   

            mFrameImporter.Project = mProject;
            mFrameImporter.TemporaryProject = mTemporaryProject;
            mFrameImporter.ImportDocument = mImportDocument;
            mFrameImporter.SourceUrls = mMifFiles;
            mFrameImporter.MifBooks = mMifBookFiles;
            // A new project import is requested exactly when old outputs are not being replaced.
            mFrameImporter.NewProjectImport = (!DeleteOld);

            mFrameImporter.NonOverwritableFiles = mNonOverwritableFiles;

            // The primary stylesheet is loaded only when a non-empty URL is set.
            if (mPrimaryCss != null && !mPrimaryCss.IsEmpty)
            {
                mFrameImporter.PrimaryCss = new CssStylesheet();
                mFrameImporter.PrimaryCss.Load(mPrimaryCss, false);
            }
            
            ExecContext.LogStandard(S.Get(6, "Importing files..."));
            // Only headless runs with GenerateImages set await the importer directly, after the
            // Distiller version check. Every other case, including headless runs without image
            // generation, goes through ImportProgressDialog.
            if (mRunWithoutUI && mFrameImporter.ImportDocument.GenerateImages)
            {
                mFrameImporter.FramePlugin.CheckAndThrowDistillerVersionException();
                
                mFrameImporter.ExecContext = this.ExecContext;
                await mFrameImporter.ImportAsync();
            }
            else
            {
                using (ImportProgressDialog dlg = new ImportProgressDialog())
                {
                    dlg.Importer = mFrameImporter;
                    dlg.Run(mRefControl);
                }
            }
            // On failure the temporary target folder is removed and false is returned.
            if (mFrameImporter.Failed)
            {
                DeleteFolder(mTempTargetFolder);
                return false;
            }
          
            // At this point the new outputs still point into the temporary target folder.
            mOutputFiles = new UrlTimeStampList(mFrameImporter.OutputUrls);
       
            // The result dialog lists the outputs relative to the temporary target folder.
            // Cancelling discards that folder and ends the import.
            if (!mRunWithoutUI)
            {
                using (ResultDialog dlg = new ResultDialog())
                {
                    dlg.OutUrls = mOutputFiles;
                    dlg.ProjectRoot = mTempTargetFolder;
                    // for commandButton enabling
                    dlg.Importer = this;
                    DialogResult result = DialogResult.OK;
                    if (!mRunWithoutUI)
                    {
                        result = dlg.Run(mRefControl);
                    }
                    
                    if (result == DialogResult.Cancel)
                    {
                        DeleteFolder(mTempTargetFolder);
                        return false;
                    }
                }
            }

            // null means no step in appendResults failed. Each failing step sets false and leaves
            // the lambda, and the final return turns null into true.
            bool? returnVal = null;

            // The order matters: check-out or the read-only check happens before anything is
            // changed, and deletion happens before the copy. Deleting afterwards would remove new
            // files that share a path with old outputs.
            Action appendResults = new Action(() =>
            {        
                UrlList changedFiles = new UrlList();
                // The files about to change are the new outputs mapped to the real folder, the old
                // outputs to delete, and the import document.
                if (mOutputFiles != null)
                {
                    UrlList urlList = mOutputFiles.ToUrlList();
                    urlList.ReplacePrefix(mTempTargetFolder, mRealTargetFolder);
                    changedFiles.AddRange(urlList);
                }

                if (mDeleteFiles != null)
                {
                    changedFiles.AddRange(mDeleteFiles);
                }
                changedFiles.AddUnique(mImportDocument.SourceUrl.ToUrl());

                // check out files
                if (mProject.SourceControlProvider != null)
                {
                    if (!mProject.SourceControlProvider.CheckOut(changedFiles, mShowSourceControlDialogs, true, this.ExecContext))
                    {
                        returnVal = false;
                        return;
                    }
                }
                else
                {
                    foreach (Url url in changedFiles)
                    {
                        if (FileSystem.Shared.IsReadOnly(url))
                        {
                            returnVal = false;
                            return;
                        }
                    }
                }

                // delete files the user cancelled from importing
                if (mDeleteFiles != null && mDeleteFiles.Count > 0)
                {
                    if (!DeleteFiles(mDeleteFiles))
                    {
                        returnVal = false;
                        return;
                    }
                }
                // copy files from TempTargetFolder to RealTargetFolder
                ExecContext.LogStandard(S.Get(7, "Copying generated files to {0} ..."), mRealTargetFolder.ToFileSystemPath());
                if (!CopyFolder(mTempTargetFolder, mRealTargetFolder))
                {
                    returnVal = false;
                    return;
                }

                // change output file urls
                mOutputFiles.ReplacePrefix(mTempTargetFolder, mRealTargetFolder);
                mImportDocument.LastImport = DateTime.Now;

                // hack to set the file load time back once, so that "DataBase changed" dialogs show up
                foreach (string nonOverwritableFile in mNonOverwritableFiles)
                {
                    Url url = new Url(CatapultProject.BaseUrl, nonOverwritableFile);
                    var index = mOutputFiles.IndexOf(url);
                    if (index >= 0)
                    {
                        UrlTimeStamp timestamp = mOutputFiles[index];
                        timestamp.LastLoadTime = timestamp.LastLoadTime.AddSeconds(-1);

                    }
                }

                // save import file
                mImportDocument.GeneratedFiles = mOutputFiles;
                // The import document is saved under the real target's project data folder, in the
                // import type subfolder, under its current name. Its write time is then set to
                // LastImport so the file time matches the recorded import time.
                IUrl saveImportUrl = mRealTargetFolder
                    .AddFolder(CatapultProject.ProjectDataFolderName)
                    .AddFolder(CatapultImportFile.TypeFolder)
                    .AddFile(mImportDocument.SourceUrl.Name);

                ExecContext.LogStandard(S.Get(8, "Saving import document {0}..."), saveImportUrl.Name);
                mImportDocument.Save(saveImportUrl);
                FileSystem.Shared.SetLastWriteTime(saveImportUrl, mImportDocument.LastImport);
            }); // end action

            // With UI, appendResults runs as the progress dialog's background job, and a non-OK
            // dialog result returns false straight away. Without UI, it runs inline.
            if (!mRunWithoutUI)
            {
                using (ThreadProgressDialog dlg = new ThreadProgressDialog())
                {
                    dlg.BackgroundJob += delegate
                    {
                        appendResults();
                    };

                    if (dlg.Run() != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }
            else
            {
                appendResults();
            }
            // cleanup
            ExecContext.LogStandard(S.Get(9, "Deleting temporary folder {0}..."), mTempTargetFolder.ToFileSystemPath());
            DeleteFolder(mTempTargetFolder);
            DeleteFolder(mTempFolder);
            return returnVal ?? true;
        }

        /// <summary>
        /// The SaveAsXmlProgressDialog scans SourceFiles into MIF and MIF book lists using
        /// TempFolder. Returns true only when no file was reported bad and, with UI, the dialog
        /// returned OK and did not fail.
        /// </summary>
        public bool ScanSourceFiles()
        {
            using (SaveAsXmlProgressDialog saveAsXmlDialog = new SaveAsXmlProgressDialog())
            {
                saveAsXmlDialog.Controller = this;
                saveAsXmlDialog.TempUrl = mTempFolder;
                saveAsXmlDialog.Urls = mSourceFiles;
                if (mRunWithoutUI)
                {
                    // In headless mode the scan runs without showing the dialog, and the lists are
                    // assigned even when some files were bad.
                    saveAsXmlDialog.ExecContext = this.ExecContext;
                    saveAsXmlDialog.Scan();
                    mMifFiles = saveAsXmlDialog.OutUrls;
                    mMifBookFiles = saveAsXmlDialog.OutBookUrls;
                    return saveAsXmlDialog.BadFiles.Count == 0;
                }
                else
                {
                    DialogResult result = saveAsXmlDialog.Run(mRefControl);
                    // With UI, the lists and the collected source files are kept only when the
                    // dialog returned OK and no file was bad.
                    if (saveAsXmlDialog.BadFiles.Count == 0 && result == DialogResult.OK)
                    {
                        mMifFiles = saveAsXmlDialog.OutUrls;
                        mMifBookFiles = saveAsXmlDialog.OutBookUrls;
                        mImportDocument.CollectedSourceFiles = saveAsXmlDialog.CollectedSourceFiles;
                    }
                    if (saveAsXmlDialog.Failed)
                    {
                        return false;
                    }
                    return (result == DialogResult.OK && saveAsXmlDialog.BadFiles.Count == 0);
                }
            }
        }

        /// <summary>
        /// Does nothing when no import document is set. Otherwise it rebuilds the style tag lists
        /// and CSS rule definitions only when needed.
        /// </summary>
        public void CollectUsedData(UrlList mifs)
        {
            if (mImportDocument == null)
            {
                return;
            }
            // The default of DateTime.MaxValue means data was never collected, which forces a full
            // load.
            DateTime lastCollectTime = mImportDocument.XmlRoot.GetAttributeDateTime("LastCollectTime", DateTime.MaxValue);

            // determine if we must reupdate the collected styling information
            bool skipLoad = (lastCollectTime != DateTime.MaxValue);
            
            // Example: with LastCollectTime at 09:00, one MIF written at 09:30 forces
            // recollection. If every MIF is older, the stored data is kept and only the timestamp
            // is refreshed.
            if (skipLoad)
            {
                foreach (Url mif in mifs)
                {
                    if (mif.TryGetLastWriteTime(true) > lastCollectTime)
                    {
                        skipLoad = false;
                        break;
                    }
                }
            }

            // if we can rely on the stored styling information, 
            if (!skipLoad)
            {
                // no, we have to recollect, because one mif/mif book was changed
                StringList allParagraphFormats = new StringList();
                StringList allCharacterFormats = new StringList();
                StringList allXRefFormats = new StringList();
                StringList allTableFormats = new StringList();

                CssRulesetItemList paraRules = new CssRulesetItemList();
                CssRulesetItemList charRules = new CssRulesetItemList();
                CssRulesetItemList xrefRules = new CssRulesetItemList();
                CssRulesetItemList tableRules = new CssRulesetItemList();

                foreach (IUrl mif in mifs)
                {
                    // load mif/mifbook
                    MifDocument doc = new MifDocument();
                    doc.Load(mif);

                    // The loaded document is registered in the current importer so it can be
                    // reused. Before the first ImportAsync call no importer exists and this is
                    // skipped.
                    if (mFrameImporter != null)
                    {
                        // add to source file list, don't use mifFiles list as it might not be up to date
                        mFrameImporter.LoadedDocuments.Add(mif, doc);
                    }

                    // Per-document lists let each rule be built from the document that uses the
                    // tag. The totals are deduplicated, but the rule lists are not, so a tag used
                    // in two documents yields two rules.
                    StringList docParagraphFormats = new StringList();
                    StringList docCharacterFormats = new StringList();
                    StringList docXRefFormats = new StringList();
                    StringList docTableFormats = new StringList();

                    // collect used data from this doc
                    doc.CollectUsedPgfTags( docParagraphFormats);
                    doc.CollectUsedFTags(docCharacterFormats);
                    doc.CollectUsedXRefFormats(docXRefFormats);
                    doc.CollectUsedTableFormats(docTableFormats);

                    // append to totals
                    allParagraphFormats.AddUnique(docParagraphFormats);
                    allCharacterFormats.AddUnique(docCharacterFormats);
                    allXRefFormats.AddUnique(docXRefFormats);
                    allTableFormats.AddUnique(docTableFormats);

                    // create new collections using the default stylesheets, each from the document
                    // that uses the tags
                    foreach (string tag in docParagraphFormats)
                    {
                        // Each rule's selector is set to the tag name itself.
                        CssRulesetItem rule = mStyleImporter.CreateParagraphCssRule(doc, tag);

                        // set selector and add to collection
                        rule.SetSelector(tag, null);
                        paraRules.Add(rule);
                    }

                    foreach (string tag in docCharacterFormats)
                    {
                        CssRulesetItem rule = mStyleImporter.CreateCharacterCssRule(doc, tag);

                        // set selector and add to collection
                        rule.SetSelector(tag, null);
                        charRules.Add(rule);
                    }

                    foreach (string tag in docXRefFormats)
                    {
                        CssRulesetItem rule = mStyleImporter.CreateXRefCssRule(doc, tag);

                        // set selector and add to collection
                        rule.SetSelector(tag, null);
                        xrefRules.Add(rule);
                    }

                    foreach (string tag in docTableFormats)
                    {
                        CssRulesetItem rule = mStyleImporter.CreateTableCssRule(doc, tag);

                        // set selector and add to collection
                        rule.SetSelector(tag, null);
                        tableRules.Add(rule);
                    }

                }

                // All stored definitions and used-style lists are replaced, then
                // CreateImportStyles derives the import styles from them.
                mImportDocument.ParagraphStyleDefinitions = paraRules;
                mImportDocument.CharacterStyleDefinitions = charRules;
                mImportDocument.XRefStyleDefinitions = xrefRules;
                mImportDocument.TableStyleDefinitions = tableRules;

                mImportDocument.UsedCharacterStyles = allCharacterFormats;
                mImportDocument.UsedParagraphStyles = allParagraphFormats;
                mImportDocument.UsedXRefStyles = allXRefFormats;
                mImportDocument.UsedTableStyles = allTableFormats;
                mImportDocument.CreateImportStyles();
            }
            // The collection time is stamped whether or not the data was recollected.
            mImportDocument.XmlRoot.SetAttribute("LastCollectTime", DateTime.Now);
        }

        /// <summary>
        /// These getters return the lists from the last collection or from the loaded import
        /// document, so ImportDocument must be set first.
        /// </summary>
        public StringList GetUsedCharacterStyles()
        {
            return mImportDocument.UsedCharacterStyles;
        }

        public StringList GetUsedParagraphStyles()
        {
            return mImportDocument.UsedParagraphStyles;
        }

        public StringList GetUsedXRefStyles()
        {
            return mImportDocument.UsedXRefStyles;
        }

        public StringList GetUsedTableStyles()
        {
            return mImportDocument.UsedTableStyles;
        }

        public void CleanUp()
        {
        }
    }

 
}
