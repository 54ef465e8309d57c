/*
 * Returns a string for a given double; implementations choose the format.
 */
namespace Draverio.Common.UI
{
    public interface IMTendencyBoxFormatProvider
    {
        string GetFormat(double value);
    }
}
