namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV radio box group orientation
    /// 
    /// UDV 单选框组的排列方向
    /// </summary>
    public enum Enum_UDVRadioBoxGroupOrientation
    {
        /// <summary>
        /// Direction in which radio box items are laid out.
        /// </summary>
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
    }

    /// <summary>
    /// UDV selector bit set mode
    /// 
    /// UDV 选择器的位设置方式
    /// </summary>
    public enum Enum_UDVSelectorBitSetMode
    {
        /// <summary>
        /// Whether selecting writes the bit on or off.
        /// </summary>
        Set,
        Reset,
    }

    /// <summary>
    /// UDV special set value operations enum
    /// 
    /// UDV 特殊设置值操作枚举
    /// </summary>
    public enum Enum_UDVSetValueSp
    {
        /// <summary>
        /// Special write modes for a value setter, beyond writing a fixed value.
        /// </summary>
        Increase,
        Decrease,
        PressOnReleaseOff,
        Alternative,
        OpenDigitBoard,
        OpenPasswordBox,
    }
}
