/*
 * Whether CSV scanning proceeds horizontally or vertically across the data.
 */
namespace Draverio.Core.CAD.IO.Csvs
{
    public enum Enum_CsvScanOrientation
    {
        Horizontal,
        Vertical
    }
}
