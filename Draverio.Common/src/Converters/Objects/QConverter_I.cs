/*
 * Empty base class for the integer converters; it declares no members.
 */
namespace Draverio.Common.Converters.Objects
{
    public class QConverter_I
    {
    }
}
