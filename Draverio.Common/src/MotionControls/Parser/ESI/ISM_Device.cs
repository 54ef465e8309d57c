using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka SMinfo, ESCSyncManager
    /// </summary>
    public interface ISM_Device : IDisposable, ICloneable
    {
        /// <summary>
        /// Text value of the sync manager entry as read from the file.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Size and start address are null when the file leaves them out.
        /// </summary>
        HexDecValue? DefaultSize { get; }

        HexDecValue? StartAddress { get; }

        /// <summary>
        /// If 1, sync manager will enable wnen slave is initializing.<br />
        /// if 0, it will not.
        /// </summary>
        HexDecValue Enable { get; }
    }
}
#pragma warning restore
