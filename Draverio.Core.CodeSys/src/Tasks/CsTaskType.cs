/*
 * Wraps one Enum_CsTaskType value and displays it through a localized resource string.
 */
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Common.Properties;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// タスクの種類を表すクラスです。
    /// </summary>
    public class CsTaskType : ICsTaskType
    {
        // フィールド
        #region "Field"

        /// <summary>
        /// タスクの種類を指定する値。
        /// </summary>
        private Enum_CsTaskType e;
        #endregion

        #region "Init"

        /// <summary>
        /// タスクの種類を指定した初期化動作です。
        /// </summary>
        /// <param name="_e">タスクの種類を指定する値。</param>
        public CsTaskType(Enum_CsTaskType _e)
        {
            e = _e;
        }
        #endregion

        /// <summary>
        /// プログラム上に表示される要素名
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The resource key is "CodeSys_Task_" followed by the enum member name.
            // ResourceManager.GetString returns null when no such key exists, so each member needs
            // a matching resource entry to be displayed.
            return Resources.ResourceManager.GetString("CodeSys_Task_" + e.ToString());
        }
        
        #region "Public"

        /// <summary>
        /// タスクの種類を指定する値。
        /// </summary>
        public Enum_CsTaskType E { get { return e; } }
        #endregion
    }
}
