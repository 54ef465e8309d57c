using System;
using Draverio.Common.Programs.CodeSys.Tasks;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// タスクグループのコアを表します。
    /// </summary>
    public class CsTaskGroupCore : ICsTaskGroupCore
    {
        // フィールド
        #region "Field"

        /// <summary>
        /// コアを指定指定する値。
        /// </summary>
        private Enum_CsTaskGroupCore e;

        /// <summary>
        /// レベルを指定する値。
        /// </summary>
        private int level;
        #endregion

        #region "Init"

        /// <summary>
        ///  コア、レベルを指定する値を指定した初期化動作。
        /// </summary>
        /// <param name="_e">コアを指定指定する値。</param>
        /// <param name="_level">レベルを指定する値。</param>
        public CsTaskGroupCore(Enum_CsTaskGroupCore _e, int _level)
        { e = _e; level = _level; }
        #endregion

        /// <summary>
        /// プログラム上に表示される要素名
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Core_Level entries display as their bare level number, such as "3". Other entries
            // show the enum name with underscores turned into spaces, so Core_1 shows as "Core 1"
            // and its level is not shown.
            if ( e == Enum_CsTaskGroupCore.Core_Level )
                return level.ToString();
            return e.ToString().Replace('_', ' ');
        }

        #region "Public"

        /// <summary>
        /// コアを指定指定する値。（読み取り専用）
        /// </summary>
        public Enum_CsTaskGroupCore E { get { return e; } }

        /// <summary>
        /// レベルを指定する値。（読み取り専用）
        /// </summary>
        public int Level { get { return level; } }

        #endregion
    }
}
