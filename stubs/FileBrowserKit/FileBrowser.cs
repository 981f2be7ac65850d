// Replaces TELTATRO.FileBrowserKit's file-open dialog (here the system's OpenFileDialog, which also
// opens SharePoint locations, since those are plain local files) and its delete progress dialog.
using System;
using System.ComponentModel;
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
	public class DeleteProgressDialog : ThreadProgressDialog
	{
		public DeleteProgressDialog()
		{
			Text = "Deleting Files";
			BackgroundJob += delegate
			{
				SetProgress(0, SourceUrls.Count);
				foreach (Url url in SourceUrls)
				{
					ExecContext.ThrowOnAborted();
					Rfs.Delete(url, Recycle);
					IncProgress(1);
				}
			};
		}

		public UrlList SourceUrls { get; set; }
		public RfsNativeFileSystem Rfs { get; set; }
		public bool Recycle { get; set; }
	}
}
