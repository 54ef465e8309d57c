/*
 * Reads a wizard script from an embedded resource and builds a WizardCore from it in a single pass
 * over the characters. Only parentheses, commas, braces and double quotes drive the parser, and
 * other text outside quotes is skipped, so names and arguments have to sit inside parentheses.
 * Status records which block a root header opened, and SubStatus records whether the scan is
 * inside parentheses or a quoted string. Two stacks follow the brace nesting of pages and of
 * items, and each closed argument list becomes a page or item through LoadArgs, attached to the
 * core, a parent page or a parent item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Draverio.Wizard
{
    /// <summary>
    ///     WizardCore用のリーダーです
    /// </summary>
    public class WizardScriptReader : IDisposable
    {
        /// <summary>
        ///         この解釈器の状態
        /// </summary>
        private enum Status
        {
            /// <summary>ルート状態</summary>
            Root,
            /// <summary>WizardPage用状態</summary>
            WizardPage,
            /// <summary>WizardPageItem用状態</summary>
            WizardPageItem
        }

        /// <summary>
        ///         小分け状態
        /// </summary>
        private enum SubStatus
        {
            /// <summary>自由</summary>
            Free,
            /// <summary>丸括弧のディテール入力中</summary>
            Round,
            /// <summary>文字列中</summary>
            String,
            /// <summary>文字列終了中</summary>
            StringEnd,
        }

        /// <summary>スクリプトファイルの名前</summary>
        private string scriptname;

        /// <summary>
        ///     コンストラクタです
        /// </summary>
        /// <param name="_scriptname">スクリプトファイルの名前</param>
        public WizardScriptReader(string _scriptname)
        {
            this.scriptname = _scriptname;
        }

        /// <summary>
        ///         このクラスのメモリを解放
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        ///     スクリプトファイルの名前を取得
        /// </summary>
        public string ScriptName
        {
            get { return this.scriptname; }
        }

        /// <summary>
        ///         <see cref="WizardCore"/>を取得します
        /// </summary>
        /// <returns><see cref="WizardCore"/>のインスタンス</returns>
        public WizardCore Read()
        {
            var core = new WizardCore();
            // The script is an embedded resource under Draverio.Wizard.Scripts, so the name must
            // match the resource's file name exactly.
            var streams = System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream($"Draverio.Wizard.Scripts.{this.scriptname}");
            // If no resource has that name, GetManifestResourceStream returns null and the
            // StreamReader constructor throws ArgumentNullException.
            using (var reader = new StreamReader(streams)) {
                var text = reader.ReadToEnd();
                var status = Status.Root;
                var substatus = SubStatus.Free;
                // pagestack and itemstack hold the open parents, one entry for each unclosed brace
                // inside a block; an entry can be null when a brace follows no newly created page
                // or item.
                var pagestack = new List<WizardPage>();
                var itemstack = new List<WizardPageItem>();
                WizardPage page = null;
                WizardPageItem item = null;
                // stocks collects the arguments of the current parenthesised list, and stock is
                // the index where the next argument starts.
                var stocks = new List<string>();
                var stock = 0;
                for (var index = 0; index < text.Count(); index++) {
                    #region 同期

                    var c = text[index];
                    switch (c) {
                        case '(':
                            if (substatus != SubStatus.Free)
                                break;
                            // A new argument list begins: the first argument starts just after the
                            // parenthesis, and the previous list's arguments are dropped.
                            substatus = SubStatus.Round;
                            stock = index + 1;
                            stocks.Clear();
                            break;
                        case ')':
                        case ',':
                            if (substatus != SubStatus.Round && substatus != SubStatus.StringEnd)
                                break;
                            // After a quoted string its text is already stored, so only an
                            // unquoted argument is taken here, trimmed, passing stock and the
                            // position just before this delimiter to SafeSubE.
                            if (substatus != SubStatus.StringEnd) {
                                stocks.Add(text.SafeSubE(stock, index - 1).Trim());
                            }
                            substatus = SubStatus.Round;
                            stock = index + 1;
                            // A comma only starts the next argument; a closing parenthesis also
                            // ends the list and acts on it by status, and in Root status nothing
                            // is created, so the list is kept for the brace that follows.
                            if (c != ')')
                                break;
                            substatus = SubStatus.Free;
                            switch (status) {
                                case Status.WizardPage:
                                    var ppg = pagestack.LastOrDefault();
                                    // With no open parent page, the page is top-level and its ID
                                    // is its index in core.Pages; otherwise it becomes a child,
                                    // and its ID is its index among the parent's children.
                                    if (ppg == null) {
                                        page = new WizardPage(core);
                                        page.ID = core.Pages.Count();
                                        core.Pages.Add(page);
                                    }
                                    else {
                                        page = new WizardPage(ppg);
                                        page.ID = ppg.Children.Count();
                                        ppg.Children.Add(page);
                                    }
                                    page.LoadArgs(stocks);
                                    break;
                                case Status.WizardPageItem:
                                    var pitem = itemstack.LastOrDefault();
                                    // At the top of a WizardPageItem block, the list names a
                                    // target page rather than an item. stocks[0] is looked up
                                    // through core's indexer and becomes the page that later items
                                    // go to. If a second argument finds a page, that page is
                                    // passed to LoadItems on the target; for example, (Setup,
                                    // Base) makes Setup the target and calls its LoadItems with
                                    // Base.
                                    if (itemstack.Count() == 0) {
                                        item = null;
                                        if (stocks.Count() > 0) {
                                            page = (WizardPage)core[stocks[0]];
                                            if (stocks.Count() > 1) {
                                                var src = (WizardPage)core[stocks[1]];
                                                if (src != null) {
                                                    page?.LoadItems(src);
                                                }
                                            }
                                        }
                                    }
                                    else if (pitem == null) {
                                        // Inside the target page's brace the stack top is null, so
                                        // the item goes straight onto the page; under a deeper
                                        // brace a created item is on top, and the new item becomes
                                        // its child.
                                        item = new WizardPageItem(page);
                                        page.Items.Add(item);
                                    }
                                    else {
                                        item = new WizardPageItem(pitem);
                                        pitem.Children.Add(item);
                                    }
                                    // Selecting a target page creates no item, so LoadArgs is
                                    // skipped.
                                    if (item == null)
                                        break;
                                    item.LoadArgs(stocks);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case '{':
                            if (substatus != SubStatus.Free)
                                break;
                            switch (status) {
                                case Status.Root:
                                    // A root brace opens the block named by stocks[0], WizardPage
                                    // or WizardPageItem, and any other name leaves status at Root.
                                    // A second argument also sets core.Name; for example,
                                    // (WizardPage, Setup) { enters page mode and names the core
                                    // Setup.
                                    if (stocks.Count() <= 0)
                                        break;
                                    if (stocks[0].Equals("WizardPage"))
                                        status = Status.WizardPage;
                                    if (stocks[0].Equals("WizardPageItem"))
                                        status = Status.WizardPageItem;
                                    if (stocks.Count() <= 1)
                                        break;
                                    core.Name = stocks[1];
                                    break;
                                case Status.WizardPage:
                                    // Inside a block, a brace pushes the page just created, so
                                    // pages within the braces become its children; page is reset,
                                    // so a brace directly after another brace pushes null.
                                    pagestack.Add(page);
                                    page = null;
                                    break;
                                case Status.WizardPageItem:
                                    itemstack.Add(item);
                                    item = null;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case '}':
                            if (substatus != SubStatus.Free)
                                break;
                            switch (status) {
                                case Status.WizardPage:
                                    // A closing brace pops one parent; only when no parent is open
                                    // does it close the block itself and return to Root.
                                    if (pagestack.Count() > 0) {
                                        pagestack.RemoveAt(pagestack.Count() - 1);
                                        break;
                                    }
                                    status = Status.Root;
                                    break;
                                case Status.WizardPageItem:
                                    if (itemstack.Count() > 0) {
                                        itemstack.RemoveAt(itemstack.Count() - 1);
                                        break;
                                    }
                                    status = Status.Root;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case '\"':
                            // A quote preceded by & does not end the string and stays in its text
                            // together with the &. Quoted text is stored untrimmed, and the state
                            // moves to StringEnd so the next comma or parenthesis does not add it
                            // again.
                            if (substatus == SubStatus.String) {
                                if (index == 0 || text[index - 1] != '&') {
                                    stocks.Add(text.SafeSubE(stock, index - 1));
                                    substatus = SubStatus.StringEnd;
                                    stock = index + 1;
                                    break;
                                }
                            }
                            // A quote opens a string only inside parentheses; inside a string,
                            // parentheses, commas and braces are ignored because substatus is
                            // neither Free nor Round.
                            if (substatus == SubStatus.Round) {
                                substatus = SubStatus.String;
                                stock = index + 1;
                            }
                            break;
                    }

                    #endregion
                }
            }
            streams.Close();
            return core;
        }
    }
}
