using System.IO;
using System.Xml.Linq;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// An object saved and loaded both as binary and as XML.
    /// </summary>
    public interface IBinaryAndXml : IBinaryObject, IXmlObject
    {
    }
}
