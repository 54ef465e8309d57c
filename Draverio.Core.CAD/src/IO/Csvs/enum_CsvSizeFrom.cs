/*
 * Whether a CSV size comes from a span or a number.
 */
namespace Draverio.Core.CAD.IO.Csvs
{
    public enum Enum_CsvSizeFrom
    {
       Span,
        Number
    }
}
