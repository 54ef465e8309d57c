namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV comparsion operator
    /// 
    /// UDV 比较运算符
    /// </summary>
    public enum Enum_UDVComparsion
    {
        /// <summary>
        /// ==
        /// </summary>
        Equal,

        /// <summary>
        /// != or <>
        /// </summary>
        NotEqual,

        /// <summary>
        /// <
        /// </summary>
        Less,

        /// <summary>
        /// >
        /// </summary>
        Greator,

        /// <summary>
        /// >=
        /// </summary>
        NotLess,

        /// <summary>
        /// <=
        /// </summary>
        NotGreator
    }
}
