/*
 * Wraps an Enum_ZRNRDirection value so that lists and combo boxes show its localized name through
 * ToString.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>本原位归零指令运动方向定义</summary>
    public class ZRNRDirection
    {
        ////
        // 基础功能定义流

        /// <summary>构造</summary>
        public ZRNRDirection(Enum_ZRNRDirection _e) { e = _e; }
        private Enum_ZRNRDirection e;
        /// <summary>本枚举值</summary>
        public Enum_ZRNRDirection E { get { return e; } }
        /// <summary>描述</summary>
        public override string ToString()
        {
            // Positive and Negative map to their resource strings; any other value falls back to
            // object's ToString, which gives the type name.
            switch (e)
            {
                case Enum_ZRNRDirection.Positive:
                    return Draverio.Common.Properties.Resources.ZRNR_PositiveDirection;
                case Enum_ZRNRDirection.Negative:
                    return Draverio.Common.Properties.Resources.ZRNR_NegativeDirection;
                default:
                    return base.ToString();
            }
        }
    }
}
