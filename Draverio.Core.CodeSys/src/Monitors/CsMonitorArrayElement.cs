using Draverio.Common.Programs.CodeSys.Monitors;

namespace Draverio.Core.CodeSys.Monitors
{
    /// <summary>
    /// CodeSys監視配列要素
    /// </summary>
    public class CsMonitorArrayElement : CsMonitorRelative , ICsMonitorArrayElement
    {
        /// <summary>
        /// 要素番号
        /// </summary>
        private int index;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CsMonitorArrayElement()
        {
            // An array element reads its value in place, so it is tagged Value rather than
            // Pointer.
            E=Enum_CsMonitorRelative.Value;
        }

        /// <summary>
        /// 要素番号にアクセスする
        /// </summary>
        public int Index { get { return index; } set { index = value; } }

    }
}
