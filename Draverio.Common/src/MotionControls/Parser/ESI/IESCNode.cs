using System;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// Detected by a slave, aka ESC
    /// </summary>
    public interface IESCNode : IDisposable, ICloneable
    {
        /// <summary>
        /// Values for ESC registers named by their address; null when the file gives none.
        /// </summary>
        HexDecValue? Reg0108 { get; }

        HexDecValue? Reg0400 { get; }

        HexDecValue? Reg0410 { get; }

        HexDecValue? Reg0420 { get; }
    }
}
