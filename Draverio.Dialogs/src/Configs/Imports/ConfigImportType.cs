using System.Collections.Generic;
using System.Linq;
using c = Draverio.Common.Dialogs.Imports;

namespace Draverio.Dialogs.Configs.Imports
{
    /// <summary>
    /// インポートの種類
    /// </summary>
    public class ConfigImportType : Draverio.Common.Dialogs.Imports.IImportType
    {
        /// <summary> 種類 </summary>
        private c.Enum_ImportType e;
        /// <summary> 項目 </summary>
        private List<ConfigImportItem> items;

        //==========================================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigImportType(c.Enum_ImportType _e)
        {
            this.e = _e;
            this.items = new List<ConfigImportItem>();
        }

        /// <summary>
        /// 片付け
        /// </summary>
        public void Dispose()
        {
            // Every item is disposed before the list is dropped. A second call does nothing. After
            // disposal Items returns null, and the IImportType.Items view throws, because Cast
            // does not accept a null source.
            if (this.items != null)
            {
                foreach (var item in this.items) { item.Dispose(); }
            }
            this.items?.Clear();
            this.items = null;
        }

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            // This returns the type name, so callers that need display text must use E.
            return base.ToString();
        }

        //--------------------------------------------------------------------------

        /// <summary> 種類 </summary>
        public c.Enum_ImportType E { get { return this.e; } }
        /// <summary> 項目 </summary>
        public IList<ConfigImportItem> Items { get { return this.items; } }
        /// <summary> 項目 </summary>
        IEnumerable<c.IImportItem> c.IImportType.Items { get { return this.Items.Cast<c.IImportItem>(); } }
        /// <summary> 新規作成可能 </summary>
        public bool CanCreate { get { return true; } }
        /// <summary> 既存に追加可能 </summary>
        public bool CanAddInExist { get { return true; } }
        /// <summary> 配置は維持 </summary>
        public bool CanKeepOrigin { get { return true; } }
        /// <summary> デフォルトの新規プロジェクトの名前 </summary>
        public string DefaultCreateName { get { return string.Empty; } }

        //==========================================================================
    }
}
