/*
 * Holds the values of a dialog for creating a net label as dependency properties that markup can
 * bind to: label, address and comment strings, plus a list of tables and the selected table. Each
 * property's static change callback forwards to a protected virtual hook on the instance. Only the
 * TableList hook does work: it selects the list's first entry whenever a new list is assigned.
 * RecordCurrent copies the three strings into private fields that the Old* properties expose, and
 * the Yes and No button clicks are re-raised as the dialog's own Yes and No events.
 */
using Draverio.Common;
using Draverio.Common.Mains.ValLists.ValElems;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders {
    public partial class LadNetLabelCreateDialog : UserControl, Draverio.Common.Dialogs.IDialog {
        /// <summary>
        /// Written only by RecordCurrent, so these stay null until it is first called, even though
        /// the live properties default to string.Empty.
        /// </summary>
        private string oldlabel;
        private string oldaddress;
        private string oldcomment;
        /// <summary>Labelプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(LadNetLabelCreateDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Label));
        /// <summary>Addressプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(nameof(Address), typeof(string), typeof(LadNetLabelCreateDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Address));
        /// <summary>Commentプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty CommentProperty =
            DependencyProperty.Register(nameof(Comment), typeof(string), typeof(LadNetLabelCreateDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Comment));
        /// <summary>TableListプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty TableListProperty =
            DependencyProperty.Register(nameof(TableList), typeof(IList<IValElemTabItem>), typeof(LadNetLabelCreateDialog),
                new PropertyMetadata(new List<IValElemTabItem>(), OnPropertyChanged_TableList));
        /// <summary>SelectedTableプロパティが依存関係プロパティ</summary>
        public static readonly DependencyProperty SelectedTableProperty =
            DependencyProperty.Register(nameof(SelectedTable), typeof(IValElemTabItem), typeof(LadNetLabelCreateDialog),
                new PropertyMetadata(null, OnPropertyChanged_SelectedTable));

        /// <summary>
        /// InitializeComponent builds the element tree from the markup, so it must run before
        /// anything touches the control's named elements.
        /// </summary>
        public LadNetLabelCreateDialog() {
            InitializeComponent();
        }

        /// <summary>Labelプロパティ</summary>
        public string Label {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>LabelプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_Label(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Metadata callbacks are static, so this one finds the instance and calls its virtual
            // hook; a derived class overrides OnLabelChanged instead of registering the property
            // again.
            if (d is LadNetLabelCreateDialog dialog) dialog.OnLabelChanged(e);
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
            if (d is LadNetLabelCreateDialog dialog) dialog.OnAddressChanged(e);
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
            if (d is LadNetLabelCreateDialog dialog) dialog.OnCommentChanged(e);
        }
        /// <summary>CommentプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>TableListプロパティ</summary>
        public IList<IValElemTabItem> TableList {
            // When nothing has been assigned, this returns the default List from the static
            // metadata, which is one instance shared by every dialog of this type.
            get { return (IList<IValElemTabItem>)GetValue(TableListProperty); }
            set { SetValue(TableListProperty, value); }
        }
        /// <summary>TableListプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_TableList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog dialog) dialog.OnTableListChanged(e);
        }
        /// <summary>TableListプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected virtual void OnTableListChanged(DependencyPropertyChangedEventArgs e) {
            // Runs only when a different list object is assigned, not when items are added to the
            // current one. FirstOrDefault picks the first table, or null for an empty list, and
            // would throw on a null TableList. The default list never passes through here, so
            // SelectedTable stays null until TableList is set.
            SelectedTable = TableList.FirstOrDefault();
        }
        /// <summary>SelectedTableプロパティ</summary>
        public IValElemTabItem SelectedTable {
            get { return (IValElemTabItem)GetValue(SelectedTableProperty); }
            set { SetValue(SelectedTableProperty, value); }
        }
        /// <summary>SelectedTableプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_SelectedTable(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadNetLabelCreateDialog dialog) dialog.OnSelectedTableChanged(e);
        }
        /// <summary>SelectedTableプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected virtual void OnSelectedTableChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>ウィンドウタイトル</summary>
        public object Title => App.LS["Dialog.LadNetLabel.Create"];

        /// <summary>
        /// These return what RecordCurrent captured, not the live values, so they can be compared
        /// with Label, Address and Comment after editing.
        /// </summary>
        public string OldLabel => oldlabel;
        public string OldAddress => oldaddress;
        public string OldComment => oldcomment;

        /// <summary>現在の値を記録</summary>
        public void RecordCurrent() {
            // All three values are captured in one call so they describe the same moment; later
            // edits to the properties leave the copies unchanged.
            this.oldlabel = Label;
            this.oldaddress = Address;
            this.oldcomment = Comment;
        }
        /// <summary>Yesボタンイベント</summary>
        public event RoutedEventHandler Yes;
        /// <summary>Noボタンイベント</summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// Re-raises the click with the dialog as sender instead of the button and passes the
        /// routed args through; with no subscriber the click does nothing.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e) => Yes?.Invoke(this, e);
        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);
    }
}
