/*
 * Disposable type for the Ssd format whose constructor takes a file name but keeps no state, and
 * whose Dispose has nothing to release.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.CAD.Arguments;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.Shapes;
using System;

namespace Draverio.Core.CAD.IO.Ssds
{
    /// <summary>
    /// Ssd格式的读入器。
    /// </summary>
    public class SsdReader : IDisposable
    {
        public SsdReader(string filename)
        {

        }

        #region IDisposable Members

        public void Dispose()
        {

        }

        #endregion
    }
}
