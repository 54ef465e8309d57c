/*
 * Empty base class for converters whose source side is a string.
 */
namespace Draverio.Common.Converters.Objects
{
    public class QConverter_S
    {
    }
}
