using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka OpModeType, OpMode
    /// </summary>
    public interface IOpModeType : IDisposable, ICloneable
    {
        string Name { get; }//Name of operation mode

        string Desc { get; }//Description of operation mode

        /// <summary>
        /// Written to the DC activation register when this mode is chosen.
        /// </summary>
        HexDecValue AssignActivate { get; }//config value for control register 0x0980

        /// <summary>
        /// Each cycle or shift value is nullable; null means the file gives none.
        /// </summary>
        int? CycleTimeSync0 { get; }//naming notice: Time not Times

        /// <summary>
        /// Factor applied to the cycle time when set; null leaves the fixed time in use.
        /// </summary>
        int? Factor_CycleSync0 { get; }

        int? ShiftTimeSync0 { get; }

        int? Factor_ShiftSync0 { get; }

        int? CycleTimeSync1 { get; }

        int? Factor_CycleSync1 { get; }

        int? ShiftTimeSync1 { get; }
    }
}
#pragma warning restore
