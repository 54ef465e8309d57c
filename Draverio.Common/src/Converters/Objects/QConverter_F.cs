/*
 * Empty base class from which the integer and floating-point converters derive.
 */
namespace Draverio.Common.Converters.Objects {
    public class QConverter_F {
    }
}
