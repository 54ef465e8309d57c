/*
 * Carries an Enum_IValError and turns it into a readable message for the IValError interface.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>本原位归零指令的施加值错误</summary>
    public class ZRNRValError : IValError
    {
        ////
        // 基础功能定义流

        /// <summary>构造</summary>
        public ZRNRValError(Enum_IValError _e) { e = _e; }
        private Enum_IValError e;
        /// <summary>本枚举值</summary>
        public Enum_IValError E { get { return e; } }
        /// <summary>描述</summary>
        public string Message
        {
            get
            {
                // Only SameInput has its own text. base.ToString is object's version, so other
                // values give the type name, and the ToString override calling Message does not
                // recurse.
                if (e == Enum_IValError.SameInput)
                    return Draverio.Common.Properties.Resources.ZRNR_SameInput;
                else
                    return base.ToString();
            }
        }
        /// <summary>描述</summary>
        public override string ToString() { return Message; }
    }
}
