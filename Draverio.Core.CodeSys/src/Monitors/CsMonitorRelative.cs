using Draverio.Common.Programs.CodeSys.Monitors;

namespace Draverio.Core.CodeSys.Monitors
{
    /// <summary>
    /// CodeSys監視相対セクション
    /// </summary>
    public class CsMonitorRelative : ICsMonitorRelative
    {
        /// <summary>
        /// 相対方法
        /// </summary>
        private Enum_CsMonitorRelative e;

        /// <summary>
        /// 親要素
        /// </summary>
        private CsMonitorObject parent;

        /// <summary>
        /// 相対方法列挙値にアクセスする
        /// </summary>
        public Enum_CsMonitorRelative E { get { return e; } set { e = value; } }

        /// <summary>
        /// 親要素にアクセスする
        /// </summary>
        public CsMonitorObject Parent { get { return parent; } set { parent = value; } }

        /// <summary>
        /// IF用親要素
        /// </summary>
        ICsMonitorObject ICsMonitorRelative.Parent { get { return Parent; } }

    }
}
