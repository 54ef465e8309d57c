/*
 * Holds the label, address and comment of a net label being edited as bindable dependency
 * properties, built like the create dialog but without the table list. Each static change callback
 * forwards to an empty protected virtual hook. RecordCurrent snapshots the three strings for the
 * Old* properties, and the Yes and No button clicks are re-raised as the dialog's own events.
 */
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders {
    public partial class LadNetLabelEditDialog : UserControl, Draverio.Common.Dialogs.IDialog {
        /// <summary>
        /// Written only by RecordCurrent, so these are null until it runs, while the live
        /// properties start as string.Empty.
        /// </summary>
        private string oldlabel;
        private string oldaddress;
        private string oldcomment;
        /// <summary>Labelプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(LadNetLabelEditDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Label));
        /// <summary>Addressプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(nameof(Address), typeof(string), typeof(LadNetLabelEditDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Address));
        /// <summary>Commentプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty CommentProperty =
            DependencyProperty.Register(nameof(Comment), typeof(string), typeof(LadNetLabelEditDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Comment));

        public LadNetLabelEditDialog() {
            InitializeComponent();
        }

        /// <summary>Labelプロパティ</summary>
        public string Label {
            // With nothing set, the getter yields the registered default, string.Empty; null can
            // still be assigned explicitly and is then returned as null.
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>LabelプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_Label(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // The callback is static, so it finds the instance and calls its overridable hook; the
            // pattern check ignores objects of any other type.
            if (d is LadNetLabelEditDialog dialog) dialog.OnLabelChanged(e);
        }
        /// <summary>LabelプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected virtual void OnLabelChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>Addressプロパティ</summary>
        public string Address {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }
        /// <summary>AddressプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_Address(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelEditDialog dialog) dialog.OnAddressChanged(e);
        }
        /// <summary>AddressプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected virtual void OnAddressChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>Commentプロパティ</summary>
        public string Comment {
            get { return (string)GetValue(CommentProperty); }
            set { SetValue(CommentProperty, value); }
        }
        /// <summary>CommentプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_Comment(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelEditDialog dialog) dialog.OnCommentChanged(e);
        }
        /// <summary>CommentプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>ウィンドウタイトル</summary>
        public object Title => App.LS["Dialog.LadNetLabel.Edit"];

        /// <summary>
        /// These expose the snapshot from the last RecordCurrent call, which stays fixed while
        /// Label, Address and Comment are edited.
        /// </summary>
        public string OldLabel => oldlabel;
        public string OldAddress => oldaddress;
        public string OldComment => oldcomment;

        /// <summary>現在の値を記録</summary>
        public void RecordCurrent() {
            // Copies all three values in one step so the snapshot is consistent; a second call
            // overwrites the previous snapshot.
            this.oldlabel = Label;
            this.oldaddress = Address;
            this.oldcomment = Comment;
        }
        /// <summary>Yesボタンイベント</summary>
        public event RoutedEventHandler Yes;
        /// <summary>Noボタンイベント</summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// Passes the dialog itself as sender, so subscribers can read Label, Address and Comment
        /// from it; if nothing has subscribed, the click is ignored.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e) => Yes?.Invoke(this, e);
        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);
    }
}
