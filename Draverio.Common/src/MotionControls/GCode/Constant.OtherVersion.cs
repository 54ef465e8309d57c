/*
 * Holds two shared constants: millimetres per inch and a speed of 5000.
 */
namespace Draverio.Common.MotionControls.GCode
{

    public class Constant
    {
        public const double Inch_MM = 25.4;
        public const double Speed = 5000;
    }
}
