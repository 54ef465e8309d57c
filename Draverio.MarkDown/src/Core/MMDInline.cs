using System.Text;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 段落の項目の基底
    /// Every node of the tree: it knows its parent and where its text starts in the shared raw
    /// text buffer (RawTextIndex -1 when it was not read from a source line).
    /// </summary>
    public abstract class MMDInline
    {
        protected MMDInline(MMDInline _parent)
        {
            this.parent = _parent;
            this.rawtextindex = -1;
        }

        /// <summary>
        /// 親項目
        /// </summary>
        public MMDInline Parent { get { return parent; } set { parent = value; } }
        private MMDInline parent;

        /// <summary>
        /// 生データ
        /// </summary>
        public MMDRawText RawText { get { return rawtext; } set { rawtext = value; } }
        private MMDRawText rawtext;

        /// <summary>
        /// 生データ中の開始位置
        /// </summary>
        public int RawTextIndex { get { return rawtextindex; } set { rawtextindex = value; } }
        private int rawtextindex;

        /// <summary>
        /// Quote depth of this item: a paragraph answers its own Reference, any other item that of
        /// its parent.
        /// </summary>
        public virtual int GetReferenceLevel()
        {
            return parent?.GetReferenceLevel() ?? 0;
        }

        /// <summary>
        /// Writes the item as plain markdown text. An item with no override writes nothing.
        /// </summary>
        internal virtual void BuildPlainText(StringBuilder sb)
        {
        }

        public string ToPlainText()
        {
            StringBuilder sb = new StringBuilder();
            this.BuildPlainText(sb);
            return sb.ToString();
        }
    }
}
