// Replaces TELTATRO.CoreKit's Url and IUrl: a location held as its file-system path (or another
// scheme's text such as "resources:..." and "sharepoint:..."), with value equality.
using System;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
	public enum UrlParseOptions { None, Default }

	public interface IUrl
	{
		string Name { get; }
		string Extension { get; }
		bool IsEmpty { get; }
		Url ToUrl();
		IUrl ToFolder();
		IUrl ToRelative(IUrl baseUrl);
		IUrl ToAbsolute(IUrl baseUrl);
		IUrl AddFolder(string name);
		IUrl AddFile(string name);
		IUrl AddFile(string name, string extension);
		string ToFileSystemPath();
		bool HasExtensionIn(string extensionList);
		bool DoesFileExist();
		bool DoesDirectoryExist();
		DateTime TryGetLastWriteTime(bool allowDirectory = false);
	}

	public class Url : IUrl
	{
		const string SharePointScheme = "sharepoint:";
		string mText;

		public Url() : this((string)null) { }

		public Url(string text)
		{
			mText = text ?? "";
			if (mText.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				mText = new Uri(mText).LocalPath;
			if (mText.Length > 1)
				mText = mText.TrimEnd('/', '\\');
		}

		public Url(string text, UrlParseOptions options, UriKind kind) : this(text) { }

		public Url(IUrl baseUrl, string relativePath) : this(Path.Combine(baseUrl.ToFileSystemPath(), relativePath)) { }

		public object Tag { get; set; }
		public bool IsEmpty { get { return mText.Length == 0; } }
		public string Name { get { return Path.GetFileName(ToFileSystemPath()); } }

		public string Extension
		{
			get { return Path.GetExtension(mText).TrimStart('.'); }
			set { mText = Path.ChangeExtension(mText, value); }
		}

		public Url ToUrl() { return this; }
		public Url Clone() { return new Url(mText) { Tag = Tag }; }
		public IUrl ToFolder() { return new Url(Path.GetDirectoryName(mText)); }
		public string ToFolderPath() { return Path.GetDirectoryName(ToFileSystemPath()); }
		public string GetFileName() { return Name; }
		public string ToUIString() { return mText; }

		/// <summary>The local path; a SharePoint location is a plain local path behind its scheme.</summary>
		public string ToFileSystemPath()
		{
			return IsSharePoint ? mText.Substring(SharePointScheme.Length) : mText;
		}

		internal bool IsSharePoint { get { return mText.StartsWith(SharePointScheme, StringComparison.OrdinalIgnoreCase); } }

		public IUrl ToRelative(IUrl baseUrl)
		{
			string root = baseUrl.ToFileSystemPath().TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
			string path = ToFileSystemPath();
			return new Url(path.StartsWith(root) ? path.Substring(root.Length) : path);
		}

		public IUrl ToAbsolute(IUrl baseUrl)
		{
			return Path.IsPathRooted(mText) ? this : new Url(baseUrl, mText);
		}

		public IUrl AddFolder(string name) { return new Url(Path.Combine(mText, name)); }
		public IUrl AddFile(string name) { return new Url(Path.Combine(mText, name)); }
		public IUrl AddFile(string name, string extension) { return new Url(Path.Combine(mText, Path.ChangeExtension(name, extension))); }
		public void AppendFile(string name) { mText = Path.Combine(mText, name); }
		public void AppendFolder(string name) { mText = Path.Combine(mText, name); }

		public bool HasExtensionIn(string extensionList)
		{
			string ext = Extension;
			return ext.Length > 0 && extensionList.Split(';').Any(e => string.Equals(e.TrimStart('*', '.'), ext, StringComparison.OrdinalIgnoreCase));
		}

		public bool DoesFileExist() { return File.Exists(ToFileSystemPath()); }
		public bool DoesDirectoryExist() { return Directory.Exists(ToFileSystemPath()); }
		public DateTime GetLastWriteTime() { return File.GetLastWriteTime(ToFileSystemPath()); }

		public DateTime TryGetLastWriteTime(bool allowDirectory = false)
		{
			if (DoesFileExist())
				return GetLastWriteTime();
			return allowDirectory && DoesDirectoryExist() ? Directory.GetLastWriteTime(ToFileSystemPath()) : DateTime.MinValue;
		}

		public override string ToString() { return mText; }
		public override bool Equals(object obj) { return obj is IUrl && obj.ToString() == mText; }
		public override int GetHashCode() { return mText.GetHashCode(); }

		public static IUrl UserDocumentsPath
		{
			get { return new Url(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)); }
		}

		public static string ExtensionListToPatternList(string extensionList)
		{
			return string.Join(";", extensionList.Split(';').Select(e => "*." + e));
		}

		/// <summary>A new empty file in the temporary folder, so the name is reserved.</summary>
		public static Url GenerateTemporary(string extension)
		{
			return GenerateTemporary(new Url(Path.GetTempPath()), "tmp", extension);
		}

		public static Url GenerateTemporary(IUrl folder, string prefix, string extension)
		{
			Url url = (Url)folder.AddFile(prefix + Guid.NewGuid().ToString("N").Substring(0, 12), extension);
			Directory.CreateDirectory(folder.ToFileSystemPath());
			File.WriteAllBytes(url.ToFileSystemPath(), new byte[0]);
			return url;
		}

		public static Url GenerateTemporaryDirectory(string prefix)
		{
			Url url = new Url(Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N").Substring(0, 12)));
			Directory.CreateDirectory(url.ToFileSystemPath());
			return url;
		}
	}
}
