// Replaces TELTATRO.CoreKit's FileSystem: file operations on urls, done on the local disk.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
	public enum FileTreeOperation { TopOnly, Recursive }
	public enum HiddenAttributeOperation { Include, Exclude }
	public enum FileCopy { Overwrite, DestinationOldestFileWins }
	public enum FolderCopy { None, Create }
	public enum ReadOnlyAction { Overwrite, Fail }
	public enum PostCopyAction { None, ResetReadOnly }

	public class FileSystem
	{
		static readonly FileSystem sShared = new FileSystem();
		public static FileSystem Shared { get { return sShared; } }

		public void CopyFile(IUrl source, IUrl target)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(target.ToFileSystemPath()));
			File.Copy(source.ToFileSystemPath(), target.ToFileSystemPath(), true);
		}

		public UrlList CollectFiles(IUrl folder, string patterns, FileTreeOperation tree, HiddenAttributeOperation hidden)
		{
			UrlList list = new UrlList();
			if (!folder.DoesDirectoryExist())
				return list;
			SearchOption option = tree == FileTreeOperation.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			foreach (string pattern in patterns.Split(';').Where(p => p.Length > 0))
				foreach (string file in Directory.GetFiles(folder.ToFileSystemPath(), pattern, option))
					if (hidden == HiddenAttributeOperation.Include || !IsHidden(file))
						list.AddUnique(new Url(file));
			return list;
		}

		static bool IsHidden(string file)
		{
			return Path.GetFileName(file).StartsWith(".") || (File.GetAttributes(file) & FileAttributes.Hidden) != 0;
		}

		/// <summary>
		/// Copies the files under source that match pattern to the same places under target. With
		/// DestinationOldestFileWins an existing target file is replaced only when it is newer than
		/// the source. Copies keep the source's write time.
		/// </summary>
		public void CopyContents(FileCopy mode, IUrl source, IUrl target, string pattern, object excluded, FileTreeOperation tree,
			FolderCopy folders, ReadOnlyAction readOnly, PostCopyAction post, object progress)
		{
			string root = source.ToFileSystemPath();
			SearchOption option = tree == FileTreeOperation.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			foreach (string file in Directory.GetFiles(root, pattern, option))
			{
				string dest = Path.Combine(target.ToFileSystemPath(), file.Substring(root.TrimEnd('/').Length + 1));
				if (File.Exists(dest))
				{
					if (mode == FileCopy.DestinationOldestFileWins && File.GetLastWriteTime(dest) <= File.GetLastWriteTime(file))
						continue;
					if (readOnly == ReadOnlyAction.Fail && IsReadOnly(new Url(dest)))
						throw new IOException(string.Format("The file {0} is read-only.", dest));
					File.SetAttributes(dest, FileAttributes.Normal);
				}
				else if (folders == FolderCopy.Create)
					Directory.CreateDirectory(Path.GetDirectoryName(dest));
				File.Copy(file, dest, true);
				File.SetLastWriteTime(dest, File.GetLastWriteTime(file));
				if (post == PostCopyAction.ResetReadOnly)
					File.SetAttributes(dest, File.GetAttributes(dest) & ~FileAttributes.ReadOnly);
			}
		}

		public void DeleteFile(IUrl url) { File.Delete(url.ToFileSystemPath()); }
		public void DeleteFolder(IUrl folder) { Directory.Delete(folder.ToFileSystemPath(), true); }

		public bool TryDeleteFile(IUrl url)
		{
			try { DeleteFile(url); return true; }
			catch (Exception) { return false; }
		}

		/// <summary>Writes the stream from its current position.</summary>
		public void WriteToDisk(Stream data, IUrl target)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(target.ToFileSystemPath()));
			using (FileStream file = File.Create(target.ToFileSystemPath()))
				data.CopyTo(file);
		}

		public bool TryWriteToDisk(Stream data, IUrl target)
		{
			try { WriteToDisk(data, target); return true; }
			catch (Exception) { return false; }
		}

		public bool TryWriteToDisk(string text, IUrl target)
		{
			try { File.WriteAllText(target.ToFileSystemPath(), text); return true; }
			catch (Exception) { return false; }
		}

		public bool IsReadOnly(IUrl url)
		{
			return url.DoesFileExist() && (File.GetAttributes(url.ToFileSystemPath()) & FileAttributes.ReadOnly) != 0;
		}

		public void SetLastWriteTime(IUrl url, DateTime time) { File.SetLastWriteTime(url.ToFileSystemPath(), time); }
		public bool DoesDirectoryExist(IUrl url) { return url.DoesDirectoryExist(); }
		public bool IsSharePointUrl(IUrl url) { return url.ToUrl().IsSharePoint; }

		/// <summary>Hands the file to the desktop; only the "default" verb (open) is known.</summary>
		public void SendFile(string verb, IUrl url)
		{
			Process.Start(new ProcessStartInfo("xdg-open", "\"" + url.ToFileSystemPath() + "\"") { UseShellExecute = false });
		}
	}
}
