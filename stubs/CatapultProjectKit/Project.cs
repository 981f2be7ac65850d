// Replaces TELTATRO.CatapultProjectKit: a help project on disk (its .flprj project file and folders), the
// file types the import works with (topics, stylesheets, TOCs, master pages, import files), and the
// source-control provider (these projects have no source control; checking out only clears read-only flags).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit
{
	public class CatapultProject : IProject
	{
		const string RootName = "CatapultProject";

		public static string MediaFileExtensionList { get { return "png;jpg;jpeg;gif;bmp;tif;tiff;wmf;emf;eps;ps;svg"; } }
		public static string ImageFileExtensionList { get { return MediaFileExtensionList; } }
		public static string ProjectDataFolderName { get { return "Project"; } }

		/// <summary>The project file, &lt;root&gt;/&lt;name&gt;.flprj.</summary>
		public IUrl SourceUrl { get; set; }
		public IUrl BaseUrl { get { return SourceUrl.ToFolder(); } }
		public IUrl ContentFolder { get { return BaseUrl.AddFolder("Content"); } }
		public IUrl TocFolder { get { return BaseUrl.AddFolder(ProjectDataFolderName).AddFolder("TOCs"); } }
		public IUrl ReportsFolder { get { return BaseUrl.AddFolder(ProjectDataFolderName).AddFolder("Reports"); } }

		/// <summary>A folder for scratch files outside the project, named after the project file.</summary>
		public IUrl TempFolder
		{
			get { return new Url(Path.Combine(Path.GetTempPath(), "TELTATRO", Path.GetFileNameWithoutExtension(SourceUrl.Name))); }
		}

		/// <summary>Always null: these projects are not under source control.</summary>
		public SourceControlProvider SourceControlProvider { get; set; }

		/// <summary>Creates the project folders and writes the project file.</summary>
		public void Save()
		{
			Directory.CreateDirectory(ContentFolder.ToFileSystemPath());
			Directory.CreateDirectory(TocFolder.ToFileSystemPath());
			Directory.CreateDirectory(ReportsFolder.ToFileSystemPath());
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(RootName);
			root.SetAttribute("Name", Path.GetFileNameWithoutExtension(SourceUrl.Name));
			doc.AppendChild(root);
			doc.Save(SourceUrl.ToFileSystemPath());
		}

		/// <summary>Opens an existing project; throws when the file is missing or is not a project file.</summary>
		public static CatapultProject Load(IUrl projectFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(projectFile.ToFileSystemPath());
			if (doc.DocumentElement.Name != RootName)
				throw new FormatException(string.Format("{0} is not a project file.", projectFile.ToFileSystemPath()));
			return new CatapultProject { SourceUrl = projectFile };
		}
	}

	public class SourceControlProvider
	{
		/// <summary>
		/// Makes the files writable by clearing their read-only flag. False when one of them cannot be
		/// (the cause is kept in the context). The dialogs and the third flag have no meaning here.
		/// </summary>
		public bool CheckOut(UrlList files, bool showDialogs, bool flag, ExecContext context)
		{
			foreach (Url url in files)
			{
				if (!FileSystem.Shared.IsReadOnly(url))
					continue;
				try
				{
					string path = url.ToFileSystemPath();
					File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
				}
				catch (Exception e)
				{
					context.LastException = e;
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>An XHTML topic, loaded for a preview.</summary>
	public class CatapultTopicFile
	{
		IUrl mUrl;
		readonly List<XmlAttribute> mLinks = new List<XmlAttribute>();

		/// <summary>The project is not needed to read a topic.</summary>
		public CatapultTopicFile(IProject project) { }

		public static string ExtensionList { get { return "htm;html"; } }
		public static string FilePatterns { get { return "*.htm;*.html"; } }

		public XmlDocument Document { get; private set; }

		public void Load(IUrl url)
		{
			XmlDocument doc = new XmlDocument { XmlResolver = null };
			doc.Load(url.ToFileSystemPath());
			Document = doc;
			mUrl = url;
			mLinks.Clear();
		}

		/// <summary>Records the href and src attributes of the document.</summary>
		public void CacheLinkSet()
		{
			mLinks.Clear();
			foreach (XmlAttribute attribute in Document.SelectNodes("//@href | //@src"))
				mLinks.Add(attribute);
		}

		/// <summary>Rewrites the recorded relative links as absolute file paths against the topic's folder.</summary>
		public void MakeAbsoluteLinks()
		{
			string folder = mUrl.ToFolder().ToFileSystemPath();
			foreach (XmlAttribute link in mLinks)
			{
				string value = link.Value;
				if (value.Length == 0 || value.StartsWith("#") || value.Contains(":"))
					continue;
				int hash = value.IndexOf('#');
				string fragment = hash < 0 ? "" : value.Substring(hash);
				string path = hash < 0 ? value : value.Substring(0, hash);
				link.Value = Path.GetFullPath(Path.Combine(folder, path)) + fragment;
			}
		}
	}

	public static class CatapultCssFile
	{
		public static string ExtensionList { get { return "css"; } }
		public static string FilePatterns { get { return "*.css"; } }
	}

	public static class CatapultTocFile
	{
		public static string FilePatterns { get { return "*.fltoc"; } }
	}

	public static class CatapultMasterPageFile
	{
		public static string FilePatterns { get { return "*.flmsp"; } }
	}

	/// <summary>Saved import settings, kept in the project data folder under TypeFolder.</summary>
	public static class CatapultImportFile
	{
		public static string ExtensionList { get { return "flimpfm"; } }
		public static string TypeFolder { get { return "Imports"; } }
	}
}
