/*
 * Placeholder view element that only holds its core inline; Build does nothing and the inherited
 * RenderLine returns false, so it draws nothing.
 */
namespace Draverio.MarkDown.View.Booster
{
    using Core;

    /// <summary>空白の要素 大体処理停止する</summary>
    public class MDVEmpty : MDVElement
    {
        /// <summary>コアオブジェクト</summary>
        private MMDInline core;

        /// <summary>コンストラクタ</summary>
        public MDVEmpty(MMDInline _core)
        {
            this.core = _core;
        }

        public MMDInline Core { get { return this.core; } }
        public override MMDInline Inline { get { return this.core; } }

        public override void Build()
        {
        }
    }
}
