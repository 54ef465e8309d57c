using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// Formats a raw period by unit. Ms: raw counts 0.1 ms, so 125 gives "12.50 ms". Us: raw counts
    /// 10 us, so 57 gives "570 us" and 150 gives 1500 us, shown as "1.50 ms". Any other unit prints
    /// the raw number as whole milliseconds, "125 ms".
    /// </summary>
    public class PlcPeriodUnit : IPlcPeriodUnit
    {
        /// <summary>
        /// 扫描周期单位枚举
        /// </summary>
        Enum_PlcPeriodUnit e;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_e">扫描周期单位枚举</param>
        public PlcPeriodUnit(Enum_PlcPeriodUnit _e)
        {
            e = _e;
        }

        /// <summary>
        /// 扫描周期单位枚举
        /// </summary>
        public Enum_PlcPeriodUnit E { get { return e; } }

        /// <summary>
        /// 将周期转换为字符串
        /// </summary>
        /// <param name="period">扫描周期</param>
        /// <returns>转换后的字符串</returns>
        public string ToString(int period)
        {
            // 按周期单位枚举分别处理
            switch (e)
            {
                // 毫秒
                case Enum_PlcPeriodUnit.us100:
                    // 按0.1毫秒换算 并转换为毫秒格式的字符串返回
                    return ToMs(period * 0.1f);
                // 微秒
                case Enum_PlcPeriodUnit.us10:
                    // 按10微秒换算 并转换为微秒格式的字符串返回
                    return ToUs(period * 10);
                // 默认
                default:
                    // 毫秒转换为毫秒格式的字符串返回
                    return ToMs(period);
            }
        }

        /// <summary>
        /// 将微秒转换为字符串
        /// </summary>
        /// <param name="us">微秒</param>
        /// <returns>转换后的字符串</returns>
        public string ToUs(int us)
        {
            // 分别按单位自动选择是否转换为上位单位
            if (us >= 1000)
            { return ToMs((float)us / 1000); }
            else
            { return $"{us} us"; }
        }

        /// <summary>
        /// 将毫秒转换为字符串
        /// </summary>
        /// <param name="ms">毫秒</param>
        /// <returns>转换后的字符串</returns>
        public string ToMs(int ms)
        {
            return $"{ms} ms";
        }

        /// <summary>
        /// 将毫秒转换为字符串
        /// </summary>
        /// <param name="ms">毫秒</param>
        /// <returns>转换后的字符串</returns>
        public string ToMs(float ms)
        {
            // Two decimals using the current culture's decimal separator, so 1.5 becomes "1.50 ms"
            // or "1,50 ms".
            return $"{ms:f2} ms";
        }
    }
}
