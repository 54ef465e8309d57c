/*
 * Supplies the rows of a property tree to a virtualizing stack as a single column, mapping each
 * row number to an MPropTreeItem. GetItem keeps a cursor, which is a node plus its row number,
 * between calls. It walks that cursor through parents, siblings and first children until it
 * reaches the requested row, so lookups near the previous one take few steps. The walk treats each
 * node's Count as the number of rows its subtree takes, the node included, and its ID as its
 * position in Parent.Items. Reset puts the cursor back on the root, and Update does that and then
 * raises Changed.
 */
using Draverio.Common.UI.VirStacks;
using System;
using System.Linq;
using System.Windows;

namespace Draverio.Common.UI.PropTrees
{
    /// <summary>
    /// プロパティツリーの内包ユーザーインターフェイスの生成管理クラス・
    /// </summary>
    public class MPropTreeScanner : IMVirStackItemProvider, IDisposable
    {
        private MPropTree parent;
        private MPropTreeItem root;
        /// <summary>
        /// core and index together form the cursor: index is the row number of core, with the root
        /// at row 0.
        /// </summary>
        private MPropTreeItem core;
        private int index;
        private bool isrootignore;

        public MPropTreeScanner(MPropTree _parent, MPropTreeItem _root)
        {
            this.parent = _parent;
            this.root = _root;
            this.core = this.root;
            this.index = 0;
            this.isrootignore = false;
        }

        public void Dispose()
        {
            this.parent = null;
            this.root = null;
            this.core = null;
            // After disposal GetItem returns null, because the walk stops at once on a null
            // cursor.
            this.index = -1;
        }

        /// <summary>
        /// ルートを無視するか否か
        /// </summary>
        public bool IsRootIgnore
        {
            get
            {
                return this.isrootignore;
            }
            set
            {
                this.isrootignore = value;
            }
        }

        /// <summary>
        /// 縦方向の要素数
        /// </summary>
        public int YCount
        {
            get
            {
                // With no root this still reports one row, or zero rows when the root is ignored.
                return (this.root == null ? 1 : this.root.Count) - (this.isrootignore ? 1 : 0);
            }
        }

        /// <summary>
        /// 横方向の要素数
        /// </summary>
        public int XCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// 要素幅が均一か否か
        /// </summary>
        public bool IsItemWidthUniform
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 要素高さが均一か否か
        /// </summary>
        public bool IsItemHeightUniform
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 要素の幅
        /// </summary>
        public double ItemWidth
        {
            get
            {
                return MTreeView.IconWidth * 4;
            }
        }

        /// <summary>
        /// 要素の高さ
        /// </summary>
        public double ItemHeight
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// 要素を取得する
        /// </summary>
        public object GetItem(int x, int y)
        {
            if (y < 0 || y >= this.YCount) return null;

            // Ignoring the root shifts every request down by one row, so row 0 maps to the root's
            // first child.
            if (this.isrootignore)
            {
                y++;
            }

            int count = 0;
            int limit = this.root == null ? 0 : this.root.Count * 2 + 2;
            // Moves the cached cursor toward row y. The count cap, sized from the visible row
            // count, stops the walk and returns the current node only when the counts are
            // inconsistent.
            while (this.core != null && this.index != y && (++count) <= limit)
            {
                //ルートは終点でもあり始点
                if (this.core.Parent == null)
                {
                    // From the root the cursor can only move down, and a root with no children
                    // leaves the cursor null, so the call returns null.
                    this.core = this.core.Items.FirstOrDefault();
                    this.index++;
                    continue;
                }

                //親より小さい
                if (this.index > y)
                {
                    //親から先頭はないため、
                    while (this.core.ID > 0 && this.index > y)
                    {
                        // Steps back one sibling, whose rows begin that sibling's Count rows above
                        // the current one.
                        this.core = this.core.Parent.Items[this.core.ID - 1];
                        this.index -= this.core.Count;
                    }
                    //終点に届かなかった場合親に戻る
                    if (this.core.ID == 0 && this.index > y)
                    {
                        // A parent sits one row above its first child.
                        this.core = this.core.Parent;
                        this.index--;
                    }
                }
                //子のサイクルでちょうど止まるはずの条件
                else if (this.index + this.core.Count > y)
                {
                    // Row y lies inside this node's subtree and below the node itself, so the walk
                    // descends.
                    this.core = this.core.Items.FirstOrDefault();
                    this.index++;
                }
                //今の子の終端
                else if (this.core.ID + 1 < this.core.Parent.Items.Count())
                {
                    // Example: with root R (Count 5) holding A (Count 3) and B (Count 1), asking
                    // for y = 4 from (R, 0) first steps to (A, 1); since 1 + 3 is not above 4, A's
                    // rows are skipped to (B, 4).
                    this.index += this.core.Count;
                    this.core = this.core.Parent.Items[this.core.ID + 1];
                }
                //親のサイクルの終端
                else
                {
                    // The parent's row is the child's row minus all rows of the parent's subtree
                    // that come before the last child, so in the example above B at row 4 climbs
                    // to 4 - (5 - 1) = 0.
                    this.index -= this.core.Parent.Count - this.core.Count;
                    this.core = this.core.Parent;
                }
            }

            return this.core;
        }

        /// <summary>
        /// 要素のビューを作成する
        /// </summary>
        public UIElement CreateView()
        {
            return new MPropTreeItemView();
        }

        /// <summary>
        /// 要素のビューを開放する
        /// </summary>
        public void DisposeView(UIElement ue)
        {
        }

        /// <summary>
        /// ビューに新しい要素を通知する
        /// </summary>
        public void NotifyView(UIElement ue, int x, int y)
        {
        }

        /// <summary>
        /// 要素の更新を通知する
        /// </summary>
        public event MVirStackEventHandler Changed;

        /// <summary>
        /// 位置状態を初期化する
        /// </summary>
        public void Reset()
        {
            this.core = this.root;
            this.index = 0;
        }

        /// <summary>
        /// 更新が必要であると通知する
        /// </summary>
        public void Update()
        {
            // The cursor is reset first so that a cursor built on the old tree shape is not reused
            // after the change.
            this.Reset();
            if (this.Changed != null) this.Changed(this, new MVirStackEventArgs());
        }
    }
}
