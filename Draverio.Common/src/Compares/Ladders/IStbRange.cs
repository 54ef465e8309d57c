/*
 * A span within one ISTB, measured both in text and in lines, with an emptiness check; all four
 * numbers are settable, so a range can be adjusted in place.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISTBRange
    {
        ISTB Stb { get; }
        int TextStart { get; set; }
        int TextCount { get; set; }
        int LineStart { get; set; }
        int LineCount { get; set; }
        bool IsEmpty();
    }
}
