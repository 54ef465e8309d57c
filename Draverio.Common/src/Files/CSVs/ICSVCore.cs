/*
 * Declares a string grid indexed as [x, y]. The extended form adds clearing, per-row widths
 * through GetWidth(y), and appending of rows and cells.
 */
namespace Draverio.Common.Files.CSVs
{
    public interface ICSVCore
    {
        int Width { get; }
        int Height { get; }

        string this[int x, int y] { get; set; }
    }
    public interface ICSVCoreEx :
        ICSVCore
    {
        void Clear();

        int GetWidth( int y );

        void AppendHeight();
        void AppendWidth( string v );
        void AppendWidth( string v, int y );
    }
}
