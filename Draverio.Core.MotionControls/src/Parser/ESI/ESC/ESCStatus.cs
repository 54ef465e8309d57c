/*
 * Holds one ESC status value in a struct; a default instance holds the enum's zero value.
 */
using Draverio.Common.MotionControls.Parser.ESI.ESC;

namespace Draverio.Core.MotionControls.Parser.ESI.ESC
{
    /// <summary>
    /// ESCの状態。
    /// </summary>
    public struct ESCStatus : IESCStatus
    {
        Enum_ESCStatus e;

        public ESCStatus(Enum_ESCStatus _e)
        {
            e = _e;
        }

        public Enum_ESCStatus E { get { return e; } }
    }
}
