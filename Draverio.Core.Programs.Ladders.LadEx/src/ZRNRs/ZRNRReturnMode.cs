/*
 * Wraps an Enum_ZRNRReturnMode value so that it displays as localized text through ToString.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>本原位归零指令返回模式定义</summary>
    public class ZRNRReturnMode
    {
        ////
        // 基础功能定义流

        /// <summary>构造</summary>
        public ZRNRReturnMode(Enum_ZRNRReturnMode _e) { e = _e; }
        private Enum_ZRNRReturnMode e;
        /// <summary>本枚举值</summary>
        public Enum_ZRNRReturnMode E { get { return e; } }
        /// <summary>描述</summary>
        public override string ToString()
        {
            // RisingEdge and Signal map to resource strings, with Signal using the near-point
            // text; other values fall back to the type name.
            switch (e)
            {
                case Enum_ZRNRReturnMode.RisingEdge:
                    return Draverio.Common.Properties.Resources.ZRNR_RisingEdge;
                case Enum_ZRNRReturnMode.Signal:
                    return Draverio.Common.Properties.Resources.ZRNR_NearPoint;
                default:
                    return base.ToString();
            }
        }
    }
}
