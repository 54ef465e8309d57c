/*
 * Organizes a markdown node's child items into nested paragraphs and holds shared style values for
 * paragraphs and blockquotes. A new paragraph copies Reference and Capital from a parent
 * paragraph. CombineRange moves a run of items into a new child paragraph placed at the run's
 * index. CombineRangeAsTail instead hangs the run's leading items under its last item. Both
 * combine methods record the first combined range. Manage splits the item list at boundary entries
 * and wraps each run between them in a new paragraph, and BuildPlainText writes the items one per
 * line.
 */
using Draverio.MarkDown.View.Booster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Wpf = System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.MarkDown.Core
{
	/// <summary>
	/// 段落の実装
	/// リストも段落も動作内容は一緒なので、同じくくりになっている
	/// </summary>
    public class MMDParagraph : MMDInline
    {
        public MMDParagraph(MMDInline _parent) : base(_parent)
        {
            this.capital = 0;
            this.reference = 0;
            this.items = new List<MMDInline>();
            // Runs after the fields are set, so values copied from a parent paragraph replace the
            // zero defaults.
            this._InheritedParent();
        }

        #region MMDParagraph.Capital
        /// <summary>
        /// 段落の大見出しの度合い
        /// 0でblockquote/ol/ulの下にぶら下がる
        /// 0より大きいとほかの段落の前に表示される(値が小さいほうが前に表示される)
        /// </summary>
        public int Capital { get { return capital; } set { capital = value; } }
        private int capital;
        #endregion
        #region MMDParagraph.Reference
        /// <summary>
        /// ◆参照
        /// </summary>
        public int Reference { get { return reference; } set { reference = value; } }
        private int reference;

        public override int GetReferenceLevel()
        {
            // Reports the Reference value, whether it was set directly or copied from a parent
            // paragraph in the constructor.
            return reference;
        }
        #endregion
        #region MMDParagraph.Items
		/// <summary>
		/// 段落中身
		/// </summary>
        public IList<MMDInline> Items { get { return items; } }
        private List<MMDInline> items;
        #endregion
        #region MMDParagraph.Provider
        /// <summary>
        /// 段落を実装して表示するための何か
        /// </summary>
        public IProvider_MDVParagraph Provider { get { return provider; } set { provider = value; } }
        private IProvider_MDVParagraph provider;
        #endregion

        #region MMDParagraph.CombinedStart
        /// <summary>
        /// 結合する段落先頭インデックス
        /// </summary>
        public int? CombinedStart { get { return combinedstart; } set { combinedstart = value; } }
        private int? combinedstart;

        /// <summary>
        /// 結合する段落先頭項目
        /// </summary>
        public MMDInline CombinedStartItem { get { return combinedstartitem; } set { combinedstartitem = value; } }
        private MMDInline combinedstartitem;
        #endregion
        #region MMDParagraph.CombinedEnd
        /// <summary>
        /// 結合する段落末尾インデックス
        /// </summary>
        public int? CombinedEnd { get { return combinedend; } set { combinedend = value; } }
        private int? combinedend;

        /// <summary>
        /// 結合する段落末尾項目
        /// </summary>
        public MMDInline CombinedEndItem { get { return combinedenditem; } set { combinedenditem = value; } }
        private MMDInline combinedenditem;
        #endregion

        #region

		/// <summary>
		/// 指定された範囲の段落項目を段落としてまとめる
		/// </summary>
		/// <param name="start">範囲先頭インデックス</param>
		/// <param name="count">個数</param>
		/// <returns>生成した段落</returns>

        public MMDParagraph CombineRange(int start, int count)
        {
            // Locks on the instance so that two combine calls on the same paragraph do not
            // interleave their list edits.
            lock (this)
            {
                // 段落項目を生成し、親設定する
                var par = new MMDParagraph(this);
                // 結合情報を設定する
                var o1 = this.items[start];
                // Both end items are read before the list is edited, so count must be at least 1
                // and start + count - 1 must be a valid index.
                var o2 = this.items[start + count - 1];
                // 項目集を更新する
                par.items.AddRange(this.items.GetRange(start, count));
                this.items.RemoveRange(start, count);
                // Example: with start 2 and count 3, items 2 to 4 move into par, par takes index
                // 2, and the list shrinks by two.
                this.items.Insert(start, par);    // このタイミングで、項目数が増加したので注意
                foreach (var o in par.items) o.Parent = par;
                // 新しい段落として管理する
                if (this.combinedstart == null || this.combinedstart.Value > start)
                {
                    // Only the smallest start seen is kept, and the stored end uses indices from
                    // before the list was shortened.
                    this.combinedstart = start;
                    this.combinedstartitem = o1;
                    this.combinedend = start + count - 1;
                    this.combinedenditem = o2;
                }
                return par;
            }
        }

        /// <summary>
        /// 指定された範囲の段落項目を段落としてまとめる
        /// </summary>
        /// <param name="start">範囲先頭インデックス</param>
        /// <param name="count">個数</param>
        /// <returns>範囲先頭項目</returns>
        public MMDInline CombineRangeAsTail(int start, int count)
        {
            lock (this)
            {
                var o1 = this.items[start];
                var o2 = this.items[start + count - 1];
                // A single item needs no combining, so it is returned unchanged.
                if (count < 2) return o2;
                // まとめようとしている使われる側(o2)が見出しの場合
                if (o2 is MMDTPObject)
                {
                    // まとめられた段落を、見出しの親段落に登録する
                    ((MMDTPObject)o2).CombineRange(this, start, count - 1);
                }
                // The heading object is told first, while the items are still in the list. Then
                // items start to start + count - 2 are parented to o2 and removed, which leaves o2
                // at index start. Example: start 1 and count 3 move items 1 and 2 under item 3,
                // which ends up at index 1.
                for (int i = start; i < start + count - 1; i++) this.items[i].Parent = o2;
                this.items.RemoveRange(start, count - 1);
                // 新しい段落として管理する
                if (this.combinedstart == null || this.combinedstart.Value > start)
                {
                    this.combinedstart = start;
                    this.combinedstartitem = o1;
                    this.combinedend = start + count - 1;
                    this.combinedenditem = o2;
                }
                return o2;
            }
        }

        #endregion
        /// <summary>
        /// Wraps each run of items between boundaries in a new child paragraph. A boundary is any
        /// item that is not an MMDTextLine, or a text line with Capital above zero. When downside
        /// is true, child paragraphs are managed first. Example: [a, b, H, c], where H is a text
        /// line with Capital 1, becomes [paragraph(a, b), H, paragraph(c)].
        /// </summary>
        public void Manage(bool downside)
        {
            int lastindex = 0;

            var newitems = new List<MMDInline>();
            var count = this.items.Where(p => true).Count();
            foreach (var index in Enumerable.Range(0, count))
            {
                var item = this.items[index];
                if (item is MMDParagraph && downside)
                {
                    ((MMDParagraph)item).Manage(downside);
                }
                // Text lines with Capital zero or less stay in the pending run that starts at
                // lastindex.
                if (item is MMDTextLine && ((MMDTextLine)item).Capital <= 0) continue;
                // Capitalが+0のTextLineの場合は、段落としてまとめない
                if (index > lastindex)
                {
                    var par = new MMDParagraph(this);
                    // Capital is reset here because the constructor copied this paragraph's value.
                    par.Capital = 0;
                    par.items.AddRange(this.items.GetRange(lastindex, index - lastindex));
                    foreach (var o in par.items) o.Parent = par;
                    newitems.Add(par);
                }
                newitems.Add(item);
                lastindex = index + 1;
            }
            // If no boundary was found, lastindex is still 0 and the list is left as it is.
            if (lastindex > 0)
            {
                // Items after the last boundary form one final paragraph.
                if (lastindex < this.items.Where(p => true).Count())
                {
                    var par = new MMDParagraph(this);
                    par.Capital = 0;
                    par.items.AddRange(this.items.GetRange(lastindex, this.items.Where(p => true).Count() - lastindex));
                    foreach (var o in par.items) o.Parent = par;
                    newitems.Add(par);
                }
                this.items = newitems;
            }
        }


        /// <summary>
        /// 親参照を継承する
        /// </summary>
        protected void _InheritedParent()
        {
            // Only a paragraph parent passes its values on; with any other parent, both values
            // stay at zero.
            if (!(this.Parent is MMDParagraph)) return;
            var par = (MMDParagraph)this.Parent;
            this.Reference = par.Reference;
            this.Capital = par.Capital;
        }

        // blockquote specification.
        public static Brush Reference_BorderBrush = new SolidColorBrush(new Color() { A = 255, R = 96, G = 96, B = 96 });
        /// <summary>
        /// These are public static fields, so a change affects every reader; the thickness of 16
        /// applies to the left edge only.
        /// </summary>
        public static Thickness Reference_BorderThickness = new Thickness(16, 0, 0, 0);
        public static Brush Reference_Background = new SolidColorBrush(new Color() { A = 255, R = 216, G = 216, B = 216 });
        public static Thickness Reference_Padding = new Thickness(0, 8, 0, 8);
        /// <summary>
        /// Plain paragraphs get no border brush, zero border thickness, a transparent background
        /// and 4 units of bottom padding.
        /// </summary>
        public static Brush Paragraph_BorderBrush = null;
        public static Thickness Paragraph_BorderThickness = new Thickness(0);
        public static Brush Paragraph_Background = Brushes.Transparent;
        public static Thickness Paragraph_Padding = new Thickness(0, 0, 0, 4);


        #region MMDParagraph.PlainText
        internal override void BuildPlainText(StringBuilder sb)
        {
            foreach (var item in items)
            {
                item.BuildPlainText(sb);
                // Each item ends with a newline, and the paragraph then adds one more, so
                // paragraphs are separated by a blank line.
                sb.AppendLine();
            }
            sb.AppendLine();
        }
        #endregion
    }
}
