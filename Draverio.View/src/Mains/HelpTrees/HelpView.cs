/*
 * Shows help documents in a markdown view (UI_MarkDown) next to a catalog tree (HelpViewTree),
 * which is built when IsFloating turns true. InitializeHelp loads a macro CSV into MMDMacro.Map,
 * parses the catalog markdown, and turns its hyperlinks into a HelpTreeItem hierarchy. The UI
 * language decides whether the Documents or the Documents_Eng folder is used. Tree double-clicks
 * and clicked links both go through OpenUrl, which assigns .md targets to Url and passes anything
 * else to the operating system shell.
 */
namespace Draverio.View.Mains.HelpTrees
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Microsoft.Win32;
    using Draverio.Common;
    using Draverio.Common.IO;
    using Draverio.Common.Mains.HelpTrees;
    using Draverio.Common.Langs;
    using Draverio.Common.UI.TreeViews;
    using Draverio.MarkDown;
    using Draverio.MarkDown.Core;

    /// <summary>
    /// 帮助文档View
    /// </summary>
    public partial class HelpView : System.Windows.Controls.UserControl
    {
        #region 绑定属性：Url : string
        /// <summary>
        /// 绑定属性：Url
        /// </summary>
        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.Register(nameof(Url), typeof(string), typeof(HelpView), new PropertyMetadata(null, OnPropertyChanged_Url));

        /// <summary>
        /// 属性：Url
        /// </summary>
        public string Url
        {
            get { return (string)this.GetValue(HelpView.UrlProperty); }
            set { this.SetValue(HelpView.UrlProperty, value); }
        }

        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Url(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callbacks forward to the instance's virtual handler so that derived views can
            // react.
            if (d is HelpView)
                ((HelpView)d).OnUrlChanged(e);
        }

        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnUrlChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region 绑定属性：IsFloating : bool
        /// <summary>
        /// 绑定属性：IsFloating
        /// </summary>
        public static readonly DependencyProperty IsFloatingProperty =
            DependencyProperty.Register(nameof(IsFloating), typeof(bool), typeof(HelpView), new PropertyMetadata(false, OnPropertyChanged_IsFloating));

        /// <summary>
        /// 属性：IsFloating
        /// </summary>
        public bool IsFloating
        {
            get { return (bool)this.GetValue(HelpView.IsFloatingProperty); }
            set { this.SetValue(HelpView.IsFloatingProperty, value); }
        }

        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsFloating(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpView)
                ((HelpView)d).OnIsFloatingChanged(e);
        }

        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsFloatingChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.IsFloating)
            {
                this.HelpViewTree.Visibility = Visibility.Visible;
                // Each switch to floating reloads the macros and rebuilds the catalog tree through
                // InitializeHelp.
                this.InitializeHelp();
            }
            else
            {
                this.HelpViewTree.Visibility = Visibility.Collapsed;
                this.HelpViewTree = null;
            }
        }
        #endregion

        #region 绑定属性：Provider : IMMarkDownProvider
        /// <summary>
        /// 绑定属性：Provider
        /// </summary>
        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register(nameof(Provider), typeof(IMMarkDownProvider), typeof(HelpView), new PropertyMetadata(null, OnPropertyChanged_Provider));

        /// <summary>
        /// 属性：Provider
        /// </summary>
        public IMMarkDownProvider Provider
        {
            get { return (IMMarkDownProvider)this.GetValue(HelpView.ProviderProperty); }
            set { this.SetValue(HelpView.ProviderProperty, value); }
        }

        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Provider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HelpView)
                ((HelpView)d).OnProviderChanged(e);
        }

        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnProviderChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public HelpView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 链接地址
        /// </summary>
        /// <param name="url"></param>
        public void OpenUrl(string url)
        {
            // A null or empty url is ignored.
            if (string.IsNullOrEmpty(url))
                return;

            // Markdown targets are matched case-insensitively, so both .md and .MD end up in Url
            // rather than in the shell.
            if (url.EndsWith(".md", StringComparison.CurrentCultureIgnoreCase))
            {
                this.Url = url;
                return;
            }

            // Any other target, such as a web link or a non-markdown file, is opened by the
            // shell's associated program. Process.Start throws if no program is associated, and
            // nothing catches that here.
            System.Diagnostics.Process p = null;
            p = new System.Diagnostics.Process();
            p.StartInfo.FileName = url;
            p.StartInfo.UseShellExecute = true;    //使用操作系统shell打开链接
            p.Start();//启动程序
        }

        /// <summary>
        /// 查找文本
        /// </summary>
        /// <param name="findtext"></param>
        public void FindStart(string findtext)
        {
            FindStartInfo info = new FindStartInfo(findtext);
            this.UI_MarkDown.FindStart(info);
        }

        /// <summary>
        /// 初始化帮助系统
        /// </summary>
        public void InitializeHelp()
        {
            string file = string.Format("{0}/Documents/MacroMap.csv", Common.App.Path);
            string file_catalog = string.Format("{0}/Documents/Catalog.md", Common.App.Path);
            // When Common.App.LS.Lang is not LangSystem.CHINESE, both files come from
            // Documents_Eng instead of Documents. The paths use forward slashes under
            // Common.App.Path.
            if (Common.App.LS.Lang != LangSystem.CHINESE)
            {
                file = string.Format("{0}/Documents_Eng/MacroMap.csv", Common.App.Path);
                file_catalog = string.Format("{0}/Documents_Eng/Catalog.md", Common.App.Path);
            }

            // 读取宏信息
            using (CsvReader macroin = new CsvReader(file))
            {
                // Fields are read in pairs as key and value. An empty key is skipped, and an
                // existing key keeps its first value, so calling this again never overwrites or
                // duplicates entries in the shared MMDMacro.Map.
                while (!macroin.EndOfStream)
                {
                    string key = macroin.Read();
                    string value = macroin.Read();
                    if (string.IsNullOrEmpty(key))
                        continue;
                    if (!MMDMacro.Map.ContainsKey(key))
                        MMDMacro.Map.Add(key, value);
                }
            }

            // 读取目录信息
            using (MMDTranslator translator = new MMDTranslator(file_catalog, null))
            {
                MMDParagraph results = translator.Translate();

                var tree = new HelpTreeItem(null);
                tree.IsFloating = true;

                // parent is the item that new entries attach to. parents maps each created item's
                // Path to that item, so a later section can find its parent by path.
                var parent = tree;
                var parents = new Dictionary<string, HelpTreeItem>();

                tree.E = Enum_HelpTreeItem.Folder;
                tree.Name = "Root";

                foreach (var result in results.Items)
                {
                    // A text line at the top level becomes a page under the current parent, which
                    // is the root until a section changes it.
                    if (result is MMDTextLine)
                    {
                        var l = (MMDTextLine)result;

                        var hi = this.CreateHelpTreeItem(l, parent);
                        if (hi != null)
                            hi.IsFloating = true;
                        if (hi != null && !string.IsNullOrEmpty(hi.Path) && !parents.ContainsKey(hi.Path))
                            parents.Add(hi.Path, hi);
                    }
                    else if (result is MMDParagraph)
                    {
                        var p = (MMDParagraph)result;
                        // A paragraph whose last item is also a paragraph is read as a section.
                        // Its first item must be a text line giving a Path, for example
                        // Root.Basics, and the inner paragraph holds that section's entries. A
                        // heading of end stops the whole catalog. An unknown path makes
                        // TryGetValue set parent to null, and whatever parent is chosen stays in
                        // effect for all later items.
                        if (p.Items.LastOrDefault() is MMDParagraph)
                        {
                            var l = (MMDTextLine)p.Items.FirstOrDefault();

                            var pnew = (MMDParagraph)p.Items.LastOrDefault();

                            if (l.GetFullText().Equals("end"))
                                break;
                            parents.TryGetValue(l.GetFullText(), out parent);
                            p = pnew;
                        }

                        foreach (var r in p.Items)
                        {
                            if (r is MMDTextLine)
                            {
                                var l = (MMDTextLine)r;
                                // Lines whose Capital is above zero are skipped, so they never
                                // become entries.
                                if (l.Capital > 0)
                                    continue;
                                var hi = this.CreateHelpTreeItem(l, parent);
                                if (hi != null)
                                    hi.IsFloating = true;
                                // Only the first item with a given path is registered, so a later
                                // section naming that path attaches its entries to that first
                                // item.
                                if (hi != null && !string.IsNullOrEmpty(hi.Path) && !parents.ContainsKey(hi.Path))
                                    parents.Add(hi.Path, hi);
                            }
                        }
                    }
                }


                // The tree is handed to the view only after the whole catalog has been parsed.
                this.HelpViewTree.Tree = tree;
            }
        }

        /// <summary>
        /// 创建帮助目录单元
        /// </summary>
        /// <param name="textline"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        protected HelpTreeItem CreateHelpTreeItem(MMDTextLine textline, HelpTreeItem parent)
        {
            MMDHyperlink hyperlink = null;
            // Follows the chain of first runs down from the line and keeps the last hyperlink met,
            // so a link wrapped in other runs still counts. A line with no hyperlink returns null
            // and adds nothing.
            while (textline != null)
            {
                if (textline is MMDHyperlink)
                    hyperlink = (MMDHyperlink)textline;
                textline = (MMDTextLine)textline.Runs.FirstOrDefault();
            }

            if (hyperlink == null)
                return null;

            var result = new HelpTreeItem(parent);
            result.E = Enum_HelpTreeItem.Page;
            result.Name = hyperlink.GetFullText();
            // The link target is placed under the language's documents folder. For example,
            // intro.md becomes Common.App.Path followed by /Documents/intro.md.
            result.Filename = string.Format("{0}/Documents/{1}", Common.App.Path, hyperlink.Url);
            if (Common.App.LS.Lang != LangSystem.CHINESE)
                result.Filename = string.Format("{0}/Documents_Eng/{1}", Common.App.Path, hyperlink.Url);

            if (parent != null)
            {
                // Adding a child turns the parent into a folder, so any entry becomes a folder
                // once an item is placed under it.
                parent.E = Enum_HelpTreeItem.Folder;
                parent.Children.Add(result);
            }
            return result;
        }

        /// <summary>
        /// 超链接点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MMarkDown_Hyperlinked(object sender, MarkDownHyperlinkedEventArgs e)
        {
            var url = e.Core.Url;

            // This check is case-sensitive, so a .MD link goes to the else branch. OpenUrl still
            // treats it as markdown there.
            if (url.EndsWith(".md"))
            {
                if (!this.IsFloating)
                {
                    Common.App.MW.MainTab.Help_Enter(url);
                }
                else
                {
                    // In floating mode, a link that is not an existing file path is resolved
                    // against the current document's folder. For example, Url .../Documents/a.md
                    // with the link b.md gives .../Documents/b.md.
                    var src = System.IO.Path.GetDirectoryName(this.Url);
                    if (!System.IO.File.Exists(url))
                        url = System.IO.Path.Combine(src, url);
                    this.OpenUrl(url);
                }
            }
            else
            {
                this.OpenUrl(url);
            }
        }

        /// <summary>
        /// 目录树双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpViewTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is HelpTree))
                return;

            try
            {
                var helptree = (HelpTree)sender;
                // Reads the selected node of the normal tree, or of the search result tree when
                // IsFound is set. Any exception, such as from node data that is not a HelpTreeItem
                // or from OpenUrl, is swallowed by the empty catch.
                var item = (HelpTreeItem)(helptree.Tree).View.Root.SelectedItem?.Data;
                if (helptree.IsFound)
                    item = (HelpTreeItem)(helptree.FindTree).View.Root.SelectedItem?.Data;

                if (item != null)
                {
                    // Filename was built as a full path by CreateHelpTreeItem. The Root item's
                    // Filename is empty, so OpenUrl ignores it.
                    this.OpenUrl(item.Filename);
                    return;
                }
            }
            catch { }
        }
    }
}
