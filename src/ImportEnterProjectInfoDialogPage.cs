/*
 * Wizard page that collects the name and parent folder of the project that the import creates or
 * fills. Defaults come from the user's documents folder. The fields can also be filled from an
 * open project's URL, or from a folder browser. Each time the page is shown, a restored name that
 * clashes with an existing folder is replaced. On Next, both fields are trimmed and checked. An
 * existing target folder is rejected only when ForNewProject is true. After activation the wizard
 * moves on to the page named "SourceFilesFrameMaker".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.MifKit;
using TELTATRO.XmlFormatKit;
using TELTATRO.FramePluginKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlStylesKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	//
	// ImportEnterProjectInfoDialogPage.
	//

	public class ImportEnterProjectInfoDialogPage : Dialog
	{
		/// <summary>
		/// Backing field for ProjectUrl; its setter also pushes the derived name and folder into
		/// the root dialog's property bag.
		/// </summary>
		IUrl mProjectUrl;

		//
		// ForNewProject: false when the import goes into the open project, whose folder exists.
		//
		public bool ForNewProject { get; set; }

		//
		// ProjectUrl: the open project's file. Its folder gives the project name and the folder above
		// it the project folder.
		//
		public IUrl ProjectUrl
		{
			get { return mProjectUrl; }
			set
			{
				mProjectUrl = value;
				// For a project file at C:\Work\Alpha\Alpha.x the name becomes Alpha. The next
				// line sets the folder to C:\Work. The value is dereferenced here, so it must not
				// be null.
				RootDialog.PropertyBag["attribute_ProjectName"] = value.ToFolder().Name;
				RootDialog.PropertyBag["attribute_ProjectFolder"] = value.ToFolder().ToFolder().ToFileSystemPath();
			}
		}

		//
		// Constructor.
		// 
		public ImportEnterProjectInfoDialogPage()
		{
			InitializeComponent();

			// Set the save value flag on the controls.
			SetControlProperty(sync_attribute_ProjectFolder, "savevalue", true);
			SetControlProperty(sync_attribute_ProjectName, "savevalue", true);
		}
		
		//
		// InitLocalizedStrings
		//
		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();

 			// Each lookup falls back to the given English text when the numbered string is not
 			// found.
 			groupBox2.Text= S.Get( 113, "Enter Flare Project Name and Folder" );
			label3.Text= S.Get( 116, "Project folder:" );
			label2.Text= S.Get( 117, "Project name:" );

			// Set title.
			this.Text= S.Get( 118, "Enter New Project Info" );
		}

		//
		// GetDefaultValue
		// 
		public override object GetDefaultValue( Control c )
		{
			if (c == sync_attribute_ProjectFolder) {
				// The default parent folder is the MyProjects subfolder of the user's documents
				// folder.
				Url projectsUrl = Url.UserDocumentsPath.ToUrl();
				projectsUrl.AppendFile(SharedStrings.MyProjects);
				return projectsUrl.ToFileSystemPath();
			} else if (c==sync_attribute_ProjectName) {
				return S.Get( 157, "NewProject" );
			}
			return base.GetDefaultValue( c );
		}
		
		//
		// OnControlClicked
		// 
		protected override bool OnControlClicked( Control c )
		{
			if (c==mPickTarget)
			{
				// The browser's result only replaces the folder field when the user confirms. The
				// dialog is disposed on both outcomes.
				FolderBrowserDialog folderDlg= new FolderBrowserDialog();
                folderDlg.Description = S.Get(107, "Select a folder for the imported project:");
				folderDlg.ShowNewFolderButton= true;
				
				DialogResult result= folderDlg.ShowDialog();
				if (result==DialogResult.OK)
				{
					sync_attribute_ProjectFolder.Text= folderDlg.SelectedPath;
					
					// Update UI.
					RootDialog.UpdateUITree( mPickTarget );
				}
				folderDlg.Dispose();

				// The picker button is handled here without passing it to the base handler.
				return true;
			}
			
			return base.OnControlClicked( c );
		}

		//
		// OnDialogActivated
		// 
		protected override void OnDialogActivated( EventArgs e )
		{
			base.OnDialogActivated( e );
			
			// WizardDialog is null when the page is not hosted in a wizard, so the subheading and
			// next-page setup are skipped.
			if (WizardDialog!=null)
			{
				WizardDialog.WizardSubheading= S.Get( 109, "Enter Project Info..." );
				WizardDialog.SetNextPage( "SourceFilesFrameMaker" );
			}
		}

		//
		// OnDialogInit
		// 
		protected override void OnDialogInit( EventArgs e )
		{
			// Branding is applied before base initialisation, which may restore saved values.
			groupBox2.Text= Branding.GetBrandedString( groupBox2.Text );
			
			base.OnDialogInit( e );
		}

		//
		// OnDialogVisible
		// 
		protected override void OnDialogVisible( EventArgs e )
		{
			base.OnDialogVisible( e );
			
			// Construct project URL.
			string projectName= sync_attribute_ProjectName.Text;
			string projectFolder= sync_attribute_ProjectFolder.Text;
			
			IUrl projectUrl= new Url(projectFolder);
			// The candidate target is folder plus name: C:\Projects with Alpha gives
			// C:\Projects\Alpha.
			IUrl projectFolderUrl= projectUrl.AddFile(projectName);
			// Runs each time the page is shown, so defaults saved from an earlier run that now
			// point at an existing project are replaced with a unique name before the user sees
			// them. The open project's folder is kept when the import goes into it.
			if (ForNewProject && projectFolderUrl.DoesDirectoryExist())
				GenerateAndSetUniqueFile(sync_attribute_ProjectName, sync_attribute_ProjectFolder, 
                    Url.UserDocumentsPath.AddFolder(SharedStrings.MyProjects));
		}
		
		//
		// OnUpdateUI
		// 
		protected override void OnUpdateUI( Control c )
		{
			base.OnUpdateUI( c );
			
			// An edit to either field refreshes the whole root dialog, not just this page.
			if (c==sync_attribute_ProjectName || c==sync_attribute_ProjectFolder)
				RootDialog.UpdateUI();

			// Construct project URL
			string projectName= GetControlString(sync_attribute_ProjectName);
			string projectFolder= GetControlString(sync_attribute_ProjectFolder);
			Url projectUrl= new Url(projectFolder);
			projectUrl.AppendFolder(projectName);
		}

		//
		// OnValidateInput
		// 
		protected override void OnValidateInput( System.ComponentModel.CancelEventArgs e )
		{
			if (this.WizardDialog != null)
			{
				// Going back skips all checks but still runs the base validation. Closing returns
				// without it and without cancelling.
				if (this.WizardDialog.IsGoingBack == true)
				{
					// Bypass validation.
					base.OnValidateInput(e);
					return;
				}
				if (this.WizardDialog.InClosing == true) 
					// Dialog is closing.
					return;		
			}
			// Remove leading and trailing white space.
			sync_attribute_ProjectName.Text = sync_attribute_ProjectName.Text.Trim();
			sync_attribute_ProjectFolder.Text = sync_attribute_ProjectFolder.Text.Trim();

			// Validate project name.
            if (!ValidateFileName(sync_attribute_ProjectName, S.Get(110,"Project name"), false))
			{
				// Setting Cancel keeps the wizard on this page; the first failing check stops the
				// rest.
				e.Cancel= true;
				return;
			}
			
			// Validate project folder.
            if (!ValidatePath(sync_attribute_ProjectFolder, S.Get(111, "Project folder"), false))
			{
				e.Cancel= true;
				return;
			}
			
			// Check whether the project folder already exists.
			string projectName= GetControlString( sync_attribute_ProjectName );
			string projectFolder= GetControlString( sync_attribute_ProjectFolder );
			Url projectFolderUrl= new Url(projectFolder);
			projectFolderUrl.AppendFolder(projectName);
			
			// The target is the project name appended as a folder under the chosen parent, so an
			// existing folder of that name blocks the import even when the parent itself is fine,
			// unless the import goes into the open project.
			if (ForNewProject && FileSystem.Shared.DoesDirectoryExist(projectFolderUrl))
			{
				// The message's {0} receives the full path of the clashing folder.
				UA.Format( S.Get( 112, "The folder {0} already exists."
									   + "\nPlease enter another project name or pick another folder."), 
					projectFolderUrl.ToFileSystemPath(),
					projectName );
				UA.ReportException();
				// The error is shown on the name field, since changing the name is the usual way
				// out.
				ShowValidationError( sync_attribute_ProjectName );
				e.Cancel= true;
				return;
			}
			
			// Validation done with no errors.
			base.OnValidateInput( e );
		}

		//
		// Dispose(bool disposing)
		//
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		//
		// InitializeComponent
		//
		void InitializeComponent() {
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.sync_attribute_ProjectFolder = new System.Windows.Forms.ComboBox();
			this.sync_attribute_ProjectName = new System.Windows.Forms.ComboBox();
			this.mPickTarget = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBox2
			//
			this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
			this.groupBox2.Controls.Add(this.sync_attribute_ProjectFolder);
			this.groupBox2.Controls.Add(this.sync_attribute_ProjectName);
			this.groupBox2.Controls.Add(this.mPickTarget);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Location = new System.Drawing.Point(12, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(411, 107);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Enter Flare Project Name and Folder";
			//
			// sync_attribute_ProjectFolder
			//
			this.sync_attribute_ProjectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.sync_attribute_ProjectFolder.FormattingEnabled = true;
			this.sync_attribute_ProjectFolder.Location = new System.Drawing.Point(105, 66);
			this.sync_attribute_ProjectFolder.Name = "sync_attribute_ProjectFolder";
			this.sync_attribute_ProjectFolder.Size = new System.Drawing.Size(264, 21);
			this.sync_attribute_ProjectFolder.TabIndex = 4;
			//
			// sync_attribute_ProjectName
			//
			this.sync_attribute_ProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.sync_attribute_ProjectName.FormattingEnabled = true;
			this.sync_attribute_ProjectName.Location = new System.Drawing.Point(105, 31);
			this.sync_attribute_ProjectName.Name = "sync_attribute_ProjectName";
			this.sync_attribute_ProjectName.Size = new System.Drawing.Size(264, 21);
			this.sync_attribute_ProjectName.TabIndex = 1;
			//
			// mPickTarget
			//
			this.mPickTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickTarget.Location = new System.Drawing.Point(375, 66);
			this.mPickTarget.Name = "mPickTarget";
			this.mPickTarget.Size = new System.Drawing.Size(30, 21);
			this.mPickTarget.TabIndex = 5;
			this.mPickTarget.Text = "...";
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 69);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "Project folder:";
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 35);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Project name:";
			//
			// ImportEnterProjectInfoDialogPage
			//
			this.ClientSize = new System.Drawing.Size(435, 130);
			this.Controls.Add(this.groupBox2);
			this.MinimizeBox = false;
			this.Name = "ImportEnterProjectInfoDialogPage";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Enter New Project Info";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Private Fields
		/// <summary>
		/// InitializeComponent never assigns this container, which is why Dispose checks it for
		/// null.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button mPickTarget;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox sync_attribute_ProjectFolder;
		private System.Windows.Forms.ComboBox sync_attribute_ProjectName;
		#endregion
	}
}
