/*
 * Wraps comparison enum values in small objects whose `ToString` gives localized display text, so
 * a list or combo box can show readable text while code reads the chosen enum back through `E`.
 * `CompareSeries` and `CompareStatus` build a resource key from a prefix and the enum member name.
 * `CompareTargetAll` shows one fixed resource string whatever value it holds.
 */
using System.Text;
using Draverio.Common.Properties;

namespace Draverio.View.Mains.Compares
{
    /// <summary>比較画面 UI対象 ViewModel</summary>
    public class CompareSeries
    {
        /// <summary>コンストラクタ</summary>
        public CompareSeries(Enum_CompareSeries _e)
        {
            e = _e;
        }

        #region 変数

        /// <summary>EnumをResources_ja-JPの文字をコンバートして表示する。</summary>
        public override string ToString()
        {
            // The key is the prefix plus the member name, so a member `X` looks up
            // `"CompareSeries_X"` in the current UI culture; `GetString` returns null when no such
            // resource exists.
            return Resources.ResourceManager.GetString("CompareSeries_" + e.ToString());
        }

        /// <summary>
        /// Set only by the constructor, so the wrapped value never changes.
        /// </summary>
        private Enum_CompareSeries e;

        /// <summary>対象</summary>
        public Enum_CompareSeries E { get { return e; } }

        #endregion
    }
    /// <summary>比較画面 UI対象 ViewModel</summary>
    public class CompareStatus
    {
        /// <summary>コンストラクタ</summary>
        public CompareStatus(Enum_CompareStatus _e)
        {
            e = _e;
        }

        #region 変数

        /// <summary>EnumをResources_ja-JPの文字をコンバートして表示する。</summary>
        public override string ToString()
        {
            // Same lookup as `CompareSeries`, with the prefix `"CompareStatus_"`.
            return Resources.ResourceManager.GetString("CompareStatus_" + e.ToString());
        }

        private Enum_CompareStatus e;

        /// <summary>対象</summary>
        public Enum_CompareStatus E { get { return e; } }

        #endregion
    }
    
    /// <summary>比較画面 1:全ての内容 UI対象 ViewModel</summary>
    public class CompareTargetAll {

        /// <summary>コンストラクタ</summary>
        public CompareTargetAll(Enum_CompareSeries _e) {
            // The stored series is available through `E`, but the display text does not depend on
            // it.
            e = _e;
        }


        #region 変数

        /// <summary>Resources_ja-JPの文字を表示する。</summary>
        public override string ToString() {
            // The text is the same fixed resource for every instance.
            return Resources.CompareTargetAll;
        }

        private Enum_CompareSeries e;

        /// <summary>対象</summary>
        public Enum_CompareSeries E { get { return e; } }
        #endregion
    }
}
