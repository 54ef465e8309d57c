/*
 * Holds the settings of a multiple-copy operation as dependency properties so XAML controls can
 * bind to them: the object list, copy counts and margins on two axes, and whether and how copies
 * get changed addresses. Every change callback forwards to a protected virtual hook, and only the
 * IsAddressChanged hook does work here, showing or hiding the direction and delta controls. The
 * Yes and No buttons just raise the matching event with this dialog as sender, leaving the chosen
 * values in the properties.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVMultiCopyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UDVMultiCopyDialog : UserControl, IDialog
    {
        /// <summary>
        /// The default list given to PropertyMetadata is one instance shared by every dialog that
        /// never assigns Copieds, so items added to it through one dialog show in all of them;
        /// assigning Copieds gives a dialog its own list.
        /// </summary>
        public static readonly DependencyProperty CopiedsProperty =
            DependencyProperty.Register("Copieds", typeof(IList<IUDVObject>), typeof(UDVMultiCopyDialog), new PropertyMetadata(new List<IUDVObject>(), new PropertyChangedCallback(OnPropertyChanged_Copieds)));
        /// <summary>
        /// IsZipped defaults to false and IsSpanned to true; both are plain switches whose change
        /// hooks are empty here.
        /// </summary>
        public static readonly DependencyProperty IsZippedProperty =
            DependencyProperty.Register("IsZipped", typeof(bool), typeof(UDVMultiCopyDialog), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsZipped)));
        public static readonly DependencyProperty IsSpannedProperty =
            DependencyProperty.Register("IsSpanned", typeof(bool), typeof(UDVMultiCopyDialog), new PropertyMetadata(true, new PropertyChangedCallback(OnPropertyChanged_IsSpanned)));
        /// <summary>
        /// The counts and margins default to 3 copies and 10 units per axis and are stored as set,
        /// with no range check in this class, so zero or negative values pass through unchanged.
        /// </summary>
        public static readonly DependencyProperty NumberXProperty =
            DependencyProperty.Register("NumberX", typeof(int), typeof(UDVMultiCopyDialog), new PropertyMetadata(3, new PropertyChangedCallback(OnPropertyChanged_NumberX)));
        public static readonly DependencyProperty MarginXProperty =
            DependencyProperty.Register("MarginX", typeof(int), typeof(UDVMultiCopyDialog), new PropertyMetadata(10, new PropertyChangedCallback(OnPropertyChanged_MarginX)));
        public static readonly DependencyProperty NumberYProperty =
            DependencyProperty.Register("NumberY", typeof(int), typeof(UDVMultiCopyDialog), new PropertyMetadata(3, new PropertyChangedCallback(OnPropertyChanged_NumberY)));
        public static readonly DependencyProperty MarginYProperty =
            DependencyProperty.Register("MarginY", typeof(int), typeof(UDVMultiCopyDialog), new PropertyMetadata(10, new PropertyChangedCallback(OnPropertyChanged_MarginY)));
        /// <summary>
        /// Defaults to false, and since WPF calls the callback only on an actual change, the first
        /// visibility of the direction and delta controls comes from the XAML until this property
        /// is first set to true.
        /// </summary>
        public static readonly DependencyProperty IsAddressChangedProperty =
            DependencyProperty.Register("IsAddressChanged", typeof(bool), typeof(UDVMultiCopyDialog), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsAddressChanged)));
        /// <summary>
        /// IsShowAddressChanged is a separate flag from IsAddressChanged; its change hook does
        /// nothing here.
        /// </summary>
        public static readonly DependencyProperty IsShowAddressChangedProperty =
            DependencyProperty.Register("IsShowAddressChanged", typeof(bool), typeof(UDVMultiCopyDialog), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsShowAddressChanged)));
        /// <summary>
        /// IsChangeRightFirst and IsChangeDownFirst are two independent flags with defaults true
        /// and false; nothing in this class keeps them opposite.
        /// </summary>
        public static readonly DependencyProperty IsChangeRightFirstProperty =
            DependencyProperty.Register("IsChangeRightFirst", typeof(bool), typeof(UDVMultiCopyDialog), new PropertyMetadata(true, new PropertyChangedCallback(OnPropertyChanged_IsChangeRightFirst)));
        public static readonly DependencyProperty IsChangeDownFirstProperty =
            DependencyProperty.Register("IsChangeDownFirst", typeof(bool), typeof(UDVMultiCopyDialog), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsChangeDownFirst)));
        /// <summary>
        /// ChangeDelta defaults to 1 and, like the other values, has no side effect when changed.
        /// </summary>
        public static readonly DependencyProperty ChangeDeltaProperty =
            DependencyProperty.Register("ChangeDelta", typeof(int), typeof(UDVMultiCopyDialog), new PropertyMetadata(1, new PropertyChangedCallback(OnPropertyChanged_ChangeDelta)));

        public UDVMultiCopyDialog()
        {
            // InitializeComponent builds the XAML tree; named elements such as SP_ChangeDelta and
            // GD_ChangeDirection, which the IsAddressChanged hook touches, are null until it has
            // run.
            InitializeComponent();
        }

        public IList<IUDVObject> Copieds
        {
            // The CLR wrappers only call GetValue and SetValue; WPF bindings set the dependency
            // property directly and skip these accessors, so logic placed here would not run for
            // bound changes.
            get { return (IList<IUDVObject>)GetValue(CopiedsProperty); }
            set { SetValue(CopiedsProperty, value); }
        }
        private static void OnPropertyChanged_Copieds(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each static callback is the entry point WPF calls for its property; it checks the
            // owner type and forwards to the instance hook, so a derived class reacts by
            // overriding the hook rather than registering the property again.
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnCopiedsChanged(e);
        }
        protected virtual void OnCopiedsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsZipped
        {
            get { return (bool)GetValue(IsZippedProperty); }
            set { SetValue(IsZippedProperty, value); }
        }
        private static void OnPropertyChanged_IsZipped(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnIsZippedChanged(e);
        }
        protected virtual void OnIsZippedChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public bool IsSpanned
        {
            get { return (bool)GetValue(IsSpannedProperty); }
            set { SetValue(IsSpannedProperty, value); }
        }
        private static void OnPropertyChanged_IsSpanned(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnIsSpannedChanged(e);
        }
        protected virtual void OnIsSpannedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public int NumberX
        {
            get { return (int)GetValue(NumberXProperty); }
            set { SetValue(NumberXProperty, value); }
        }
        private static void OnPropertyChanged_NumberX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnNumberXChanged(e);
        }
        protected virtual void OnNumberXChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public int MarginX
        {
            get { return (int)GetValue(MarginXProperty); }
            set { SetValue(MarginXProperty, value); }
        }
        private static void OnPropertyChanged_MarginX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnMarginXChanged(e);
        }
        protected virtual void OnMarginXChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public int NumberY
        {
            get { return (int)GetValue(NumberYProperty); }
            set { SetValue(NumberYProperty, value); }
        }
        private static void OnPropertyChanged_NumberY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnNumberYChanged(e);
        }
        protected virtual void OnNumberYChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public int MarginY
        {
            get { return (int)GetValue(MarginYProperty); }
            set { SetValue(MarginYProperty, value); }
        }
        private static void OnPropertyChanged_MarginY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnMarginYChanged(e);
        }
        protected virtual void OnMarginYChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsAddressChanged
        {
            get { return (bool)GetValue(IsAddressChangedProperty); }
            set { SetValue(IsAddressChangedProperty, value); }
        }
        private static void OnPropertyChanged_IsAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnIsAddressChangedChanged(e);
        }
        protected virtual void OnIsAddressChangedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Hidden rather than Collapsed keeps the two controls' layout space, so the dialog
            // does not change size when the option is toggled.
            this.GD_ChangeDirection.Visibility = this.SP_ChangeDelta.Visibility = this.IsAddressChanged ? Visibility.Visible : Visibility.Hidden;
        }

        public bool IsShowAddressChanged
        {
            get { return (bool)GetValue(IsShowAddressChangedProperty); }
            set { SetValue(IsShowAddressChangedProperty, value); }
        }
        private static void OnPropertyChanged_IsShowAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnIsShowAddressChangedChanged(e);
        }
        protected virtual void OnIsShowAddressChangedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsChangeRightFirst
        {
            get { return (bool)GetValue(IsChangeRightFirstProperty); }
            set { SetValue(IsChangeRightFirstProperty, value); }
        }
        private static void OnPropertyChanged_IsChangeRightFirst(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnIsChangeRightFirstChanged(e);
        }
        protected virtual void OnIsChangeRightFirstChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsChangeDownFirst
        {
            get { return (bool)GetValue(IsChangeDownFirstProperty); }
            set { SetValue(IsChangeDownFirstProperty, value); }
        }
        private static void OnPropertyChanged_IsChangeDownFirst(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnIsChangeDownFirstChanged(e);
        }
        protected virtual void OnIsChangeDownFirstChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public int ChangeDelta
        {
            get { return (int)GetValue(ChangeDeltaProperty); }
            set { SetValue(ChangeDeltaProperty, value); }
        }
        private static void OnPropertyChanged_ChangeDelta(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMultiCopyDialog) ((UDVMultiCopyDialog)d).OnChangeDeltaChanged(e);
        }
        protected virtual void OnChangeDeltaChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public object Title
        {
            // The localized text under UDV.Dialogs.MultiCopy is looked up on each read rather than
            // stored.
            get { return App.LS["UDV.Dialogs.MultiCopy"]; }
        }

        /// <summary>
        /// Both events are raised with this dialog as sender and the button's routed args, so a
        /// handler can cast the sender back to read the chosen settings.
        /// </summary>
        public event System.Windows.RoutedEventHandler Yes;
        public event System.Windows.RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Yes only raises the event; nothing is validated or copied, so the property values at
            // that moment are the result.
            if (Yes != null) Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // No likewise just raises its event; the properties keep whatever was entered.
            if (No != null) No(this, e);
        }
    }
}
