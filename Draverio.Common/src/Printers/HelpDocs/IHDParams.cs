/*
 * Combines the layout and catalog settings and saves or loads them through an XElement.
 */
using System.Xml.Linq;

namespace Draverio.Common.Printers.HelpDocs
{
    public interface IHDParams
    {
        IHDLayoutParams Layout { get; }
        IHDCatalogParams Catalog { get; }

        void Load(XElement xe);
        void Save(XElement xe);
    }
}
