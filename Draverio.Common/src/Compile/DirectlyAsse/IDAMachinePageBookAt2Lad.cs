/*
 * A mutable record that ties an ILad to page, zone-thumb and thumb indexes plus four further
 * integer fields, all with public setters so one instance can be filled field by field.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Compile.DirectlyAsse
{
    public interface IDAMachinePageBookAt2Lad
    {
        ILad Lad { get; set; }
        int N0 { get; set; }
        int N1 { get; set; }
        int Y0 { get; set; }
        int Y1 { get; set; }
        int PageIndex { get; set; }
        int ZoneThumbIndex { get; set; }
        int ThumbIndex { get; set; }
    }
}
