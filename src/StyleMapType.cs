/*
 * Names four kinds of style mapping, numbered 0 to 3 in declaration order.
 */
using TELTATRO;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.Xml;
using TELTATRO.Xml.Styles;

namespace TELTATRO.CatapultFrameImportUserInterfaceKit
{
	public enum StyleMapType
	{
		Paragraph,
		Character,
		XRef,
		Table,
	}
}
