/*
 * Hosts a WizardCore as a dialog: it shows a page tree, tracks the current page and drives the
 * Prev, Next, Finish and Cancel buttons. Setting Core hooks the view to the core's page events,
 * rebuilds the tree and selects the first page. Setting Page asks the core whether the move is
 * allowed and reverts it if not. Finish and Cancel raise DialogYes or DialogNo, which the IDialog
 * events forward to whoever shows the dialog.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Common.Wizard;

namespace Draverio.Wizard
{
    /// <summary>
    ///     ウィザードビューです
    /// </summary>
    public partial class WizardView : UserControl, IDialog, IWizardView
    {
        /// <summary>
        ///     コンストラクタです
        /// </summary>
        public WizardView()
        {
            this.InitializeComponent();
        }

        /// <summary><see cref="Core"/>を取得または設定します</summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register(
                "Core",
                typeof(WizardCore),
                typeof(WizardView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary><see cref="Core"/>を取得します</summary>
        /// <param name="d"><see cref="DependencyObject"/>のインスタンス</param>
        /// <param name="e">発行イベント</param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WizardView)
                ((WizardView)d).OnCoreChanged(e);
        }

        /// <summary>
        ///         <see cref="Core"/>プロパティが変更されたとき呼び出されます
        /// </summary>
        /// <param name="e">発行イベント</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old core is unhooked before the new one is hooked, so a core removed from the
            // view neither points back to it nor triggers its tree updates.
            if (e.OldValue is WizardCore) {
                var core = (WizardCore)e.OldValue;
                core.View = null;
                core.PagePropertyChanged -= this.OnPagePropertyChanged;
            }
            if (e.NewValue is WizardCore) {
                var core = (WizardCore)e.NewValue;
                core.View = this;
                core.PagePropertyChanged += this.OnPagePropertyChanged;
            }
            this.TreeInit();
            // Page is set after the tree is rebuilt; a null core or an empty page list gives a
            // null page.
            this.Page = this.Core?.Pages?.FirstOrDefault();
        }

        /// <summary>
        ///     ウィザードのコアプロパティを取得または設定します
        /// </summary>
        /// <remarks>
        ///     このプロパティはDependancyPropertyです
        /// </remarks>
        public WizardCore Core {
            get { return ((WizardCore)this.GetValue(CoreProperty)); }
            set { this.SetValue(CoreProperty, value); }
        }
        IWizardCore IWizardView.Core { get { return this.Core; } }


        /// <summary><see cref="Page"/>を取得または設定します</summary>
        public static readonly DependencyProperty PageProperty
            = DependencyProperty.Register(
                "Page",
                typeof(WizardPage),
                typeof(WizardView),
                new PropertyMetadata(null, OnPropertyChanged_Page));

        /// <summary>
        ///     ウィザードの現在のページを取得または設定します
        /// </summary>
        public WizardPage Page {
            get { return ((WizardPage)this.GetValue(PageProperty)); }
            set { this.SetValue(PageProperty, value); }
        }

        /// <summary><see cref="Page"/>を取得します</summary>
        /// <param name="d"><see cref="DependencyObject"/>のインスタンス</param>
        /// <param name="e">発行イベント</param>
        private static void OnPropertyChanged_Page(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WizardView)
                ((WizardView)d).OnPageChanged(e);
        }

        /// <summary>
        ///         <see cref="Page"/>プロパティが変更されたとき呼び出されます
        /// </summary>
        /// <param name="e">発行イベント</param>
        protected virtual void OnPageChanged(DependencyPropertyChangedEventArgs e)
        {
            // Buttons are updated for the requested page first; if the move is refused, the revert
            // below runs this callback again for the old page and updates them once more.
            this.UpdateEnable();
            // ispageunchecked is set only around the revert, so restoring the old page is not
            // itself passed to CanGoto. With no core the nullable result is null, which counts as
            // allowed, since only false reverts.
            if (!this.ispageunchecked) {
                var old = (WizardPage)e.OldValue;
                var now = (WizardPage)e.NewValue;
                if (this.Core?.CanGoto(old, now) == false) {
                    this.ispageunchecked = true;
                    this.Page = old;
                    this.ispageunchecked = false;
                }
            }
        }
        /// <summary>
        ///         ページの検査変数
        /// </summary>
        private bool ispageunchecked;
        IWizardPage IWizardView.Page { get { return this.Page; } }

        /// <summary>
        ///     ウィザードのタイトルを取得します
        /// </summary>
        public object Title { get { return this.Core?.Title; } }


        /// <summary><see cref="DialogYes"/>をハンドルするイベント</summary>
        public event RoutedEventHandler DialogYes;
        /// <summary><see cref="DialogNo"/>をハンドルするイベント</summary>
        public event RoutedEventHandler DialogNo;
        event RoutedEventHandler IDialog.Yes { add { this.DialogYes += value; } remove { this.DialogYes -= value; } }
        event RoutedEventHandler IDialog.No { add { this.DialogNo += value; } remove { this.DialogNo -= value; } }

        /// <summary>
        ///         ツリーカテゴリを初期化します
        /// </summary>
        protected void TreeInit()
        {
            // The tree is frozen while its content is replaced and unfrozen after TreeUpdate has
            // put in the visible top-level pages.
            var core = this.UI_Tree.Core;
            this.UI_Tree.IsFreeze = true;
            core.Clear();

            if (this.Core != null) {
                foreach (var page in this.Core.Pages) {
                    core.Add(page);
                    // Each page's TreeCore is filled recursively, down through all of its
                    // descendants.
                    this.TreeInit(page);
                }
            }
            this.TreeUpdate();
            this.UI_Tree.IsFreeze = false;
        }

        /// <summary>
        ///         ツリーカテゴリを初期化します
        /// </summary>
        protected void TreeInit(WizardPage page)
        {
            var core = page.TreeCore;
            core.Clear();
            foreach (var child in page.Children) {
                core.Add(child);
                this.TreeInit(child);
            }
            this.TreeUpdate(page);
        }

        /// <summary>
        ///     ツリーカテゴリを更新します
        /// </summary>
        protected void TreeUpdate()
        {
            var core = this.UI_Tree.Core;
            core.Clear();

            if (this.Core != null) {
                foreach (var page in this.Core.Pages) {
                    // Hidden pages are left out of this list but stay in Core.Pages, so showing
                    // one again only needs this list rebuilt.
                    if (page.IsVisible)
                        core.Add(page.TreeCore);
                }
            }
        }

        /// <summary>
        ///     ツリーカテゴリを更新します
        /// </summary>
        protected void TreeUpdate(WizardPage page)
        {
            var core = page.TreeCore;
            // Page is read before the clear and written back after it, so the current page ends as
            // it was whatever happens to it in between; writing back an equal value raises no
            // change callback.
            var now = this.Page;
            core.Clear();
            foreach (var child in page.Children) {
                if (child.IsVisible)
                    core.Add(child.TreeCore);
            }
            this.Page = now;
        }

        /// <summary>
        ///         有効状態の更新です
        /// </summary>
        protected void UpdateEnable()
        {
            // Finish is enabled when the page after the next one does not exist or Next is
            // disabled. For example, if GetNext on A gives B and on B gives C, then on A Finish is
            // disabled, while on B and on C it is enabled. With no page, Prev and Next are
            // disabled and Finish is enabled.
            this.BN_Prev.IsEnabled = this.Page?.GetPrevious() != null;
            this.BN_Next.IsEnabled = this.Page?.GetNext() != null;
            this.BN_Finish.IsEnabled = this.Page?.GetNext()?.GetNext() == null || !this.BN_Next.IsEnabled;
            this.BN_Cancel.IsEnabled = true;
        }

        /// <summary>
        ///         終了が行われるとき呼び出されます
        /// </summary>
        public void Finish()
        {
            if (this.Core == null)
                return;
            // Without a core nothing happens; with one, the core can refuse to finish on the
            // current page.
            if (!this.Core.CanFinish(this.Page))
                return;
            this.DialogYes?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        ///         取消し処理が行われるとき呼び出されます
        /// </summary>
        public void Cancel()
        {
            // Unlike Finish, a missing core does not block cancelling.
            if (this.Core != null && !this.Core.CanCancel(this.Page))
                return;
            this.DialogNo?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        ///         ページが変更されたときそのことを伝えます
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">発行されたイベント</param>
        private void OnPagePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is WizardPage))
                return;
            var page = (WizardPage)sender;
            // Only IsVisible changes touch the tree: a top-level page rebuilds the root list, and
            // any other page rebuilds only its parent's list.
            if (e.Property == WizardPage.IsVisibleProperty) {
                if (page.Parent == null) {
                    this.TreeUpdate();
                    return;
                }
                this.TreeUpdate(page.Parent);
                return;
            }
        }


        /// <summary>
        ///     ウィザードページを戻します
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">引数</param>
        private void BN_Prev_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when there is no previous page; the move still passes through
            // OnPageChanged and can be reverted there.
            var prev = this.Page?.GetPrevious();
            if (prev == null)
                return;
            this.Page = prev;
        }

        /// <summary>
        ///     ウィザードページを進めます
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">引数</param>
        private void BN_Next_Click(object sender, RoutedEventArgs e)
        {
            var next = this.Page?.GetNext();
            if (next == null)
                return;
            this.Page = next;
        }

        /// <summary>
        ///         項目を終了します
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">引数</param>
        private void BN_Finish_Click(object sender, RoutedEventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        ///         項目を取消します
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">引数</param>
        private void BN_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Cancel();
        }
    }
}
