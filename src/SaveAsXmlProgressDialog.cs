/*
 * Runs a background scan that turns FrameMaker fm and book sources into MIF files in a temporary
 * folder while showing per-file progress. The caller sets Controller, Urls and TempUrl before the
 * task starts. Scan then resets the result lists and walks the sources, recursing into each book's
 * chapters, and finally passes the chapter output list to the controller's CollectUsedData.
 * Results are read back through OutUrls, OutBookUrls, BadFiles and CollectedSourceFiles. On abort
 * the dialog stays open with its cancel button enabled; success and failure both close it with OK,
 * so that result alone does not tell them apart.
 */
using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.FramePluginKit;
using TELTATRO.MifKit;
using TELTATRO.Xml;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	public class SaveAsXmlProgressDialog : Dialog
	{
		private ImporterController mController;
		private UrlList mOutUrls;
		private UrlList mOutBookUrls;
		private IUrl mTempUrl;
		private IUrlList mUrls;
		private UrlList mCollectedSourceFiles;
		/// <summary>
		/// Set when the user stops after a missing file; an outer recursion level notices it at its
		/// next loop step.
		/// </summary>
		private bool mAbandoned;
		private IContainer components;
		private ProgressBar mProgress;
		private Button mCancel;
		private Label label1;
		private Label mCurrent;

		public ImporterController Controller
		{
			get
			{
				return mController;
			}
			set
			{
				mController = value;
			}
		}

		public UrlList CollectedSourceFiles
		{
			get
			{
				return mCollectedSourceFiles;
			}
			set
			{
				mCollectedSourceFiles = value;
			}
		}

		public UrlList OutUrls
		{
			get
			{
				return mOutUrls;
			}
			set
			{
				mOutUrls = value;
			}
		}

		public UrlList BadFiles
		{
			get
			{
				return mBadFiles;
			}
			set
			{
				mBadFiles = value;
			}
		}

		public UrlList OutBookUrls
		{
			get
			{
				return mOutBookUrls;
			}
			set
			{
				mOutBookUrls = value;
			}
		}

		public IUrl TempUrl
		{
			get
			{
				return mTempUrl;
			}
			set
			{
				mTempUrl = value;
			}
		}

		public IUrlList Urls
		{
			get
			{
				return mUrls;
			}
			set
			{
				mUrls = value;
			}
		}

		public override ProgressBar ProgressBar
		{
			get
			{
				return mProgress;
			}
		}

		public override Control StatusBox
		{
			get
			{
				return mCurrent;
			}
		}

		private UrlList mBadFiles = new UrlList();
		private FramePlugin mFramePlugin = new FramePlugin();

		public SaveAsXmlProgressDialog()
		{
			InitializeComponent();
			DelayVisibility = true;
			EnableBackgroundThread = true;
		}

		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();
			mCancel.Text = TELTATRO.AppKit.SharedStrings.DialogCancel;
			label1.Text = S.Get(103, "Current File:");
			// mCurrent is the control returned as StatusBox and starts with the same text as its
			// label.
			mCurrent.Text = S.Get(103, "Current File:");
			Text = S.Get(105, "Scanning Source Documents");
		}

		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			this.MakeCancelButtonCloseButton();
			SetProgress(0, 0);

			if (Aborted)
			{
				Log("Output", S.Get(94, "Aborted."));
				EnableCancelButton(true);
			}
			else if (Failed)
			{
				Log("Output", S.Get(95, "Converting to FrameMaker 'mif' files failed."));
				CloseDialog(DialogResult.OK);
				return;
			}
			else
			{
				CloseDialog(DialogResult.OK);
			}
		}

		protected override bool OnControlClicked(Control c)
		{
			return base.OnControlClicked(c);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			Scan();
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
		}

		/// <summary>
		/// Does nothing when no caller control is set.
		/// </summary>
		protected void ForceSetForegroundWindow()
		{
			if (this.Caller != null)
			{
				Win32Wrapper.ForceSetForegroundWindow(this.Caller.FindForm());
			}
		}

		/// <summary>
		/// Every result list is replaced, so a repeated run starts empty; both progress bars start
		/// at the top-level source count.
		/// </summary>
		public void Scan()
		{
			this.mOutUrls = new UrlList();
			this.mOutBookUrls = new UrlList();
			mBadFiles = new UrlList();
			mCollectedSourceFiles = new UrlList();
			mAbandoned = false;

			var total = mUrls.Count;
			SetProgress(0, total);
			ExecContext.SetProgress2(0, total);
			Scan(mUrls);

			// A failed scan skips style collection; only mOutUrls, which holds chapter MIFs and
			// passed-through files but no book MIFs, goes to CollectUsedData.
			if (Failed)
			{
				return;
			}

			SetProgress(-1, -1);
			var status = S.Get(65, "Collecting FrameMaker styles. This may take several minutes...");
			ExecContext.SetStatus(status);
			ExecContext.LogStandard(status);
			this.mController.CollectUsedData(this.mOutUrls);
		}

		/// <summary>
		/// Handles one list of sources and calls itself for each book's chapters, sharing the
		/// result lists and abandon flag across levels.
		/// </summary>
		public void Scan(IUrlList fms)
		{
			// A lock file is named by appending .lck to the full source path (a.fm gets a.fm.lck);
			// any that exist are deleted before scanning.
			var lckFiles = fms.Where(item => new Url(item.ToFileSystemPath() + ".lck", UrlParseOptions.None, UriKind.RelativeOrAbsolute).DoesFileExist()).Select(item => new Url(item.ToFileSystemPath() + ".lck", UrlParseOptions.None, UriKind.RelativeOrAbsolute));
			foreach (var fi in lckFiles)
			{
				FileSystem.Shared.TryDeleteFile(fi);
			}

			foreach (var inUrl in fms)
			{
				// Once the user declines to go on after a missing chapter, no further file is scanned.
				if (mAbandoned)
				{
					return;
				}
				var fm = inUrl;

				ExecContext.SetStatus(fm.ToUIString());
				ExecContext.LogStandard(S.Get(96, "Scanning {0}..."), fm.Name);

				// A SharePoint source is copied to a local temporary file, and from here on fm is
				// the copy, so output names, timestamps and bad-file entries refer to the copy.
				if (FileSystem.Shared.IsSharePointUrl(inUrl))
				{
					var copiedUrl = Url.GenerateTemporary(mTempUrl, "MCSP", inUrl.Extension);
					FileSystem.Shared.CopyFile(inUrl, copiedUrl);
					fm = copiedUrl;
				}

				if (fm.HasExtensionIn("fm;book"))
				{
					// Output is named by the source file name; a second source with the same name
					// in another folder gets a MIF file of its own.
					var outUrl = mTempUrl.AddFile(fm.Name, "mif").ToUrl();
					// A clash counts only when the existing output came from a different source,
					// recorded in Tag; scanning the same source again reuses its name. The
					// fallback puts the source's hash code in hex and a dash before the name.
					if (mOutUrls.Concat(mOutBookUrls).Any(u => u.Equals(outUrl) && !fm.Equals(u.Tag)))
					{
						outUrl = mTempUrl.AddFile(fm.GetHashCode().ToString("x") + "-" + fm.Name, "mif").ToUrl();
					}
					outUrl.Tag = fm;

					// A MIF newer than its source is reused without converting; a reused book is
					// still loaded so that its chapters are scanned.
					if (outUrl.DoesFileExist() && (outUrl.GetLastWriteTime() > fm.GetLastWriteTime()))
					{
						if (fm.HasExtensionIn("book"))
						{
							mOutBookUrls.Add(outUrl);
						}
						else
						{
							mOutUrls.Add(outUrl);
						}

						if (fm.HasExtensionIn("book"))
						{
							var doc = new MifDocument();
							doc.Load(outUrl);
							ExecContext.ThrowOnAborted();

							var chapters = doc.GetChapters();
							// The total becomes the top-level count plus this book's chapters,
							// e.g. 3 sources and a 5-chapter book give 8; a later book replaces
							// this total rather than adding to it, and the position restarts at 0.
							SetProgress(0, mUrls.Count + chapters.Count);
							ExecContext.SetProgress2(0, mUrls.Count + chapters.Count);
							Scan(chapters);
						}

						IncProgress(1);
						ExecContext.IncProgress2(1);
						continue;
					}

					if (!fm.DoesFileExist())
					{
						// Without UI, a missing source is recorded and thrown as a log entry; with
						// UI, the user may skip it, which leaves Failed and the bad-file list
						// unchanged, or stop the scan.
						if (mController.RunWithoutUI)
						{
							var entry = new LogEntry();
							entry.Message = string.Format(S.Get(97, "Missing FrameMaker chapter document {0}"), fm.ToFileSystemPath());
							entry.Subsystem = S.Get(2, "FrameMaker Import");
							mBadFiles.Add(fm);
							Failed = true;
							throw new LogEntryException(entry);
						}

						if (UA.ConfirmYesNo(string.Format(S.Get(170, "Missing FrameMaker chapter document:\n\n{0}\n\nWould you like to continue import?"), fm.ToUIString())))
						{
							continue;
						}

						// Stopping marks the scan abandoned, so the outer levels quit at their
						// next file.
						mBadFiles.Add(fm);
						Failed = true;
						mAbandoned = true;
						return;
					}

					try
					{
						mFramePlugin.ConvertToMif(fm, outUrl, true, true);
					}
					catch (Exception ex)
					{
						// A conversion error always marks the run failed; with UI the file is
						// skipped and later files still convert.
						Failed = true;
						mBadFiles.Add(fm);

						if (mController.RunWithoutUI)
						{
							var entry = new LogEntry();
							entry.Message = string.Format(S.Get(100, "\n\nError converting the following document:\n{0}\n\nThe document can not be imported to Flare unless FrameMaker can save the file in the MIF format.\n\n[{1}]"), fm.ToFileSystemPath(), ex.Message);
							entry.Message = Branding.GetBrandedString(entry.Message);
							entry.Subsystem = S.Get(2, "FrameMaker Import");
							throw new LogEntryException(entry);
						}
						else
						{
							UA.Format(S.Get(102, "Failed to save {0} as MIF"), fm.ToFileSystemPath());
							UA.ReportException();
							continue;
						}
					}

					if (fm.HasExtensionIn("book"))
					{
						mOutBookUrls.Add(outUrl);
					}
					else
					{
						mOutUrls.Add(outUrl);
					}

					// Only files converted in this run are collected; reused MIFs leave the loop
					// before reaching here.
					mCollectedSourceFiles.AddUnique(fm);

					// BeginInvoke needs a created window handle; the call runs later on the UI
					// thread.
					if (IsHandleCreated)
					{
						BeginInvoke(new MethodInvoker(ForceSetForegroundWindow));
					}

					ExecContext.ThrowOnAborted();

					// A conversion that raised no error but produced no MIF still fails, even
					// though its output URL was already added above.
					if (!outUrl.DoesFileExist())
					{
						Failed = true;
						mBadFiles.AddUnique(fm);
					}
					else if (fm.HasExtensionIn("book"))
					{
						var doc = new MifDocument();
						doc.Load(outUrl);
						ExecContext.ThrowOnAborted();

						var chapters = doc.GetChapters();
						SetProgress(0, mUrls.Count + chapters.Count);
						ExecContext.SetProgress2(0, mUrls.Count + chapters.Count);
						Scan(chapters);
					}

					ExecContext.ThrowOnAborted();
				}
				else
				{
					// Files that are neither fm nor book pass through unchanged into the chapter
					// output list.
					mOutUrls.Add(fm.ToUrl());
				}

				IncProgress(1);
				ExecContext.IncProgress2(1);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The texts set here are overwritten when InitLocalizedStrings runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.mProgress = new ProgressBar();
			this.mCancel = new Button();
			this.label1 = new Label();
			this.mCurrent = new Label();
			this.SuspendLayout();
			// 
			// mProgress
			// 
			this.mProgress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mProgress.Location = new Point(12, 13);
			this.mProgress.Name = "mProgress";
			this.mProgress.Size = new Size(503, 11);
			this.mProgress.TabIndex = 7;
			// 
			// mCancel
			// 
			this.mCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mCancel.DialogResult = DialogResult.Cancel;
			this.mCancel.Location = new Point(436, 55);
			this.mCancel.Margin = new Padding(3, 3, 3, 1);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new Size(79, 23);
			this.mCancel.TabIndex = 9;
			this.mCancel.Text = "Cancel";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(13, 31);
			this.label1.Name = "label1";
			this.label1.Size = new Size(63, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = "Current File:";
			// 
			// mCurrent
			// 
			this.mCurrent.AutoSize = true;
			this.mCurrent.Location = new Point(93, 31);
			this.mCurrent.Name = "mCurrent";
			this.mCurrent.Size = new Size(63, 13);
			this.mCurrent.TabIndex = 11;
			this.mCurrent.Text = "Current File:";
			// 
			// SaveAsXmlProgressDialog
			// 
			this.CancelButton = this.mCancel;
			this.ClientSize = new Size(528, 88);
			this.Controls.Add(this.mCurrent);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mProgress);
			this.MinimumSize = new Size(536, 122);
			this.Name = "SaveAsXmlProgressDialog";
			this.SizeGripStyle = SizeGripStyle.Show;
			this.Text = "Scanning Source Documents";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
