// Plain stand-in for TELTATRO.SharePointKit's file system: a SharePoint location ("sharepoint:" and a
// path) is a plain local file here, so the disk answers for it.
using TELTATRO.CoreKit;

namespace TELTATRO.SharePointKit
{
	public class SharePointFileSystem : FileSystem
	{
		static readonly SharePointFileSystem sShared = new SharePointFileSystem();
		public static new SharePointFileSystem Shared { get { return sShared; } }
	}
}
