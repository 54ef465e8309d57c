using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka DC, DcType
    /// </summary>
    public interface IDCType : IDisposable, ICloneable
    {
        // Fixed value, Echo from file content.
        bool UnknownFRMW { get; }

        // Fixed value, Echo from file content.
        bool Unknown64Bit { get; }

        // Fixed value, Echo from file content.
        bool PotentialReferenceClock { get; }

        /// <summary>
        /// Distributed-clock operation modes offered by the device; empty when none are declared.
        /// </summary>
        IList<IOpModeType> Modes { get; }
    }
}
#pragma warning restore
