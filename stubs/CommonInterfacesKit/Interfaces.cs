// Replaces TELTATRO.CommonInterfacesKit: the marker interfaces that importers, import files and
// projects share with the host.
namespace TELTATRO.CommonInterfacesKit
{
	public interface IImporter { }
	public interface IImportFile { }
	public interface IProject { }
}

// Namespaces that src/ imports without using a type from them.
namespace TELTATRO.XmlStylesKit { internal class Placeholder { } }
namespace TELTATRO.XmlStylesKit.Symbols { internal class Placeholder { } }
namespace TELTATRO.XmlStylesKit.Translators { internal class Placeholder { } }
namespace TELTATRO.CssKit.DOMCSS { internal class Placeholder { } }
namespace TELTATRO.Xml { internal class Placeholder { } }
namespace TELTATRO.Xml.Styles { internal class Placeholder { } }
