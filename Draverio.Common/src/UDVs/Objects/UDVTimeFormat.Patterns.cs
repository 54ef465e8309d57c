namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV format of time
    /// 
    /// UDV 时间格式
    /// </summary>
    public enum UDVTimeFormat
    {
        /// <summary>
        /// Hours : Minutes : Seconds
        /// </summary>
        H_M_S,

        /// <summary>
        /// Hours : Minutes
        /// </summary>
        H_M,

        /// <summary>
        /// Hours
        /// </summary>
        H,

        /// <summary>
        /// Hours : Minutes : Seconds . Milliseconds
        /// </summary>
        H_M_S_Fff,

        /// <summary>
        /// Minutes : Seconds
        /// </summary>
        M_S,

        /// <summary>
        /// Clock format
        /// 
        /// 钟时间格式
        /// </summary>
        Clock
    }
}
