/*
 * Defines what an import dialog shares with its pages: the document being imported, the importer
 * working on it, a temporary location, and calls to scan the source files and collect stylesheets.
 */
using TELTATRO.AppKit;
using TELTATRO.CatapultFrameImportKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.FramePluginKit;
using TELTATRO.XmlFormatKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlStylesKit;
using TELTATRO.MifKit;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	//
	// IFrameImportDialog interface.
	//
	public interface IFrameImportDialog
	{
		//
		// Props.
		//
		CatapultImportFrameFile ImportDocument   { get;set; }
		/// <summary>
		/// This member is read-only, unlike the two settable members beside it.
		/// </summary>
		FrameImporter           Importer         { get; }
		IUrl                    TempUrl          { get;set; }
		
		//
		// Functions.
		//
		bool             ScanSourceFiles();
		UrlList          CollectStylesheets();
	}
}
