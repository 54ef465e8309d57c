/*
 * Wraps an Enum_ZRNRPole value so that it displays as localized text through ToString.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>本原位归零指令信号极性定义</summary>
    public class ZRNRPole
    {
        ////
        // 基础功能定义流

        /// <summary>构造</summary>
        public ZRNRPole(Enum_ZRNRPole _e) { e = _e; }
        private Enum_ZRNRPole e;
        /// <summary>本枚举值</summary>
        public Enum_ZRNRPole E { get { return e; } }
        /// <summary>描述</summary>
        public override string ToString()
        {
            // Open and Close map to resource strings; other values fall back to object's ToString,
            // which gives the type name.
            switch (e)
            {
                case Enum_ZRNRPole.Open:
                    return Draverio.Common.Properties.Resources.ZRNR_Open;
                case Enum_ZRNRPole.Close:
                    return Draverio.Common.Properties.Resources.ZRNR_Close;
                default:
                    return base.ToString();
            }
        }
    }
}
