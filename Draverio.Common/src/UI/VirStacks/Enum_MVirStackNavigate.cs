/*
 * Virtual stack navigation flags: alignment bits for the vertical and horizontal axes, plus
 * FollowMouse and MouseWheel.
 */
namespace Draverio.Common.UI.VirStacks
{
    public enum Enum_MVirStackNavigate
    {
        None = 0,

        VerticalAlignmentUp     = 0x0001,
        VerticalAlignmentDown   = 0x0002,
        VerticalAlignmentCenter = 0x0004,

        HorizontalAlignmentLeft     = 0x0010,
        HorizontalAlignmentRight    = 0x0020,
        HorizontalAlignmentCenter   = 0x0040,

        /// <summary>
        /// FollowMouse (0x100) and MouseWheel (0x200) lie outside both masks below.
        /// </summary>
        FollowMouse = 0x100,
        MouseWheel = 0x200,

        /// <summary>
        /// VerticalMask is 0x7 and HorizontalMask is 0x70, so
        /// VerticalAlignmentDown|HorizontalAlignmentCenter (0x42) masks to 0x2 and 0x40.
        /// </summary>
        VerticalMask = 
            VerticalAlignmentUp | 
            VerticalAlignmentDown | 
            VerticalAlignmentCenter,

        HorizontalMask =
            HorizontalAlignmentLeft |
            HorizontalAlignmentRight |
            HorizontalAlignmentCenter,
    }
}
