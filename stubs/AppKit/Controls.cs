// Replaces TELTATRO.AppKit's controls: the data grid with its designer options, the output tabs of
// progress dialogs and the quick-help button. CustomWebBrowser is a plain stand-in for the host's
// HTML engine: it keeps the HTML it was given or navigated to and shows it as text.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	public class CustomDataGridView : DataGridView
	{
		public bool AutoCommitCheckBoxes { get; set; }
		public bool AutoPatchHeaderCellsWithNonBreakingSpaces { get; set; }
		public bool AutoSaveSettings { get; set; }
		public bool AutoSelectOnRightClick { get; set; }
		public Color BorderColor { get; set; }
		public bool DisplayRowIndeces { get; set; }
		public bool HandleClipboardCommands { get; set; }
		public int InLoadValue { get; set; }
		public int KeySearchColumnIndex { get; set; }
		public string Language { get; set; }
		public string ListValueColumn { get; set; }
		public bool RemoveRowsOnDelete { get; set; }
		public bool RemoveSelectedRowsOnDelete { get; set; }
		public StringFormat RowIndexFormat { get; set; }
		public int RowIndexFormatRightMargin { get; set; }
		public bool SaveColumnOrder { get; set; }
		public bool SaveUniqueColumnOrder { get; set; }
		public bool ShowColumnHeaderContextMenu { get; set; }
		public bool SupportsFind { get; set; }
		public bool SupportsReplace { get; set; }
		public bool SyncXml { get; set; }
		public string SyncXmlChild { get; set; }
		public bool SyncXmlFromChildValues { get; set; }
		public string SyncXmlRoot { get; set; }
		public bool UpdateSelectedCheckBoxesInBulk { get; set; }
		public bool WithinInit { get; set; }

		public void CheckAllRows(string columnName, bool check)
		{
			foreach (DataGridViewRow row in Rows)
				row.Cells[columnName].Value = check;
		}

		public void CheckSelectedRows(string columnName, bool check)
		{
			foreach (DataGridViewRow row in SelectedRows)
				row.Cells[columnName].Value = check;
		}
	}

	public class CustomWebBrowser : UserControl
	{
		readonly TextBox mText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

		public CustomWebBrowser() { Controls.Add(mText); }

		public Color BorderColor { get; set; }
		public Uri Url { get; set; }

		public string DocumentText
		{
			get { return mText.Text; }
			set { mText.Text = value ?? ""; }
		}

		public Stream DocumentStream
		{
			set
			{
				if (value != null)
					using (StreamReader reader = new StreamReader(value))
						DocumentText = reader.ReadToEnd();
			}
		}

		/// <summary>Loads the file at the path (or file URL) and shows it.</summary>
		public void Navigate(string urlOrPath)
		{
			string path = urlOrPath.StartsWith("file:") ? new Uri(urlOrPath).LocalPath : urlOrPath;
			Url = new Uri(Path.GetFullPath(path));
			DocumentText = File.Exists(path) ? File.ReadAllText(path) : "";
		}

		public void Navigate(CoreKit.IUrl url) { Navigate(url.ToFileSystemPath()); }
	}

	public interface IOutputControl
	{
		void Log(string tabName, string text);
	}

	/// <summary>One tab of text for each log name.</summary>
	public class OutputTabControl : TabControl, IOutputControl
	{
		public void Log(string tabName, string text)
		{
			TabPage page = TabPages.Cast<TabPage>().FirstOrDefault(p => p.Name == tabName);
			if (page == null)
			{
				page = new TabPage(tabName) { Name = tabName };
				page.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill });
				TabPages.Add(page);
			}
			page.Controls[0].Text += text + Environment.NewLine;
		}

		public void WriteToFile(LogFile logFile)
		{
			foreach (TabPage page in TabPages)
				logFile.Lines.AddRange(page.Controls[0].Text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	public class CSHControl { }

	public enum QuickHelpIcon { Help }

	public class QuickHelpFlatButton : Button
	{
		public QuickHelpFlatButton()
		{
			Text = "?";
			FlatStyle = FlatStyle.Flat;
		}

		public string HelpText { get; set; }
		public string HelpSystemCSHID { get; set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			UserAssistent ua = new UserAssistent(this);
			ua.Format(HelpText);
			ua.ConfirmOK();
		}
	}
}
