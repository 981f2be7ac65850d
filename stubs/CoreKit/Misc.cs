// Replaces the small TELTATRO.CoreKit helpers: value conversions, tag/class splitting, log entries,
// the run's exec context, dialog item lists, and the host's string and branding services (plain
// stand-ins: no translations are shipped, so each lookup gives its fallback text, and the product
// name in the text is already this host's).
using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	public static class Value
	{
		public static int GetIntValue(string s, int defaultValue)
		{
			int result;
			return int.TryParse(s, out result) ? result : defaultValue;
		}

		public static bool GetBooleanValue(object o, bool defaultValue)
		{
			bool result;
			return o is bool ? (bool)o : bool.TryParse(o as string, out result) ? result : defaultValue;
		}
	}

	public static class StringHelpers
	{
		/// <summary>"p.note" gives "p" and sets cssClass to "note"; without a dot cssClass is left as it is.</summary>
		public static string SplitTagAndClass(string tagDotClass, ref string cssClass)
		{
			int dot = tagDotClass == null ? -1 : tagDotClass.IndexOf('.');
			if (dot < 0)
				return tagDotClass;
			cssClass = tagDotClass.Substring(dot + 1);
			return tagDotClass.Substring(0, dot);
		}
	}

	public class LogEntry
	{
		public int ErrorID { get; set; }
		public string Message { get; set; }
		public string Subsystem { get; set; }

		public override string ToString()
		{
			return (Subsystem == null ? "" : Subsystem + ": ") + Message + (ErrorID != 0 ? " (" + ErrorID + ")" : "");
		}
	}

	public class LogEntryException : Exception
	{
		public LogEntryException(LogEntry entry) : base(entry.Message) { LogEntry = entry; }
		public LogEntry LogEntry { get; private set; }
	}

	/// <summary>
	/// The logging, progress and abort channel of one run. This one keeps the log lines; a dialog's
	/// context also shows them, with the status and progress, in the dialog.
	/// </summary>
	public class ExecContext
	{
		readonly StringList mLines = new StringList();

		public StringList Lines { get { lock (mLines) return new StringList(mLines); } }
		public Exception LastException { get; set; }
		public bool Aborted { get; set; }

		public void ThrowOnAborted()
		{
			if (Aborted)
				throw new OperationCanceledException("Aborted.");
		}

		public void LogStandard(string format, params object[] args) { Write(args.Length == 0 ? format : string.Format(format, args)); }
		public void LogWarning(LogEntry entry) { Write("Warning: " + entry); }
		public void LogException(LogEntry entry) { Write("Error: " + entry); }

		public virtual void SetStatus(string text) { }
		public virtual void SetProgress2(int position, int maximum) { }
		public virtual void IncProgress2(int step) { }

		protected virtual void Write(string line)
		{
			lock (mLines)
				mLines.Add(line);
		}
	}

	public class DialogItem
	{
		public DialogItem(string value, string displayText)
		{
			Value = value;
			Text = displayText;
		}

		public string Value { get; private set; }
		public string Text { get; private set; }
		public override string ToString() { return Text; }
	}

	public class DialogItemList : List<DialogItem> { }

	public static class Branding
	{
		public static string GetBrandedString(string text) { return text; }
	}

	public abstract class StringManager
	{
		public static string Get(Type owner, int id, string fallback) { return fallback; }
		public static string Get(StringList langs, Type owner, int id, string fallback) { return fallback; }
		public static string GetSL(Type owner, int id, string fallback) { return fallback; }
	}
}
