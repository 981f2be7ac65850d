// Replaces TELTATRO.AppKit's application services. Plain stand-ins for the host program: the running
// application (its open project and modal editors), command routing, source-control checkout (these
// projects have none) and Win32 calls. Message boxes, the settings store (an XML file in the user's
// application-data folder), log files, art and the Ghostscript renderer (used when "gs" is on PATH)
// do their real work.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>Stand-in for the host application: the program that creates it is the host.</summary>
	public class Application
	{
		public Application() { Shared = this; }

		public static Application Shared { get; private set; }
		public CatapultProject CurrentProject { get; set; }

		/// <summary>Shows the editor for url in a window with OK and Cancel; OK saves the editor's changes.</summary>
		public DialogResult RunModalEditor(Editor editor, IUrl url)
		{
			using (Form form = new Form { Text = editor.Text, ClientSize = new Size(600, 400), StartPosition = FormStartPosition.CenterParent })
			{
				Button ok = new Button { Text = SharedStrings.DialogOK, DialogResult = DialogResult.OK };
				Button cancel = new Button { Text = SharedStrings.DialogCancel, DialogResult = DialogResult.Cancel };
				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
				buttons.Controls.AddRange(new Control[] { cancel, ok });
				editor.Dock = DockStyle.Fill;
				form.Controls.Add(editor);
				form.Controls.Add(buttons);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				editor.LoadDocument(url);
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
					editor.SaveDocument();
				form.Controls.Remove(editor);
				return result;
			}
		}
	}

	public enum CheckOutAction { FileSave }
	public enum DialogAllResult { Yes, Cancel }

	/// <summary>A document editor hosted by the application.</summary>
	public class Editor : UserControl
	{
		protected internal virtual void LoadDocument(IUrl url) { }
		protected internal virtual void SaveDocument() { }

		/// <summary>Without source control there is nothing to check out; read-only files cannot be saved.</summary>
		public DialogAllResult TryCheckOut(UrlList files, CheckOutAction action)
		{
			return files.Any(f => FileSystem.Shared.IsReadOnly(f)) ? DialogAllResult.Cancel : DialogAllResult.Yes;
		}
	}

	public static class CommandRouter
	{
		/// <summary>The editor that hosts the control, or null.</summary>
		public static Editor FindEditor(Control c)
		{
			for (; c != null; c = c.Parent)
				if (c is Editor)
					return (Editor)c;
			return null;
		}
	}

	public class EditDeleteCommand { }

	public class CommandContext
	{
		public CommandContext(object command, bool inUpdate)
		{
			Command = command;
			InUpdate = inUpdate;
		}

		public object Command { get; private set; }
		public bool InUpdate { get; private set; }
		public bool Enabled { get; set; }
	}

	public static class SharedStrings
	{
		public static string DialogOK { get { return "OK"; } }
		public static string DialogCancel { get { return "Cancel"; } }
		public static string DialogClose { get { return "Close"; } }
	}

	/// <summary>
	/// Message boxes. A test may answer the next messages itself with Answer(); those messages are then
	/// kept in Messages instead of being shown.
	/// </summary>
	public class UserAssistent
	{
		static readonly Queue<bool> sAnswers = new Queue<bool>();
		static readonly List<string> sMessages = new List<string>();
		readonly Control mOwner;
		string mText;

		public UserAssistent() { }
		internal UserAssistent(Control owner) { mOwner = owner; }

		public static void Answer(params bool[] answers)
		{
			lock (sAnswers)
				foreach (bool answer in answers)
					sAnswers.Enqueue(answer);
		}

		public static List<string> Messages { get { lock (sAnswers) return sMessages.ToList(); } }

		public void Format(string format, params object[] args) { mText = args.Length == 0 ? format : string.Format(format, args); }
		public void ReportException() { ReportException(mText); }
		public void ReportException(string message) { Show(message, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		public void ReportWarning() { Show(mText, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
		public void ConfirmOK() { Show(mText, MessageBoxButtons.OK, MessageBoxIcon.Information); }
		public bool ConfirmYesNo() { return ConfirmYesNo(mText); }
		public bool ConfirmYesNo(string message) { return Show(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes; }

		DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			lock (sAnswers)
				if (sAnswers.Count > 0)
				{
					sMessages.Add(text);
					return sAnswers.Dequeue() ? DialogResult.Yes : DialogResult.No;
				}
			FormCollection forms = System.Windows.Forms.Application.OpenForms;
			Control owner = mOwner ?? (forms.Count > 0 ? forms[forms.Count - 1] : null);
			if (owner != null && owner.InvokeRequired)
				return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Show(text, buttons, icon)));
			Form form = owner == null ? null : owner.FindForm();
			return MessageBox.Show(form == null ? null : form.TopLevelControl, text, form == null ? "" : form.TopLevelControl.Text, buttons, icon);
		}
	}

	/// <summary>A saved log: a description, a date and the lines of the output.</summary>
	public class LogFile
	{
		public static string Extension { get { return "log"; } }
		public DateTime Date { get; set; }
		public string Description { get; set; }
		public StringList Lines { get; } = new StringList();

		public bool TrySaveWithUI(IUrl target, UserAssistent ua)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(target.ToFileSystemPath()));
				File.WriteAllLines(target.ToFileSystemPath(), new[] { Description, Date.ToString(), "" }.Concat(Lines));
				return true;
			}
			catch (Exception e)
			{
				ua.Format("Failed to save the log file {0}: {1}", target.ToFileSystemPath(), e.Message);
				ua.ReportException();
				return false;
			}
		}
	}

	/// <summary>The per-user settings store.</summary>
	public static class Registry
	{
		static string FilePath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELTATRO", "Settings.xml"); }
		}

		static XElement Load()
		{
			return File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("Settings");
		}

		public static string GetString(string key, string defaultValue)
		{
			XElement entry = Load().Elements("Entry").FirstOrDefault(e => (string)e.Attribute("Key") == key);
			return entry == null ? defaultValue : entry.Value;
		}

		public static void Set(string key, string value)
		{
			XElement settings = Load();
			settings.Elements("Entry").Where(e => (string)e.Attribute("Key") == key).Remove();
			settings.Add(new XElement("Entry", new XAttribute("Key", key), value));
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			settings.Save(FilePath);
		}
	}

	public static class Win32Wrapper
	{
		public static void ForceSetForegroundWindow(Form form)
		{
			if (form != null)
				form.Activate();
		}
	}

	public class ExternalImageManager
	{
		static readonly ExternalImageManager sShared = new ExternalImageManager();
		readonly Dictionary<string, ImageList> mLists = new Dictionary<string, ImageList>();

		public static ExternalImageManager Shared { get { return sShared; } }

		/// <summary>The image list of an image resource ("resources:Images/X.bmp").</summary>
		public ImageList GetImageList(IUrl url)
		{
			string name = url.ToString().Substring(url.ToString().IndexOf(':') + 1);
			ImageList list;
			if (!mLists.TryGetValue(name, out list))
			{
				list = new ImageList();
				using (Stream stream = typeof(ExternalImageManager).Assembly.GetManifestResourceStream(name))
					list.Images.Add(new Bitmap(stream));
				mLists[name] = list;
			}
			return list;
		}
	}

	/// <summary>The controller of one operation, with its exec context.</summary>
	public class Controller
	{
		readonly ExecContext mExecContext = new ExecContext();
		public ExecContext ExecContext { get { return mExecContext; } }
	}

	/// <summary>Runs the BackgroundJob handlers on a worker thread while it shows that it is busy.</summary>
	public class ThreadProgressDialog : Dialog
	{
		readonly ProgressBar mProgress = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };
		readonly Button mCancel = new Button { Text = SharedStrings.DialogCancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

		public ThreadProgressDialog()
		{
			Text = "Please wait";
			ClientSize = new Size(360, 60);
			Controls.Add(mCancel);
			Controls.Add(mProgress);
			CancelButton = mCancel;
			EnableBackgroundThread = true;
		}

		public event EventHandler BackgroundJob;

		public override ProgressBar ProgressBar { get { return mProgress; } }
		public DialogResult Run() { return Run(null); }

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			if (BackgroundJob != null)
				BackgroundJob(this, e);
		}

		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			CloseDialog(Aborted || Failed ? DialogResult.Cancel : DialogResult.OK);
		}
	}

	public interface IVectorImageManager
	{
		bool IsGhostscriptInstalled { get; }
		void PostscriptToPNG(IUrl source, IUrl targetPng);
		void SVGToPNG(IUrl source, IUrl targetPng);
	}

	public static class AppComponentLoader
	{
		public static IVectorImageManager TryLoadVectorImageManagerInstance() { return new GhostscriptImageManager(); }

		/// <summary>Renders PostScript with Ghostscript's "gs" program; it has no SVG input.</summary>
		class GhostscriptImageManager : IVectorImageManager
		{
			public bool IsGhostscriptInstalled
			{
				get
				{
					return (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
						.Any(folder => File.Exists(Path.Combine(folder, "gs")));
				}
			}

			public void PostscriptToPNG(IUrl source, IUrl targetPng)
			{
				string args = string.Format("-q -dSAFER -dBATCH -dNOPAUSE -dEPSCrop -sDEVICE=png16m -r96 -o \"{0}\" \"{1}\"", targetPng.ToFileSystemPath(), source.ToFileSystemPath());
				using (Process gs = Process.Start(new ProcessStartInfo("gs", args) { UseShellExecute = false }))
					gs.WaitForExit();
			}

			public void SVGToPNG(IUrl source, IUrl targetPng)
			{
				throw new NotSupportedException("Ghostscript cannot render SVG: " + source.ToFileSystemPath());
			}
		}
	}
}
