/*
 * Lists the image layers a ladder cell can be drawn from. Each layer is a single bit, so a cell's
 * look is one OR-combined value. Members that share a name with Enum_GXW3LadItemStatus also share
 * its bit values, so those flags keep their meaning through a cast.
 */
namespace Draverio.View.GXWorks3.ImageBooster
{
    public enum Enum_GXW3FrameworkImage
    {
        None            = 0x00000000,
        HorizontalLine          = 0x00000001,
        VerticalLine            = 0x00000002,
        ContinueBegin           = 0x00000004,
        ContinueEnd             = 0x00000008,
        Contact                 = 0x00000010,
        Coil                    = 0x00000020,
        BoxName                 = 0x00000040,
        BoxItem                 = 0x00000080,
        Pointer                 = 0x00000100,
        Step                    = 0x00000200,
        OutputLabel             = 0x00000400,
        BorderRight             = 0x00001000,
        BorderBottom            = 0x00002000,
        /// <summary>
        /// The fill, unit-boundary, reselect, monitor and dash layers have no counterpart in
        /// Enum_GXW3LadItemStatus.
        /// </summary>
        FillGray                = 0x00004000,
        FillSelected            = 0x00008000,
        FillPlot                = 0x00010000,
        StartOfUnit             = 0x00020000,
        EndOfUnit               = 0x00040000,
        VerticalLineUp          = 0x00080000,
        ReselectUnitType        = 0x00100000,
        Monitor                 = 0x00200000,
        DashRight               = 0x00400000,
        DashBottom              = 0x00800000,
    }
}
