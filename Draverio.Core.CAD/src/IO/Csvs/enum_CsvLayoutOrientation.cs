/*
 * Chooses whether a CSV holds each point as a row or a column.
 */
namespace Draverio.Core.CAD.IO.Csvs
{
    public enum Enum_CsvLayoutOrientation
    {
        PointAsRow,
        PointAsColumn
    }
}
