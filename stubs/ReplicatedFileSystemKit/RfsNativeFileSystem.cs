// Replaces TELTATRO.ReplicatedFileSystemKit's RfsNativeFileSystem: the local disk below a root folder.
using System;
using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.ReplicatedFileSystemKit
{
	public class RfsNativeFileSystem
	{
		readonly IUrl mRoot;

		public RfsNativeFileSystem(IUrl root) { mRoot = root; }

		/// <summary>Deletes a file or folder (a relative one is taken from the root), or moves it to the user's trash when recycling.</summary>
		public void Delete(IUrl url, bool recycle)
		{
			string path = Path.Combine(mRoot.ToFileSystemPath(), url.ToFileSystemPath());
			if (recycle)
			{
				string trash = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Trash", "files");
				string moved = Path.Combine(trash, Path.GetFileName(path) + "." + DateTime.Now.Ticks);
				Directory.CreateDirectory(trash);
				if (File.Exists(path))
					File.Move(path, moved);
				else
					Directory.Move(path, moved);
			}
			else if (Directory.Exists(path))
				Directory.Delete(path, true);
			else
				File.Delete(path);
		}
	}
}
