/*
 * Help document catalog settings: whether the catalog is used, and its span.
 */
using System;

namespace Draverio.Common.Printers.HelpDocs
{
    public interface IHDCatalogParams
    {
        bool Used { get; set; }
        int Span { get; set; }
    }
}
