/*
 * Filter choice given as a code, a real time value and a list index.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IInputFilter
    {
        Enum_InputFilter E { get; }
        double RealValue { get; }
        int SelectedIndex { get; }
    }
}
