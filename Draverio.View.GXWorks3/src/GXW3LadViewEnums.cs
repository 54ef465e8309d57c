/*
 * Defines the direction, cell-status and mouse-mode values of the ladder view. Direction and
 * status members are single bits, so they can be combined with bitwise OR and tested with AND. The
 * status bits have the same values as the members of the same name in Enum_GXW3FrameworkImage.
 */
namespace Draverio.View.GXWorks3
{
    public enum Enum_GXW3LadDirection
    {
        None    = 0,
        Up      = 0x00000001,
        Down    = 0x00000002,
        Left    = 0x00000004,
        Right   = 0x00000008,
    }
    public enum Enum_GXW3LadItemStatus
    {
        None            = 0,
        HorizontalLine  = 0x00000001,
        VerticalLine    = 0x00000002,
        ContinueBegin   = 0x00000004,
        ContinueEnd     = 0x00000008,
        Contact         = 0x00000010,
        Coil            = 0x00000020,
        BoxName         = 0x00000040,
        BoxItem         = 0x00000080,
        Pointer         = 0x00000100,
        Step            = 0x00000200,
        OutputLabel     = 0x00000400,
        BorderRight     = 0x00001000,
        BorderBottom    = 0x00002000,
        VerticalLineUp  = 0x00080000,
    }
    public enum Enum_GXW3LadViewMouseStatus
    {
        Free            = 0,
        /// <summary>
        /// Selecting and SelectingRow are separate bits, and Free means no bits are set.
        /// </summary>
        Selecting       = 0x00000001,
        SelectingRow    = 0x00000002,
    }
}
