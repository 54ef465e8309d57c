namespace Draverio.Common.UDVs.Editors
{
    /// <summary>
    /// UDV position of movings placed mislead, only when container's position is relative to itself
    /// 
    /// UDV 移动物件放入的位置引导，仅当容器对物件的位置关系为对自身的相对位置时才可用
    /// </summary>
    public enum Enum_UDVMovingPlacedMisleading
    {
        /// <summary>
        /// Values are powers of two, so a single bit per guide; keep new members on unused bits.
        /// </summary>
        None = 0,

        DockTop = 1,

        DockBottom = 2,

        DockLeft = 4,

        DockRight = 8,

        StackFirst = 16,

        StackLast = 32,
    }
}
