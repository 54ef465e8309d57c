/*
 * Builds a printable WPF FlowDocument from the checked parts of a help tree. Setup copies the
 * checked branches into a new HelpTreeItem hierarchy and counts the kept nodes. Print then
 * optionally adds a catalog table and renders each node's markdown file in depth-first order. The
 * shared breakpage flag carries a pending page break to the next block appended. MarkDirectoryPage
 * works from PageNumber values already set on catalog entries and fills in missing ones for parent
 * entries. Setup must run before Print, because every walk returns early while root is null.
 */
using Draverio.Common;
using Draverio.Common.Printers.HelpDocs;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.Properties;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.View.Mains;
using Draverio.View.Mains.HelpTrees;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using Draverio.Common.UI.Fonts;

namespace Draverio.Printers.HelpDocs
{
    /// <summary>
    /// 帮助文档打印器
    /// </summary>
    public class HDPrinter
    {
        /// <summary>
        /// 打印参数
        /// </summary>
        private HDParams para;
        /// <summary>
        /// 根节点
        /// </summary>
        private HelpTreeItem root;
        /// <summary>
        /// 目录
        /// </summary>
        private List<HDCatalogView> catalogs;
        /// <summary>
        /// 树形节点到目录的映射表
        /// </summary>
        private Dictionary<HelpTreeItem, HDCatalogView> tree2catalogs;
        /// <summary>
        /// 分页标记
        /// </summary>
        private bool breakpage;
        /// <summary>
        /// 处理项目总数
        /// </summary>
        private int itemtotal;
        /// <summary>
        /// 当前处理的项目编号
        /// </summary>
        private int itemfinished;
        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="_para">参数</param>
        public HDPrinter(HDParams _para)
        {
            para = _para;
            root = null;
            catalogs = new List<HDCatalogView>();
            tree2catalogs = new Dictionary<HelpTreeItem, HDCatalogView>();
        }
        /// <summary>
        /// 参数
        /// </summary>
        public HDParams Para => para;
        /// <summary>
        /// 根节点
        /// </summary>
        public HelpTreeItem Root => root;
        /// <summary>
        /// 使用帮助树对象来初始化打印器
        /// </summary>
        /// <param name="tree">帮助树对象</param>
        public void Setup(MTreeCore tree)
        {
            IDraverioWaitor waitor = App.Waitor;

            waitor?.ChangeMessage(Resources.Message_StartingCreateDocument);
            // FilterChecked increments itemtotal once per kept node, so the count is reset before
            // filtering; it is the total shown in progress messages.
            itemtotal = 0;
            // If the tree's Data is not a HelpTreeItem, root stays null and Print produces an
            // empty document.
            root = FilterChecked(tree, null);
        }
        /// <summary>
        /// 筛选被选择的内容
        /// </summary>
        /// <param name="tree">节点</param>
        /// <param name="parent">父节点</param>
        /// <returns>筛选的帮助树对象</returns>
        protected HelpTreeItem FilterChecked(MTreeCore tree, HelpTreeItem parent)
        {
            // A node whose Data is not a HelpTreeItem is dropped together with its whole subtree,
            // even if descendants are checked.
            if (!(tree.Data is HelpTreeItem hti))
            {
                return null;
            }
            // The copy is linked to its parent before the children are filtered, so each recursive
            // call can pass rt as its parent.
            HelpTreeItem rt = new HelpTreeItem(parent);

            rt.Load(hti);
            foreach (MTreeCore node in tree.Children)
            {
                HelpTreeItem node_item = FilterChecked(node, rt);

                if (node_item != null)
                {
                    rt.Children.Add(node_item);
                }
            }
            // An unchecked node survives only if some descendant survived. Example: an unchecked
            // folder holding one checked leaf keeps both, raising itemtotal by 2. Comparing with
            // false means only an explicit false drops the node.
            if (rt.Children.Count() == 0 && tree.IsChecked == false)
            {
                return null;
            }
            // The count includes the root copy itself, although content printing never visits the
            // root.
            itemtotal++;
            return rt;
        }
        /// <summary>
        /// 打印帮助文档
        /// </summary>
        /// <returns>打印的文档对象</returns>
        public FlowDocument Print()
        {
            HDLayoutParams lp = para.Layout;
            HDCatalogParams cp = para.Catalog;
            MMDPrinter mdp = new MMDPrinter(para);
            FlowDocument fd = new FlowDocument();
            App.MW.ApplyPrinterSetting(fd);
            // Clearing is needed for repeated Print calls: GatherCatalog uses Dictionary.Add,
            // which throws on a key that is already present.
            catalogs.Clear();
            tree2catalogs.Clear();
            // With the catalog disabled, tree2catalogs stays empty and every content node gets a
            // null TitleTag.
            if (cp.Used)
            {
                App.Waitor?.ChangeMessage(Resources.Message_CreatingCatalog);
                PrintCatalog(fd);
            }
            mdp.Provider = new MMarkDownProvider();
            // Resetting itemfinished restarts the "n of total" progress numbering for this run.
            itemfinished = 0;
            PrintContent(fd, mdp);
            return fd;
        }
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="flowdoc">打印的文档对象</param>
        protected void NextPage(FlowDocument flowdoc)
        {
            // No block is added here; the flag is consumed by the next section or block that
            // PrintCatalog or PrintContent appends.
            breakpage = true;
        }
        /// <summary>
        /// 目录
        /// </summary>
        /// <param name="flowdoc">文档</param>
        protected void PrintCatalog(FlowDocument flowdoc)
        {
            if (root == null)
            {
                return;
            }
            // The root itself gets no entry; its descendants are gathered in pre-order, so catalog
            // rows follow the printing order.
            foreach (HelpTreeItem item in root.Children)
            {
                GatherCatalog(flowdoc, item, 0);
            }

            Paragraph title = new Paragraph(new Run("目录"));
            FontUnit fu_title = App.FS[Enum_FontUsage.PrintTitle0, Enum_FontStatus.Normal];

            SetupFont(title, fu_title);
            title.Margin = new Thickness(4, 2, 4, 4);
            flowdoc.Blocks.Add(title);
            Table table = new Table();
            TableColumn tc1 = new TableColumn();
            TableColumn tc2 = new TableColumn();
            TableRowGroup trg = new TableRowGroup();
            Section section = new Section(table);
            FontUnit fu_catalog = App.FS[Enum_FontUsage.PrintText, Enum_FontStatus.Normal];

            // Fixed widths of 600 and 60 pixels give the name column and the page column; the
            // table totals 660 pixels.
            tc1.Width = new GridLength(600, GridUnitType.Pixel);
            tc2.Width = new GridLength(60, GridUnitType.Pixel);
            table.Columns.Add(tc1);
            table.Columns.Add(tc2);
            table.RowGroups.Add(trg);
            // A pending break goes onto the table section, and the flag is cleared so it is not
            // applied twice.
            if (breakpage)
            {
                section.BreakPageBefore = true;
            }
            breakpage = false;
            flowdoc.Blocks.Add(section);
            foreach (HDCatalogView catalog in catalogs)
            {
                TableRow tr = new TableRow();
                TextBlock tb_item = new TextBlock();
                BlockUIContainer tb1 = new BlockUIContainer(tb_item);
                // The page text is the PageNumber value at the moment the row is built; the row
                // itself is kept on the entry as FinalRow.
                Paragraph tb_page = new Paragraph(new Run(catalog.PageNumber.ToString()));
                TableCell tc_item = new TableCell(tb1);
                TableCell tc_page = new TableCell(tb_page);

                // The name is followed by 100 ellipsis characters as a leader, and NoWrap keeps
                // them on one line instead of wrapping inside the 600-pixel cell.
                tb_item.Text = string.Format("{0} {1}", catalog.Item.Name, new string('…', 100));
                tb_item.TextWrapping = TextWrapping.NoWrap;
                tb_page.TextAlignment = TextAlignment.Left;
                tc_item.TextAlignment = TextAlignment.Left;
                tc_page.TextAlignment = TextAlignment.Left;
                tr.Cells.Add(tc_item);
                tr.Cells.Add(tc_page);
                // Fonts are set on the row as a TextElement, so both cells take them by
                // inheritance.
                SetupFont(tr, fu_catalog);
                catalog.FinalRow = tr;
                trg.Rows.Add(tr);
            }
        }
        /// <summary>
        /// 目录
        /// </summary>
        /// <param name="flowdoc">打印的文档对象</param>
        /// <param name="tree">节点</param>
        /// <param name="level">级别</param>
        protected void GatherCatalog(FlowDocument flowdoc, HelpTreeItem tree, int level)
        {
            HDCatalogView catalog = new HDCatalogView();
            HDCatalogParams cp = para.Catalog;

            catalog.Item = tree;
            catalog.Level = level;
            catalog.Params = cp;
            catalogs.Add(catalog);
            // Add throws on a duplicate key; each item made by FilterChecked is a fresh object, so
            // each one is added once.
            tree2catalogs.Add(tree, catalog);
            foreach (HelpTreeItem item in tree.Children)
            {
                GatherCatalog(flowdoc, item, level + 1);
            }
        }
        /// <summary>
        /// 正文
        /// </summary>
        /// <param name="flowdoc">文档</param>
        /// <param name="printer">打印器</param>
        protected void PrintContent(FlowDocument flowdoc, MMDPrinter printer)
        {
            if (root == null)
            {
                return;
            }
            foreach (HelpTreeItem item in root.Children)
            {
                PrintContent(flowdoc, printer, item, 0);
            }
        }
        /// <summary>
        /// 正文
        /// </summary>
        /// <param name="flowdoc">文档</param>
        /// <param name="printer">打印器</param>
        /// <param name="tree">节点</param>
        /// <param name="level">级别</param>
        protected void PrintContent(FlowDocument flowdoc, MMDPrinter printer, HelpTreeItem tree, int level)
        {
            IDraverioWaitor waitor = App.Waitor;

            waitor?.ChangeMessage(string.Format(Resources.Format_CreateingFlowDocumentContent_0Now_1Count,
                ++itemfinished, itemtotal));
            try
            {
                HDLayoutParams lp = para.Layout;

                // Leaves are always rendered, but nodes with children are rendered only when
                // IgnoreDirectory is false; children are visited below in either case.
                if (tree.Children.Count() == 0 || lp.IgnoreDirectory == false)
                {
                    // The using block disposes the translator even when translation throws; the
                    // exception is caught below, logged, and the children still print.
                    using (MMDTranslator translator = new MMDTranslator(tree.Filename, printer.Provider))
                    {
                        MMDParagraph paragraph = translator.Translate();
                        HDCatalogView catalog = null;

                        // The catalog entry stays null when the catalog is disabled, and it is
                        // passed on as null.
                        tree2catalogs.TryGetValue(tree, out catalog);
                        // Example: with PageSplitLevel 0, only top-level items (level 0) start a
                        // new page; with -1, no item does.
                        if (level <= para.Layout.PageSplitLevel)
                        {
                            NextPage(flowdoc);
                        }
                        // This counts blocks rather than pages: the first block the converter
                        // appends sits at index last_pagecount, and that block takes the pending
                        // break.
                        int last_pagecount = flowdoc.Blocks.Count;

                        printer.TitleTag = catalog;
                        // Convert receives the markdown file's own folder as its current
                        // directory.
                        printer.CurrentDirectory = Path.GetDirectoryName(tree.Filename);
                        printer.Convert(flowdoc, paragraph, null);
                        int current_pagecount = flowdoc.Blocks.Count;

                        // If the converter appended nothing, the break is dropped when the flag is
                        // cleared below. An exception before that point leaves the flag set for
                        // the next item.
                        if (breakpage && last_pagecount < current_pagecount)
                        {
                            flowdoc.Blocks.ElementAt(last_pagecount).BreakPageBefore = true;
                        }
                        breakpage = false;
                    }
                }
            }
            catch (Exception exp)
            {
                App.Log.WriteLine(exp.Message);
            }
            foreach (HelpTreeItem item in tree.Children)
            {
                PrintContent(flowdoc, printer, item, level + 1);
            }
        }
        /// <summary>
        /// 设置字体设置
        /// </summary>
        /// <param name="te">文本区段</param>
        /// <param name="fu">字体设置</param>
        protected void SetupFont(TextElement te, FontUnit fu)
        {
            te.FontFamily = fu.Family;
            te.FontSize = fu.FontSize;
            te.FontWeight = fu.Weight;
            te.FontStretch = fu.Stretch;
            te.FontStyle = fu.Style;
            te.Foreground = fu.Foreground;
            te.Background = fu.Background;
        }
        /// <summary>
        /// 设置页
        /// </summary>
        internal void MarkDirectoryPage()
        {
            if (root == null)
            {
                return;
            }
            // The root has no catalog entry, so only its descendants can receive numbers.
            MarkDirectoryPage(root);
        }
        /// <summary>
        /// 设置页
        /// </summary>
        /// <param name="tree">节点</param>
        /// <returns>子节点最低页数</returns>
        internal int MarkDirectoryPage(HelpTreeItem tree)
        {
            HDCatalogView catalog = null;
            // A value of -1 means no positive page has been found under this node yet.
            int child_page = -1;

            foreach (HelpTreeItem item in tree.Children)
            {
                int page = MarkDirectoryPage(item);

                // The first child in order with a positive page wins. Example: children returning
                // 0, 5 and 3 give 5.
                if (child_page <= 0 && page > 0)
                {
                    child_page = page;
                }
            }
            if (tree2catalogs.TryGetValue(tree, out catalog))
            {
                // An entry without a page takes the first positive descendant page. An entry with
                // a page passes its own number upward only when no child had one; when both are
                // positive, the entry keeps its number but the child's page is returned.
                if (catalog.PageNumber <= 0 && child_page > 0)
                {
                    catalog.PageNumber = child_page;
                }
                else if (catalog.PageNumber > 0 && child_page <= 0)
                {
                    child_page = catalog.PageNumber;
                }
            }
            return child_page;
        }
    }
}
