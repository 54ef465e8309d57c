/*
 * A device's CoE description, reached through IMailBox.CoE: the object is itself the list of
 * IInitCmd_CoE commands, and adds five read-only capability flags.
 */
using System;
using Draverio.Common.Collection;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka CoE, CoeType
    /// </summary>
    public interface ICoEType : IQList<IInitCmd_CoE>, ICloneable, IDisposable
    {
        bool SdoInfo { get; }

        bool PdoAssign { get; }

        bool PdoConfig { get; }

        bool CompleteAccess { get; }

        bool SegmentedSdo { get; }
    }
}
#pragma warning restore
