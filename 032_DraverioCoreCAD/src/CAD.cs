using Draverio.Core.CAD.IO.Dxfs;
using System.Collections.Generic;

namespace Draverio.Core.CAD
{
    /// <summary>
    /// The CAD drawing (MainCore.CAD, the core of the CAD editor and its layer dialog).
    /// This piece holds the DXF elements kept from the drawing it was loaded from, so that
    /// DxfWriter writes back its headers, tables and blocks and replaces only the entities.
    /// </summary>
    public partial class CAD
    {
        internal List<DxfElement> dxfelems;
    }
}
