/*
 * Renders previews of frame import styles into a web browser control. Each update method takes the
 * selected style name, asks the dialog's import document for its CSS, and shows either a
 * placeholder message or a small HTML page. That page holds one element carrying the CSS inline.
 * Character and cross-reference previews go to the browser as a string through DocumentText. The
 * paragraph preview is written to a temporary .htm file kept on the dialog and loaded by
 * navigation. When the lookup returns neither a MultiplePropertyValue nor a CssRulesetItem, the
 * browser is left as it was.
 */
#region Usings

using System.IO;

using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;

#endregion


namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
    public static class FramePreviewHelper
    {
        #region Public Methods

        public static void UpdateCharacterFramePreview( IFrameImportDialog dlg, CustomWebBrowser web, string name )
        {
            // A null or empty name shows the no-selection text and returns before any style
            // lookup.
            if ( string.IsNullOrEmpty( name ) )
            {
                web.DocumentText = Dialog.NoSelectionText;
                return;
            }

            object obj = dlg.ImportDocument.GetCssStylesForFrameCharacterStyle( name );
            // A MultiplePropertyValue result gets a fixed message instead of a rendered preview.
            if ( obj is MultiplePropertyValue )
            {
                web.DocumentText = Dialog.MultipleStyleDefinitionsText;
            }
            else
            if ( obj is CssRulesetItem )
            {
                string className = null;
                string tag = "span";
                string text = "Big Red Dog";
                // The ruleset body goes inside a double-quoted style attribute, so it is
                // HTML-encoded. A value such as font-family: "Arial" becomes font-family:
                // &quot;Arial&quot; and cannot close the attribute early.
                string cssBody = System.Net.WebUtility.HtmlEncode( ( obj as CssRulesetItem ).ToBodyString() );

                MemoryStream stm = new MemoryStream();
                StreamWriter wr  = new StreamWriter( stm, System.Text.Encoding.Unicode );

                wr.WriteLine( "<html>" );
                wr.WriteLine( "<body>" );
                // Placeholders are used out of order: {0} is the tag, {1} the class, {2} the text
                // and {3} the style. A null className formats as an empty string, giving class="".
                wr.WriteLine( string.Format( "<{0} class=\"{1}\" style=\"{3}\">{2}</{0}>", tag, className, text, cssBody ) );
                wr.WriteLine( "</body>" );
                wr.WriteLine( "</html>" );

                // Flush pushes buffered text into the memory stream, and rewinding to 0 lets the
                // reader start at the first byte. Without either step the page would come back
                // empty or cut short.
                wr.Flush();
                stm.Position = 0;

                // The UTF-16 writer emits a byte order mark, which StreamReader detects by
                // default, so the text decodes correctly.
                web.DocumentText = new StreamReader( stm ).ReadToEnd();
            }
        }

        public static void UpdateParagraphFramePreview( IFrameImportDialog dlg, CustomWebBrowser web, string name )
        {
            // The temporary file URL is created once per dialog and reused, so every paragraph
            // preview overwrites the same file.
            if ( null == dlg.TempUrl )
            {
                dlg.TempUrl = Url.GenerateTemporary( "htm" );
            }

            if ( string.IsNullOrEmpty( name ) )
            {
                // Even with no selection, the empty preview page is written to the file and
                // navigated to, keeping all paragraph previews on the file path.
                FileSystem.Shared.WriteToDisk( Dialog.GetEmptyPreviewStream(), dlg.TempUrl );

                web.Navigate( dlg.TempUrl.ToFileSystemPath() );

                return;
            }

            object obj = dlg.ImportDocument.GetCssStylesForFrameParagraphStyle( name );
            if ( obj is MultiplePropertyValue )
            {
                FileSystem.Shared.WriteToDisk( Dialog.GetPreviewStream( "(multiple style definitions)" ), dlg.TempUrl );

                web.Navigate( dlg.TempUrl.ToFileSystemPath() );
            }
            else
            if ( obj is CssRulesetItem )
            {
                string className = null;
                string tag = "p";
                string text = "Big Red Dog";
                string cssBody = System.Net.WebUtility.HtmlEncode( ( obj as CssRulesetItem ).ToBodyString() );

                using ( MemoryStream stm = new MemoryStream() )
                {
                    using ( StreamWriter wr = new StreamWriter( stm, System.Text.Encoding.Unicode ) )
                    {
                        wr.WriteLine( "<html>" );
                        wr.WriteLine( "<body>" );
                        wr.WriteLine( string.Format( "<{0} href=\"javascript:\" class=\"{1}\" style=\"{3}\">{2}</{0}>", tag, className, text, cssBody ) );
                        wr.WriteLine( "</body>" );
                        wr.WriteLine( "</html>" );

                        wr.Flush();
                        stm.Position = 0;

                        // Writing to disk happens inside the writer's using block because
                        // disposing the writer also closes the memory stream.
                        FileSystem.Shared.WriteToDisk( stm, dlg.TempUrl );
                    }
                }

                web.Navigate( dlg.TempUrl.ToFileSystemPath() );
            }
        }

        public static void UpdateXRefFramePreview( IFrameImportDialog dlg, CustomWebBrowser web, string name )
        {
            if ( string.IsNullOrEmpty( name ) )
            {
                web.DocumentText = Dialog.NoSelectionText;
                return;
            }

            object obj = dlg.ImportDocument.GetCssStylesForFrameXRefStyle( name );
            if ( obj is MultiplePropertyValue )
            {
                web.DocumentText = Dialog.MultipleStyleDefinitionsText;
            }
            else
            if ( obj is CssRulesetItem )
            {
                CssRulesetItem rsItem = obj as CssRulesetItem;

                string className = null;
                string tag = "span";
                // The visible text is the rule's mc-format value, encoded so any markup characters
                // in it display literally.
                string text = System.Net.WebUtility.HtmlEncode( rsItem.LookupNakedString( "mc-format" ) );
                string cssBody = System.Net.WebUtility.HtmlEncode( rsItem.ToBodyString() );

                MemoryStream stm = new MemoryStream();
                StreamWriter wr = new StreamWriter( stm, System.Text.Encoding.Unicode );

                wr.WriteLine( "<html>" );
                wr.WriteLine( "<body>" );
                wr.WriteLine( string.Format( "<{0} class=\"{1}\" style=\"{3}\">{2}</{0}>", tag, className, text, cssBody ) );
                wr.WriteLine( "</body>" );
                wr.WriteLine( "</html>" );
                wr.Flush();
                stm.Position = 0;

                web.DocumentText = new StreamReader( stm ).ReadToEnd();
            }
        }

        #endregion
    }
}
