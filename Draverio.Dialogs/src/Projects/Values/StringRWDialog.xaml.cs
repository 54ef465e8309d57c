/*
 * Shows a string held in an IValStore in a dialog and lets the user answer Yes or No. Setting
 * Store builds a fresh StringRWItem and clears the shown text. While the control is visible it is
 * registered in App.VS.MonitorViewports and exposes that item through Visibles. Each NoticeChange
 * decodes the item's data and pushes Text and CanEnsure onto the UI thread. Once a decode has
 * found the string's end, later notices are ignored until Store changes again.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Values
{
    /// <summary>
    /// StringRWDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class StringRWDialog : UserControl, IMonitorViewport, IDialog
    {
        /// <summary>
        /// The single element handed out through Visibles; null while Store is null.
        /// </summary>
        private StringRWItem item;
        /// <summary>
        /// Set once a decode found the terminating zero byte; makes NoticeChange return early until
        /// OnStoreChanged clears it.
        /// </summary>
        private bool last_catchend = false;

        public StringRWDialog()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty StoreProperty =
            DependencyProperty.Register("Store",
                typeof(IValStore),
                typeof(StringRWDialog),
                new PropertyMetadata(null,
                    new PropertyChangedCallback(OnPropertyChanged_Store)));

        public IValStore Store
        {
            get { return (IValStore)GetValue(StoreProperty); }
            set { SetValue(StoreProperty, value); }
        }

        private static void OnPropertyChanged_Store(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StringRWDialog)
                ((StringRWDialog)d).OnStoreChanged(e);
        }

        /// <summary>
        /// Takes the same lock as Visibles, so an enumeration sees either the old item or the new
        /// one; the new item starts with no decoded data, so Text and CanEnsure go back to empty
        /// and false.
        /// </summary>
        protected virtual void OnStoreChanged(DependencyPropertyChangedEventArgs e)
        {
            lock (this)
            {
                item = null;
                if (Store != null)
                    item = new StringRWItem(Store);
                last_catchend = false;
                Text = string.Empty;
                CanEnsure = false;
            }
        }



        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
                typeof(string),
                typeof(StringRWDialog),
                new PropertyMetadata(null,
                    new PropertyChangedCallback(OnPropertyChanged_Text)));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StringRWDialog)
                ((StringRWDialog)d).OnTextChanged(e);
        }

        /// <summary>
        /// Empty hook; the property itself is written only from NoticeChange and OnStoreChanged
        /// here.
        /// </summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {

        }



        public static readonly DependencyProperty CanEnsureProperty =
            DependencyProperty.Register("CanEnsure",
                typeof(bool),
                typeof(StringRWDialog),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnPropertyChanged_CanEnsure)));

        public bool CanEnsure
        {
            get { return (bool)GetValue(CanEnsureProperty); }
            set { SetValue(CanEnsureProperty, value); }
        }

        private static void OnPropertyChanged_CanEnsure(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StringRWDialog)
                ((StringRWDialog)d).OnCanEnsureChanged(e);
        }

        protected virtual void OnCanEnsureChanged(DependencyPropertyChangedEventArgs e)
        {

        }



        /// <summary>
        /// Looked up from App.LS by key on every read.
        /// </summary>
        public object Title
        {
            get { return App.LS["Dialog.String.ReadWrite"]; }
        }

        /// <summary>
        /// Yields nothing while Store is null, otherwise the one item; because the yield sits
        /// inside the lock, the lock stays held until the caller advances past the item or disposes
        /// the enumerator.
        /// </summary>
        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get
            {
                lock (this)
                {
                    if (item != null)
                        yield return item;
                }
            }
        }

        /// <summary>
        /// Decoding runs on the caller's thread; only the property writes go through
        /// Dispatcher.Invoke, which blocks until the UI thread has applied them.
        /// </summary>
        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {
            if (last_catchend)
                return;
            if (!(vs is StringRWItem))
                return;
            // Works on the element passed in, not the field; this local hides the field of the
            // same name.
            var item = (StringRWItem)vs;
            item.DecodeString();
            // Recorded before the UI update, so the call that first finds the terminator still
            // shows its text, and every later call stops at the check above.
            last_catchend = item.CatchEnd;
            Dispatcher.Invoke(() =>
            {
                Text = item.Text;
                CanEnsure = item.CatchEnd;
            });
        }



        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Raises Yes with this control as sender; nothing happens when no handler is attached.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null)
                Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null)
                No(this, e);
        }

        /// <summary>
        /// Ties registration to IsVisible, so the control is in App.VS.MonitorViewports only while
        /// it is shown and is removed again when hidden.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (IsVisible)
                    App.VS.MonitorViewports.Add(this);
                else
                    App.VS.MonitorViewports.Remove(this);
            }
        }
    }
}
