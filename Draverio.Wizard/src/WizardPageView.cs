/*
 * Shows one wizard page as a vertical stack with one item view for each item of the Page property.
 * Each change of Page goes through the dependency property callback to Initialize. Initialize
 * disposes the views built for the previous page and builds new ones, so the views list and
 * Children hold the same views in the same order.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Wizard
{
    /// <summary>
    ///     ウィザードのページビューです
    /// </summary>
    public class WizardPageView : StackPanel
    {
        /// <summary>
        ///         PageItemViewの一覧です
        /// </summary>
        private List<WizardPageItemView> views;

        /// <summary>
        ///     コンストラクタです
        /// </summary>
        public WizardPageView()
        {
            // Keeps the item views built by the last Initialize so they can be handed to
            // WizardPageItemView.Dispose when the page changes.
            this.views = new List<WizardPageItemView>();
        }

        /// <summary><see cref="Page"/>を取得または設定します</summary>
        public static readonly DependencyProperty PageProperty
            = DependencyProperty.Register(
                "Page",
                typeof(WizardPage),
                typeof(WizardPageView),
                new PropertyMetadata(null, OnPropertyChanged_Page));

        /// <summary>
        ///     ページを取得または設定します
        ///     ページが変更されると、子を更新します
        /// </summary>
        /// <remarks>
        ///     このプロパティは DependancyProperty です
        /// </remarks>
        public WizardPage Page {
            get { return ((WizardPage)this.GetValue(PageProperty)); }
            set { this.SetValue(PageProperty, value); }
        }

        /// <summary>
        ///     ページが変更されるとき、
        ///     それを解釈してOnPageChangedに渡します
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <remarks>
        ///     この関数はstatic です
        /// </remarks>
        private static void OnPropertyChanged_Page(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The registered callback is static and shared by all instances, so it forwards to the
            // instance whose Page changed.
            if (d is WizardPageView)
                ((WizardPageView)d).OnPageChanged(e);
        }

        /// <summary>
        ///     ページが変更されるとき呼び出される
        /// </summary>
        /// <param name="e"></param>
        protected void OnPageChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Initialize();
        }

        /// <summary>
        ///     表示を初期化します
        /// </summary>
        protected void Initialize()
        {
            this.Orientation = System.Windows.Controls.Orientation.Vertical;
            // Children is cleared before the old views are disposed, and views is emptied
            // afterwards, so no disposed view stays in the panel or in the list.
            this.Children.Clear();
            foreach (var view in this.views)
                WizardPageItemView.Dispose(view);
            this.views.Clear();
            // A null page leaves the panel empty.
            if (this.Page == null)
                return;
            foreach (var item in this.Page.Items) {
                var view = WizardPageItemView.Create();
                view.PageItem = item;
                this.views.Add(view);
                this.Children.Add(view);
            }
        }
    }
}
