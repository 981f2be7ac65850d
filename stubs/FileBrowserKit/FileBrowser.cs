// Replaces TELTATRO.FileBrowserKit's file-open dialog (here the system's OpenFileDialog, which also
// opens SharePoint locations, since those are plain local files) and its delete progress dialog.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.ReplicatedFileSystemKit;

namespace TELTATRO.FileBrowserKit
{
	public class FileExplorerFileDialog : Component
	{
		public string InitialDirectory { get; set; }
		public string Filter { get; set; }
		public bool MultiSelect { get; set; }
		public string FileName { get; private set; }
		public UrlList SelectedUrls { get; } = new UrlList();

		public DialogResult Run(Control owner)
		{
			using (OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = InitialDirectory, Filter = Filter, Multiselect = MultiSelect })
			{
				DialogResult result = dialog.ShowDialog(owner);
				FileName = dialog.FileName;
				SelectedUrls.AddRange(dialog.FileNames.Select(f => new Url(f)));
				return result;
			}
		}
	}

	/// <summary>Deletes its files and folders on a worker thread; OK when all of them are gone.</summary>
	public class DeleteProgressDialog : Dialog
	{
		readonly ProgressBar mProgress = new ProgressBar { Dock = DockStyle.Top };
		readonly Button mCancel = new Button { Text = SharedStrings.DialogCancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

		public DeleteProgressDialog()
		{
			Text = "Deleting Files";
			ClientSize = new Size(360, 60);
			Controls.Add(mCancel);
			Controls.Add(mProgress);
			CancelButton = mCancel;
			EnableBackgroundThread = true;
		}

		public UrlList SourceUrls { get; set; }
		public RfsNativeFileSystem Rfs { get; set; }
		public bool Recycle { get; set; }
		public override ProgressBar ProgressBar { get { return mProgress; } }

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			SetProgress(0, SourceUrls.Count);
			foreach (Url url in SourceUrls)
			{
				ExecContext.ThrowOnAborted();
				Rfs.Delete(url, Recycle);
				IncProgress(1);
			}
		}

		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			CloseDialog(Aborted || Failed ? DialogResult.Cancel : DialogResult.OK);
		}
	}
}
