
namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// 梯形图网络线路通断标记结构体
    /// </summary>
    public struct LadNetCellBoolFlow
    {
        private bool trueleft;
        private bool trueright;

        /// <summary>
        /// 左半线路是否连通
        /// </summary>
        public bool TrueLeft { get { return trueleft; } set { trueleft = value; } }
        /// <summary>
        /// 右半线路是否连通
        /// </summary>
        public bool TrueRight { get { return trueright; } set { trueright = value; } }
        /// <summary>
        /// 相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only another boxed LadNetCellBoolFlow can be equal; any other type, or null, gives
            // false.
            return obj is LadNetCellBoolFlow && this == (LadNetCellBoolFlow)obj;
        }
        /// <summary>
        /// 哈希值
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Packs the two flags into bits, left in bit 0 and right in bit 1, so the four states
            // hash to 0..3 and equal values hash equal. Example: left only gives 1, both give 3.
            int result = 0;
            result |= trueleft ? 0x1 : 0;
            result |= trueright ? 0x2 : 0;
            return result;
        }
        /// <summary>
        /// 相等
        /// </summary>
        /// <param name="f0"></param>
        /// <param name="f1"></param>
        /// <returns></returns>
        public static bool operator ==(LadNetCellBoolFlow f0, LadNetCellBoolFlow f1)
        {
            return (f0.trueleft == f1.trueleft) && (f0.trueright == f1.trueright);
        }
        /// <summary>
        /// 不等
        /// </summary>
        /// <param name="f0"></param>
        /// <param name="f1"></param>
        /// <returns></returns>
        public static bool operator !=(LadNetCellBoolFlow f0, LadNetCellBoolFlow f1)
        {
            return !(f0 == f1);
        }
    }
}
