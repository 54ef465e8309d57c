namespace Draverio.Translators.Delta
{
    using Draverio.Translators.Delta.ISPs;

    /// <summary>
    /// Delta ISP程序的矩形
    /// </summary>
    public class DeltaIspProgramRect
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// 宽
        /// </summary>
        public int W { get; set; }
        /// <summary>
        /// 高
        /// </summary>
        public int H { get; set; }
    }
}
