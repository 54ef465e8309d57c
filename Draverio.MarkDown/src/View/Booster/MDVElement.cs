/*
 * Base of the view tree built from the core markdown model. Each element knows its Parent and its
 * IndexOfParent. BuildFromMarkDown maps a core inline to a view type, links it to its parent and
 * builds it. MarginLine adds up paddings and margins while walking up through paragraph ancestors.
 * NextLine, NextLineAs and NextLineOfChild pass line navigation up the tree, with table ancestors
 * given the first chance. MDVElementPointer marks a position as an element plus an index; it can
 * render that position, step to the next line and order two positions by raw-text index or by tree
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Draverio.MarkDown.View.Booster
{
    using Core;
    using System.Windows.Media;

    /// <summary>変換用クラス</summary>
    public abstract class MDVElement
    {
        /// <summary>親要素</summary>
        private MDVElement parent;

        /// <summary>何番目の子要素か。親要素が何かわかっていない場合は-1</summary>
        private int indexofparent = -1;

        /// <summary>何要素描画し終わっているか/protected</summary>
        protected int _subDoneIndex;

        /// <summary>保持しているFlowDocumentReader</summary>
        protected MDVFlowDocumentReader reader;

        /// <summary>保持しているフレームワーク要素</summary>
        private FrameworkElement control;

        /// <summary>コアオブジェクト</summary>
        public abstract MMDInline Inline { get; }


        /// <summary>下層機能のコンストラクタ</summary>
        protected MDVElement() { }

        /// <summary>構築する</summary>
        public abstract void Build();

        /// <summary>インライン描画オブジェクトをコア情報から作成する</summary>
        public static MDVElement BuildFromMarkDown(MMDInline inline, MDVElement parent = null, int index = -1)
        {
            // The type tests run in this order, so an inline that matches an earlier test never
            // reaches a later one.
            if (inline is MMDTextLine)
            {
                MDVTextLine line = new MDVTextLine((MMDTextLine)inline);
                line.Parent = parent;
                line.IndexOfParent = index;
                line.Build();
                return line;
            }
            else if (inline is MMDParagraph)
            {
                MDVParagraph paragraph = new MDVParagraph((MMDParagraph)inline);
                paragraph.Parent = parent;
                paragraph.IndexOfParent = index;
                paragraph.Build();
                return paragraph;
            }
            else if (inline is MMDTable)
            {
                MDVTable table = new MDVTable((MMDTable)inline);
                table.Parent = parent;
                table.IndexOfParent = index;
                table.Build();
                return table;
            }
            else if (inline is MMDCodeBox)
            {
                MDVCodeBox codebox = new MDVCodeBox((MMDCodeBox)inline);
                codebox.Parent = parent;
                codebox.IndexOfParent = index;
                codebox.Build();
                return codebox;
            }
            else if (inline is MMDTPObject)
            {
                int count;
                // The core object creates its own view element. A null result falls through to
                // return null.
                var build = ((MMDTPObject)inline).CreateMDVElement(out count);
                if (build != null)
                {
                    build.Parent = parent;
                    build.IndexOfParent = index;
                    build.Build();
                    return build;
                }
            }

            // Inline types not handled above produce no view element.
            return null;
        }

        /// <summary>親要素</summary>
        public MDVElement Parent { get { return this.parent; } set { this.parent = value; } }

        /// <summary>何番目の子要素か</summary>
        public int IndexOfParent { get { return this.indexofparent; } set { this.indexofparent = value; } }

        /// <summary>保持しているFlowDocumentReader</summary>
        public virtual MDVFlowDocumentReader Reader { get { return this.reader; } set { this.reader = value; } }

        /// <summary>要素を保持しているコントロール</summary>
        public FrameworkElement Control
        {
            get { return this.control; }
            internal set
            {
                // The handler is detached from the old control first, so only the current control
                // raises ControlSizeChanged.
                if (this.control != null) this.control.SizeChanged -= this.Control_SizeChanged;
                this.control = value;
                if (this.control != null) this.control.SizeChanged += this.Control_SizeChanged;
            }
        }


        /// <summary>最初のリーフを参照</summary>
        public virtual MDVElement FirstLeaf()
        {
            // A plain element is its own leaf; container types can return a descendant instead.
            return this;
        }

        /// <summary>最後のリーフを参照</summary>
        public virtual MDVElement LastLeaf()
        {
            return this;
        }

        /// <summary>行の描画を行う</summary>
        public virtual bool RenderLine(DrawingContext ctx, ref Rect rect)
        {
            // By default nothing is drawn and false reports that no line was rendered.
            return false;
        }

        /// <summary>背景を持つか取得</summary>
        public virtual bool ExistBackground()
        {
            return false;
        }

        /// <summary>背景を描画</summary>
        /// <param name="ctx">描画コンテキスト</param>
        /// <param name="rect">描画矩形情報</param>
        /// <param name="topside">使用したときに、パラグラフの形に影響を与えるため上外側の余白も描画するか</param>
        /// <param name="bottomside">使用したときに、パラグラフの形に影響を与えるため下外側の余白も描画するか</param>
        public virtual void RenderBackground(DrawingContext ctx, Rect rect, bool topside, bool bottomside)
        {
        }


        /// <summary>矩形を消費する</summary>
        protected void ConsumeRect(ref Rect rect, double remains_top)
        {
            // Moves rect's top down to remains_top. Example with Y 10 and height 50 (bottom 60):
            // 30 gives Y 30 and height 30, 70 gives Y 70 and height 0, and 5 leaves rect
            // unchanged.
            if (remains_top <= rect.Y)
            {
                // 無視
            }
            else if (remains_top >= rect.Bottom)
            {
                rect.Height = 0;
                rect.Y = remains_top;
            }
            else
            {
                rect.Height = rect.Bottom - remains_top;
                rect.Y = remains_top;
            }
        }

        /// <summary>描画の余白を取得する</summary>
        public Thickness MarginLine()
        {
            return this.MarginLine(true, true);
        }

        /// <summary>描画の余白を取得する</summary>
        public virtual Thickness MarginLine(bool topside, bool bottomside)
        {
            // Recurses through paragraph ancestors. Left and right always gain each paragraph's
            // padding and margin. The top padding is added whenever topside is asked for. The top
            // margin is added only when every level up to here is a first child, and the bottom
            // side works the same way with last children. Example: with padding 4 and margin 8 on
            // a root paragraph, its child 0 gets Top 12 and its child 1 gets Top 4.
            if (this.parent is MDVParagraph) // 親が段落(主にインライン系列)の場合
            {
                MDVParagraph paragraph = (MDVParagraph)this.parent;
                bool final_topside = topside && this.indexofparent == 0;
                bool final_bottomside = bottomside && this.indexofparent == paragraph.Children.Count - 1;

                Thickness answer = paragraph.MarginLine(final_topside, final_bottomside);

                answer.Left += paragraph.Padding.Left;
                answer.Left += paragraph.Margin.Left;

                answer.Right += paragraph.Padding.Right;
                answer.Right += paragraph.Margin.Right;

                if (topside) answer.Top += paragraph.Padding.Top;
                if (bottomside) answer.Bottom += paragraph.Padding.Bottom;

                if (final_topside) answer.Top += paragraph.Margin.Top;
                if (final_bottomside) answer.Bottom += paragraph.Margin.Bottom;

                return answer;

            } else if (this.parent is MDVTable) // 親がテーブル・テーブルセルの場合
            {
                // Table cells inherit no margin from above.
                return new Thickness(0);
            }
            else if (this.parent != null) // 親がいる場合
            {
                // Other parents pass the request through unchanged.
                return this.parent.MarginLine(topside, bottomside);
            }

            return new Thickness(0);
        }

        /// <summary>次の行の情報を取得する</summary>
        public virtual bool NextLine(ref MDVElementPointer p, MDVElement root)
        {
            // The table-aware path is tried first. Otherwise the parent is asked for the line
            // after this child, unless this is the root.
            if (this.NextLineAs(ref p, root)) return true;
            if (this == root) return false;

            if (this.Parent == null) return false;

            return this.Parent.NextLineOfChild(ref p, root, this);
        }

        /// <summary>次の行の情報を取得するメソッド、テーブル情報を無視する</summary>
        public virtual bool NextLineAs(ref MDVElementPointer p, MDVElement root)
        {
            // Climbs to root and keeps overwriting intercell, so the table nearest root on the
            // path wins, together with the child through which the path entered it.
            if (this == root) return false;

            MDVElement intercell = null; // テーブルセル
            MDVElement elem_chained = null; // テーブルの子要素
            MDVElement elem_parent = this.Parent;
            MDVElement elem_child = this;

            // ツリーを登ってゆく、テーブルを見つけたら覚える
            for (; elem_parent != null; elem_parent = elem_parent.Parent)
            {
                if (elem_parent is MDVTable)
                {
                    intercell = elem_parent;
                    elem_chained = elem_child;
                }

                if (elem_parent == root) break;

                elem_child = elem_parent;
            }

            if (intercell is MDVTable && ((MDVTable)intercell).NextLineOfChild(ref p, root, elem_chained)) return true;

            return false;
        }

        /// <summary>次の行の情報を子要素から取得する</summary>
        public virtual bool NextLineOfChild(ref MDVElementPointer p, MDVElement root, MDVElement child)
        {
            // The default gives each ancestor up to root a chance to supply the next line.
            if (root == this) return false;
            if (parent == null) return false;
            return parent.NextLineOfChild(ref p, root, this);
        }

        /// <summary>子供リストを取得する</summary>
        public virtual List<MDVElement> GetListOfChildren()
        {
            return null;
        }


        /// <summary>コントロールのサイズが変更された場合の処理</summary>
        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ControlSizeChanged?.Invoke(this, e);
        }

        /// <summary>コントロールのサイズが変更された時の処理</summary>
        public event SizeChangedEventHandler ControlSizeChanged;

        /// <summary>TPOの結合が起こった場合</summary>
        public event TPOCombinedEventHandler TPOCombined;

        /// <summary>TPOのイベントを呼び出すメソッド 呼び出し終わるとイベントの結果が返る</summary>
        protected void RaiseTPOCombined(TPOCombinedEventArgs ev)
        {
            // Handlers here run before the parent's, and all handlers share one argument object.
            // Whatever they set in NewElement or CombinedElements is visible to the caller after
            // the call returns.
            this.TPOCombined?.Invoke(this, ev);
            this.Parent?.RaiseTPOCombined(ev);
        }
    }

    /// <summary>TPO関係のコンバインが起こった場合</summary>
    /// <param name="sender">発信元</param>
    /// <param name="e">イベント引数</param>
    public delegate void TPOCombinedEventHandler(object sender, TPOCombinedEventArgs e);

    /// <summary>TPOのイベント引数</summary>
    public class TPOCombinedEventArgs : EventArgs
    {
        /// <summary>変換後の要素</summary>
        public MDVElement NewElement;

        /// <summary>結合した要素</summary>
        public readonly List<MDVElement> CombinedElements = new List<MDVElement>();
    }

    /// <summary>MMDオブジェクトを一つ指し示すポインター</summary>
    public struct MDVElementPointer : IComparable<MDVElementPointer>
    {
        /// <summary>実体側の参照</summary>
        private MDVElement element;

        /// <summary>インデックス</summary>
        private int index;

        /// <summary>コンストラクタ</summary>
        public MDVElementPointer(MDVElement _element, int _index)
        {
            this.element = _element;
            this.index = _index;
        }

        public MDVElement Element { get { return this.element; } }

        public int Index { get { return this.index; } }

        public bool RenderLine(DrawingContext ctx, ref Rect rect)
        {
            if (this.element == null) return false;

            // The pointer renders through its element's first leaf.
            MDVElement leaf = this.element.FirstLeaf();
            if (leaf == null) return false;

            return leaf.RenderLine(ctx, ref rect);
        }

        /// <summary>ルートに辿り着くまで移動する 成功したらTrue</summary>
        public bool Root()
        {
            // Only this struct copy moves to the top ancestor; index is kept, and a copy held
            // elsewhere is unaffected.
            if (this.element == null) return false;

            while (this.element.Parent != null) element = element.Parent;

            return true;
        }

        /// <summary>このインスタンスの先祖を取得 自分自身を含む MMDInlineの参照先を先頭に持つ</summary>
        public List<MDVElementPointer> Ancestors()
        {
            // Returns the path from the root down. Ancestors get index 0, and the last entry is
            // this pointer with its own index. Example: line L in paragraph P in root R gives
            // [R,0], [P,0], [L,index].
            List<MDVElementPointer> answer = new List<MDVElementPointer>();
            MDVElement parent = this.element;

            answer.Add(this);
            if (parent == null) return answer;

            parent = parent.Parent;

            while (parent != null)
            {
                answer.Add(new MDVElementPointer(parent, 0));
                parent = parent.Parent;
            }

            answer.Reverse();

            return answer;
        }

        /// <summary>行が一致するかを判定する</summary>
        public bool SameLine(MDVElementPointer p)
        {
            // Two pointers without elements count as the same line; pointers with elements match
            // when they share a first leaf.
            if (this.element == null && p.element == null) return true;
            if ((this.element == null) != (p.element == null)) return false;

            var lf_this = this.element.FirstLeaf();
            var lf_other = p.element.FirstLeaf();

            return lf_this == lf_other;
        }

        /// <summary>次の行のポインターを取得する 成功したTrue</summary>
        public bool NextLine()
        {
            // A copy finds the root, so the search is bounded by the whole tree while this pointer
            // stays where it is until the leaf moves it.
            var @this = this;
            if (!@this.Root()) return false;
            if (@this.element == null) return false;

            return this.NextLine(@this.element);
        }

        /// <summary>次の行のポインターを取得する 成功したTrue</summary>
        public bool NextLine(MDVElement root)
        {
            if (this.element == null) return false;

            var leaf = this.element.FirstLeaf();
            if (leaf == null) return false;

            // The leaf writes the new position into this pointer through the ref.
            return leaf.NextLine(ref this, root);
        }

        /// <summary>大小を比較するためのメソッド</summary>
        public int CompareTo(MDVElementPointer other)
        {
            // 片方でもnullだったら規律正しく対応する
            var isnull_me = this.element == null;
            var isnull_ot = other.element == null;

            if (isnull_me && isnull_ot) return 0;
            // A pointer without an element sorts after one with an element: true.CompareTo(false)
            // is 1.
            if (isnull_me != isnull_ot) return isnull_me.CompareTo(isnull_ot);

            // 文字がちゃんと帰ってくる場合
            if (this.element.Inline?.RawText != null && this.element.Inline.RawTextIndex >= 0)
            {
                if (other.element.Inline?.RawText != null && other.element.Inline.RawTextIndex >= 0)
                {
                    // Fast path: raw index plus offset. Example: 120 + 3 against 118 + 7 compares
                    // 123 with 125 and gives -1.
                    return (this.element.Inline.RawTextIndex + this.index).CompareTo(other.element.Inline.RawTextIndex + other.index);
                }
            }

            List<MDVElementPointer> 祖先 = this.Ancestors();
            List<MDVElementPointer> 祖先他 = other.Ancestors();

            int count = Math.Max(祖先.Count, 祖先他.Count);
            for (int i = 0; i < count; i++) // ルート側から順に見ていく
            {
                MDVElementPointer me, ot;
                me = ot = default(MDVElementPointer);

                // One path has ended, so its element is an ancestor of the other. Reaching a child
                // with index above 0 places the deeper pointer later; at index 0 the walk
                // continues.
                if (i >= 祖先.Count) // にしたの場合はだめ、つまり「文A」<「文B」の時、「文A」から下に移動する度thisが下にあることになる
                {
                    ot = 祖先他[i];
                    if (ot.element.IndexOfParent > 0) return -1;
                }
                else if (i >= 祖先他.Count)
                {
                    me = 祖先[i];
                    if (me.element.IndexOfParent > 0) return 1;
                }
                else
                {
                    me = 祖先[i];
                    ot = 祖先他[i];

                    if (me.element != ot.element)
                    {
                        if (i == 0) // 一番最初の場合、大小比較用記録は取れない
                        {
                            // Different roots have no shared order, so hash codes give an
                            // arbitrary but fixed order for the same two objects.
                            return me.element.GetHashCode().CompareTo(ot.element.GetHashCode());
                        }

                        // At the first depth where the paths split, the sibling order decides.
                        return me.element.IndexOfParent.CompareTo(ot.element.IndexOfParent);
                    }
                }
            }

            // Same element path: the offsets within the element decide.
            return this.index.CompareTo(other.index);
        }
    }
}
