/*
 * Builds a three-entry choice list: text, Xml fragment and Xml, each pairing a fixed key with a
 * localized label looked up by numeric id.
 */
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.Xml.Styles;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	public class PassthroughMarkerMethodDialogItemList : DialogItemList
	{
		public PassthroughMarkerMethodDialogItemList()
		{
			Add(new DialogItem("text", S.Get(160, "Text")));
			Add(new DialogItem("fragment", S.Get(161, "Xml Fragment")));
			Add(new DialogItem("xml", S.Get(162, "Xml")));
		}
	}
}
