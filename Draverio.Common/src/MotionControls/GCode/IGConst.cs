/*
 * Constant tokens that keep their source text and yield it as a double or an int.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGConst
    {
        String Text { get; set; }

        Double GetDouble();
    }

    public interface IGIntConst
    {
        String Text { get; set; }

        int GetInt();
    }
}
