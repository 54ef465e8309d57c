/*
 * A dialog-style control shows a list of GXW3CommentItem rows for an instance name and reports the
 * user's choice through the Yes and No events. Both events can come from the two buttons or from
 * the Return and Escape keys. The control only raises them; the host that subscribes decides what
 * confirming or cancelling means. InstName and Items are dependency properties whose static change
 * callbacks forward to empty virtual hooks that subclasses may override. When the grid becomes
 * visible it takes keyboard focus, and Title is read from the localized string table each time it
 * is requested.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.View.GXWorks3.Comments
{
    /// <summary>
    /// GXW3Commentor.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3Commentor : UserControl, IDialog
    {
        #region コンストラクタ

        #region ●GXW3Commentor()

        public GXW3Commentor()
        {
            // Builds the elements declared in XAML, including UI_DataGrid. It must run before any
            // member uses them.
            InitializeComponent();
        }

        #endregion

        #endregion

        #region プロパティ

        #region ●インスタンス名

        #region ▽インスタンス名

        /// <summary>
        /// インスタンス名に関する依存チェーンを提供します。
        /// </summary>
        /// 
        public static readonly DependencyProperty InstNameProperty = DependencyProperty.Register(
            "InstName",
            typeof(string),
            typeof(GXW3Commentor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_InstName)));


        /// <summary>
        /// インスタンス名を取得または設定します。
        /// </summary>
        /// <value>インスタンス名です。</value>
        /// 
        public string InstName
        {
            // Because InstName is backed by a dependency property, bindings and styles can set it.
            // Its default is null.
            get { return (string)GetValue(InstNameProperty); }
            set { SetValue(InstNameProperty, value); }
        }

        /// <summary>
        /// インスタンス名の変更時に発火されます。
        /// </summary>
        /// <param name="d">発火対象のインスタンスです。</param>
        /// <param name="e">発火引数です。</param>
        /// 
        private static void OnPropertyChanged_InstName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by every instance. It forwards only when the
            // changed object is a GXW3Commentor, and it hands the change arguments to the instance
            // hook.
            if (d is GXW3Commentor)
                (d as GXW3Commentor).OnInstNameChanged(e);
        }

        /// <summary>
        /// インスタンス名の変更イベントを発生させます。
        /// </summary>
        /// <param name="e">プロパティ変更時に発生されるイベント引数です。</param>
        /// 
        protected virtual void OnInstNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region ●アイテム群

        #region ▽アイテム群

        /// <summary>
        /// アイテム群に関する依存チェーンを提供します。
        /// </summary>
        /// 
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items",
            typeof(IList<GXW3CommentItem>),
            typeof(GXW3Commentor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Items)));


        /// <summary>
        /// アイテム群を取得または設定します。
        /// </summary>
        /// <value>アイテム群です。</value>
        /// 
        public IList<GXW3CommentItem> Items
        {
            // The property holds a reference to the caller's list and defaults to null. Editing a
            // comment changes an item in that list, not the property, so OnItemsChanged runs only
            // when a different list is assigned.
            get { return (IList<GXW3CommentItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// アイテム群の変更時に発火されます。
        /// </summary>
        /// <param name="d">発火対象のインスタンスです。</param>
        /// <param name="e">発火引数です。</param>
        /// 
        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This uses the same forwarding pattern as the InstName callback. Subclasses see list
            // replacement through OnItemsChanged.
            if (d is GXW3Commentor)
                (d as GXW3Commentor).OnItemsChanged(e);
        }

        /// <summary>
        /// アイテム群の変更イベントを発生させます。
        /// </summary>
        /// <param name="e">プロパティ変更時に発生されるイベント引数です。</param>
        /// 
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #endregion

        #region IDialog メンバ

        public object Title
        {
            // The key is looked up in App.LS on every read, so the title follows whatever that
            // table returns at that moment.
            get { return App.LS["Dialog.GXWorks3.Commentor"]; }
        }

        #endregion

        #region イベント

        #region ●完了

        #region ▽はい

        /// <summary>
        /// 「はい」ボタンがクリックされた段階で発生するイベントです。
        /// </summary>
        /// 
        public event RoutedEventHandler Yes;

        #endregion

        #region ▽いいえ

        /// <summary>
        /// 「いいえ」ボタンがクリックされた段階で発生するイベントです。
        /// </summary>
        /// 
        public event RoutedEventHandler No;

        #endregion

        #endregion

        #endregion

        #region イベントハンドラ

        #region ●完了操作

        #region ▽はい

        /// <summary>
        /// 関係インスタンスが 「はい」 ボタンのクリックイベントを通知します。
        /// </summary>
        /// <param name="sender">関係インスタンスが「はい」ボタンのクリックイベント通知する前の呼出元のコントロールです。</param>
        /// <param name="e">関係インスタンスが「はい」ボタンのクリックイベント通知する前のルーティング イベントデータです。</param>
        /// 
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised with this control as sender instead of the button. Subscribers
            // therefore see the dialog, while the original click arguments are passed through.
            if (this.Yes != null)
                this.Yes(this, e);
        }

        #endregion

        #region ▽いいえ

        /// <summary>
        /// 関係インスタンスが 「いいえ」 ボタンのクリックイベントを通知します。
        /// </summary>
        /// <param name="sender">関係インスタンスが「いいえ」ボタンのクリックイベント通知する前の呼出元のコントロールです。</param>
        /// <param name="e">関係インスタンスが「いいえ」ボタンのクリックイベント通知する前のルーティング イベントデータです。</param>
        /// 
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors the Yes path for the No button, with the same sender substitution.
            if (this.No != null)
                this.No(this, e);
        }

        #endregion

        #endregion

        #region ●表示制御

        #region ▽表示/非表示

        /// <summary>
        /// 表示状態の通知時に先頭位置にフォーカスを発生させます。
        /// </summary>
        /// <param name="sender">発生元</param>
        /// <param name="e">発生引数</param>
        /// 
        private void UI_DataGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler acts only on a hidden-to-visible transition, so hiding the grid never
            // moves focus. Both values can be cast to bool because IsVisible is a bool property.
            if ((bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                Keyboard.Focus(this.UI_DataGrid);
                // This call runs after keyboard focus has been given to the grid.
                this.UI_DataGrid.Select(1, 0);
            }
        }

        #endregion

        #endregion

        #region ●キー操作

        #region ▽キー操作の手続き

        /// <summary>
        /// Return キーで「はい」、Escape キーで「いいえ」のイベントを発生させます。
        /// </summary>
        /// <param name="e">
        /// 実行時の <see cref="Keyboard.KeyDownEvent"/> ルーティングイベント引数。
        /// </param>
        /// 
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // super.
            base.OnKeyDown(e);

            // The base handler runs first. Key presses that bubble up from child elements, such as
            // the grid, also arrive here unless a child marked them handled. Keys other than
            // Return and Escape are ignored, and the event is not marked handled here.
            switch (e.Key)
            {
                case Key.Return:
                    // The key arguments are passed as the RoutedEventArgs of the Yes event, so a
                    // subscriber can tell a key press from a button click by the argument type.
                    if (this.Yes != null)
                        this.Yes(this, e);
                    break;

                case Key.Escape:
                    // Escape raises No with the same sender and argument handling as the Return
                    // branch.
                    if (this.No != null)
                        this.No(this, e);
                    break;
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
