// Plain stand-in for TELTATRO.FramePluginKit's FramePlugin, which drives an installed Adobe
// FrameMaker. FrameMaker is a host program that is not rebuilt: the folder named by the environment
// variable FRAMEMAKER_HOME stands for the installation (its "version" file gives the version, its
// fminit/Plugins folder holds the plug-in, an optional "distiller" folder stands for Acrobat
// Distiller), and the documents it opens are MIF text, so saving one as MIF writes that text.
using System;
using System.IO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.MifKit;

namespace TELTATRO.FramePluginKit
{
	public class FramePlugin
	{
		const string PluginFileName = "CatapultFrameImport.dll";

		static string Home
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("FRAMEMAKER_HOME");
				return string.IsNullOrEmpty(home) || !Directory.Exists(home) ? null : home;
			}
		}

		static string ReadVersion(string folder)
		{
			string file = Path.Combine(folder, "version");
			return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
		}

		static bool IsMajorBetween(string version, int low, int high)
		{
			int major;
			return version != null && int.TryParse(version.Split('.')[0], out major) && major >= low && major <= high;
		}

		static string PluginPath { get { return Path.Combine(Home, "fminit", "Plugins", PluginFileName); } }
		static string DistillerFolder { get { return Home == null ? null : Path.Combine(Home, "distiller"); } }

		/// <summary>The installed version, or null when FrameMaker is not installed.</summary>
		public string LookupHighestFrameMakerVersion()
		{
			return Home == null ? null : ReadVersion(Home);
		}

		public bool IsSupportedVersion() { return IsMajorBetween(LookupHighestFrameMakerVersion(), 11, 16); }

		public bool CheckFrameMakerPluginInstalled()
		{
			if (Home == null)
				throw new InvalidOperationException("Adobe FrameMaker is not installed.");
			return File.Exists(PluginPath);
		}

		public void InstallFrameMakerPlugin()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(PluginPath));
			File.WriteAllText(PluginPath, "FrameMaker import plug-in (stand-in)");
		}

		/// <summary>
		/// True when Distiller can make the anchored-frame images. Without it the user is asked whether
		/// to go on without those images; ignored tells that they agreed.
		/// </summary>
		public bool CheckDistiller(UserAssistent ua, out bool ignored)
		{
			ignored = false;
			if (DistillerFolder != null && Directory.Exists(DistillerFolder))
				return true;
			ignored = ua.ConfirmYesNo("Acrobat Distiller is not installed, so anchored frames cannot be converted to images.\n\nDo you want to continue without these images?");
			return false;
		}

		public void CheckAndThrowDistillerVersionException()
		{
			if (DistillerFolder != null && Directory.Exists(DistillerFolder) && !IsMajorBetween(ReadVersion(DistillerFolder), 9, 99))
				throw new LogEntryException(new LogEntry { ErrorID = 150062, Message = "The installed version of Acrobat Distiller is not supported.", Subsystem = "FrameMaker Import" });
		}

		/// <summary>
		/// FrameMaker opens the document and saves it as MIF. A book's chapter paths are made absolute,
		/// since the MIF is written to another folder.
		/// </summary>
		public void ConvertToMif(IUrl source, IUrl targetMif, bool overwrite, bool closeAfterSave)
		{
			string text = File.ReadAllText(source.ToFileSystemPath());
			MifDocument doc = new MifDocument();
			try
			{
				doc.Parse(text);
			}
			catch (FormatException e)
			{
				throw new IOException(string.Format("FrameMaker could not open {0}: {1}", source.ToFileSystemPath(), e.Message), e);
			}
			if (doc.IsBook)
				text = MifDocument.MakeBookPathsAbsolute(text, Path.GetDirectoryName(source.ToFileSystemPath()));
			if (overwrite || !targetMif.DoesFileExist())
				File.WriteAllText(targetMif.ToFileSystemPath(), text);
		}
	}
}
