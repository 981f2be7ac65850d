/*
 * Runs a frame import on a background thread while showing two progress bars and a tabbed output
 * log. It then settles the dialog according to how the import ended. The caller must set Importer
 * first. The background task uses it to check image conversion support and run the import. The
 * finish handler reads its Failed flag to choose one of three outcomes: abort, failure or success.
 * After a failure the Save Log button writes the output tabs to a log file in the project's
 * Reports folder.
 */
using System;

using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.MifKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit {
	public class ImportProgressDialog : Dialog {
		
		/// <summary>
		/// Supplied by the caller; the background task, the finish handler and Save Log all read
		/// it, so it must be set before the dialog runs.
		/// </summary>
		private FrameImporter mImporter;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar mProgress;
		private System.Windows.Forms.Button mCancel;
		private TELTATRO.AppKit.OutputTabControl mOutputBox;
		private System.Windows.Forms.ProgressBar mProgress2;
		private System.Windows.Forms.Button mSaveLog;

		public FrameImporter Importer {
			get { return mImporter; }
			set { mImporter = value; }
		}

		public override TELTATRO.AppKit.IOutputControl OutputControl {
			get { return mOutputBox; }
		}

		public override System.Windows.Forms.ProgressBar ProgressBar {
			get { return mProgress; }
		}

		public override System.Windows.Forms.ProgressBar ProgressBar2 {
			get { return mProgress2; }
		}

		public ImportProgressDialog() {
			InitializeComponent();
            // Makes the import run through OnDoBackgroundThreadTask instead of blocking the UI.
            EnableBackgroundThread = true;
		}

		public override void InitLocalizedStrings() {
			base.InitLocalizedStrings();
			mCancel.Text = TELTATRO.AppKit.SharedStrings.DialogCancel;
			mSaveLog.Text = S.Get(143, "Save Log");
			Text = S.Get(144, "Import Progress");
		}

		/// <summary>
		/// Both bars are reset first, then exactly one outcome applies: an abort keeps the dialog
		/// open with Cancel usable, a failure keeps it open with Save Log enabled, and success
		/// closes it with OK.
		/// </summary>
		protected override void OnBackgroundThreadFinished(System.EventArgs e) {
			MakeCancelButtonCloseButton();
			SetProgress(0, 0);
			SetProgress2(0, 0);
			if (Aborted) {
				Log("Output", S.Get(94, "Aborted."));
				EnableCancelButton(true);
			}else if (Importer.Failed){
				mSaveLog.Enabled = true;
				Log("Output", S.Get(138, "Import failed."));
			} else
				CloseDialog(DialogResult.OK);
		}

		/// <summary>
		/// Save Log builds a name such as "FrameMaker Import - &lt;long date&gt;
		/// [10:45].&lt;ext&gt;", and the colon replace turns it into "[10.45]". The description
		/// uses the first MIF document's file name, or an empty name when there is none.
		/// </summary>
		protected override bool OnControlClicked(Control c) {
			if (c == mSaveLog) {
				LogFile logFile = new LogFile();
				mOutputBox.WriteToFile(logFile);
				string mifFileName = "";
				if (Importer.MifDocuments.Count > 0) {
					Url mifDocument = Importer.MifDocuments[0];
					mifFileName = mifDocument.GetFileName();
				}
				logFile.Date = System.DateTime.Now;
				logFile.Description = (string.Format(S.Get(139, "Import FrameMaker Documents, {0}"), mifFileName));
				string logFileNameFormat = "{0} - {1} [{2}].{3}";
				string logFileName = string.Format(logFileNameFormat, S.Get(2, "FrameMaker Import"), DateTime.Now.ToLongDateString(), DateTime.Now.ToShortTimeString(), LogFile.Extension) ;
				logFileName = logFileName.Replace(":", ".");
				IUrl reportFile = Importer.Project.ReportsFolder.AddFile(logFileName);
				bool success = logFile.TrySaveWithUI(reportFile, UA);
				if (success) {
					UA.Format(S.Get(141, "The new import log file \"{0}\" was saved to the Reports folder in the Project Organizer"), reportFile.Name);
					UA.ConfirmOK();
					// Disabled only after a successful save, so a failed or refused save can be
					// retried.
					mSaveLog.Enabled = false;
				}
				return true;
			} else
				return base.OnControlClicked(c);
		}
		
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			// Starts disabled; only the failure branch of OnBackgroundThreadFinished enables it.
			mSaveLog.Enabled = false;
		}
		
		protected override void OnDialogVisible(EventArgs e) {
			base.OnDialogVisible(e);
		}
		
		/// <summary>
		/// When images are generated and the distiller check fails or the user chooses to ignore
		/// it, image conversion is switched off rather than stopping; the import runs in every
		/// case.
		/// </summary>
		protected override void OnDoBackgroundThreadTask(EventArgs eventArgs) {
			bool ignored = false;
			if (Importer.ImportDocument.GenerateImages) {
				bool haveAFrame = Importer.FramePlugin.CheckDistiller(UA, out ignored);
				if (!haveAFrame || ignored) {
					Importer.DisableAFrameConversion = true;
				}
			}
			Import();
		}
		
		protected override void OnUpdateUI(Control c) {
			base.OnUpdateUI(c);
		}

		/// <summary>
		/// A user abort only marks the import failed. A LogEntryException is logged with its own
		/// entry. Any other exception is logged as an internal-error entry. Both non-abort paths
		/// then report the message and set Failed.
		/// </summary>
		protected void Import() {
			Importer.ExecContext = ExecContext;
			try {
				Importer.Import();
			} catch (System.Exception ex) {
				if (UserAborted) {
					Importer.Failed = true;
					return;
				}
				if(ex is LogEntryException)
					ExecContext.LogException((ex as LogEntryException).LogEntry);					
				else { // a non entrylogexception means an internal error, so log this as an error
					Importer.Failed = true;
					LogEntry entry = new LogEntry();
					entry.Message = ex.Message;
					entry.Subsystem = S.Get(156, "Frame Importer (Internal Error)");
					ExecContext.LogException(entry);
				}
		
				UserAssistent ua = new UserAssistent();
				ua.ReportException(S.Get(142, "Error: ") + ex.Message);
				Importer.Failed = true;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.mProgress = new System.Windows.Forms.ProgressBar();
			this.mCancel = new System.Windows.Forms.Button();
			this.mOutputBox = new TELTATRO.AppKit.OutputTabControl();
			this.mProgress2 = new System.Windows.Forms.ProgressBar();
			this.mSaveLog = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mProgress
			// 
			this.mProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mProgress.Location = new System.Drawing.Point(12, 13);
			this.mProgress.Name = "mProgress";
			this.mProgress.Size = new System.Drawing.Size(401, 11);
			this.mProgress.TabIndex = 7;
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(334, 175);
			this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size(79, 23);
			this.mCancel.TabIndex = 9;
			this.mCancel.Text = "Cancel";
			// 
			// mOutputBox
			// 
			this.mOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mOutputBox.Location = new System.Drawing.Point(13, 49);
			this.mOutputBox.Name = "mOutputBox";
			this.mOutputBox.SelectedIndex = 0;
			this.mOutputBox.Size = new System.Drawing.Size(400, 119);
			this.mOutputBox.TabIndex = 14;
			// 
			// mProgress2
			// 
			this.mProgress2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mProgress2.Location = new System.Drawing.Point(12, 31);
			this.mProgress2.Name = "mProgress2";
			this.mProgress2.Size = new System.Drawing.Size(401, 11);
			this.mProgress2.TabIndex = 15;
			// 
			// mSaveLog
			// 
			this.mSaveLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mSaveLog.Location = new System.Drawing.Point(13, 175);
			this.mSaveLog.Name = "mSaveLog";
			this.mSaveLog.Size = new System.Drawing.Size(125, 23);
			this.mSaveLog.TabIndex = 18;
			this.mSaveLog.Text = "Save Log";
			this.mSaveLog.UseVisualStyleBackColor = true;
			// 
			// ImportProgressDialog
			// 
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(426, 208);
			this.Controls.Add(this.mSaveLog);
			this.Controls.Add(this.mProgress2);
			this.Controls.Add(this.mOutputBox);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mProgress);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(259, 189);
			this.Name = "ImportProgressDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Import Progress";
			this.ResumeLayout(false);
		}
	}
}
