/*
 * Maps between item indexes and offsets: the left, top, width and height for each index, the index
 * found at a given coordinate, and the total extent.
 */
namespace Draverio.Common.UI.VirStacks
{
    public interface IMVirStackActualSizer
    {
        double ExtendWidth { get; }
        double ExtendHeight { get; }

        double GetLeft(int x);
        double GetWidth(int x);
        double GetTop(int y);
        double GetHeight(int y);

        /// <summary>
        /// Goes the reverse way to GetLeft and GetTop, turning a coordinate back into an index.
        /// </summary>
        int GetIndexOfX(double ax);
        int GetIndexOfY(double ay);
    }
}
