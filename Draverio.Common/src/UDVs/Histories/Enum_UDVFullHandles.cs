namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// Operand types a history item can be sampled as; includes signed, unsigned, BCD, floating
    /// point and text forms.
    /// </summary>
    public enum Enum_UDVHistoryItemDataType
    {
        Boolean,
        SignedByte,
        Short,
        Int,
        Long,
        Byte,
        UnsignedShort,
        UnsignedInt,
        UnsignedLong,
        BcdShort,
        BcdInt,
        Float,
        Double,
        Char,
        String,
        /// <summary>
        /// Results of reconciling two operands' types: one of them has no type yet, or the two
        /// cannot be converted to one.
        /// </summary>
        Unknow,
        CannotConvert
    }

    /// <summary>
    /// Each member pairs a word width with a display radix, for example IntBase16 shows an int in
    /// hexadecimal.
    /// </summary>
    public enum Enum_UDVHistoryItemShowType
    {
        ShortBase2,
        ShortBase8,
        ShortBase10,
        ShortBase16,
        IntBase2,
        IntBase8,
        IntBase10,
        IntBase16
    }

    /// <summary>
    /// Display language for history headers and names.
    /// </summary>
    public enum Enum_UDVHistoryLanguage
    {
        Chinese,
        English,
    }
}
