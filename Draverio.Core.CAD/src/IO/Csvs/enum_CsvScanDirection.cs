/*
 * Whether CSV scanning runs in the positive or negative direction.
 */
namespace Draverio.Core.CAD.IO.Csvs
{
    public enum Enum_CsvScanDirection
    {
        Positive,
        Negative
    }
}
