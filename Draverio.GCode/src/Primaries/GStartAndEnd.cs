using Draverio.Common;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// 式を囲む角括弧を表します。
    /// </summary>
    public class GStartAndEnd : GObject, IGStartAndEnd
    {

    }
}
