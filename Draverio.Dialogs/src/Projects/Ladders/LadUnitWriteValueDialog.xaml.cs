/*
 * When Core is set, the dialog gathers the unit's writable values, keeps one per storage address
 * and shows each in its own tab that holds a write widget. Tabs and widgets are made on demand and
 * kept in two parallel caches indexed alike. A later reset reuses them and only attaches or
 * detaches tabs on the tab control. A write request from any widget is raised again through the
 * dialog's RequestWrite event with the same arguments, which LadUnitWriteEventArgs carries as
 * read-only values.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// LadUnitWriteValueDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LadUnitWriteValueDialog : UserControl, IDialog
    {
        public LadUnitWriteValueDialog()
        {
            InitializeComponent();
        }

        #region Prop - Core

        public ILadUnit Core
        {
            get => (ILadUnit)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitWriteValueDialog)
                (d as LadUnitWriteValueDialog).OnCoreChanged(e);
        }
        /// <summary>
        /// Every change of Core rebuilds the tabs. Setting Core to null leaves the current tabs as
        /// they are, because Reset returns at once.
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            Reset();
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(ILadUnit), typeof(LadUnitWriteValueDialog)
            , new PropertyMetadata(null, OnPropertyChanged_Core));

        #endregion

        #region Title

        public object Title => App.LS["Dialog.LadUnitWriteValue"];

        #endregion

        #region Event

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        #endregion

        #region Page

        /// <summary>
        /// Parallel caches: index i in both lists is the same page. They only grow, so pages made
        /// for a larger unit stay cached and keep their RequestWrite subscription.
        /// </summary>
        List<TabItem> ti_pages = new List<TabItem>();
        List<LadValWriteWidget> ui_pages = new List<LadValWriteWidget>();

        #endregion

        #region Func

        protected void Reset()
        {
            ILadUnit ladunit = Core;
            if (ladunit == null)
                return;

            // Maps store address to the value shown for it. Constants, values without a store or
            // data type, and values with an empty address get no tab.
            Dictionary<string, ILadVal> dic_add = new Dictionary<string, ILadVal>();
            for (int i = 0; i < ladunit.Count; ++i)
            {
                ILadVal ladval = ladunit[i];
                if (ladval == null)
                    continue;
                if (ladval.IsConst)
                    continue;
                if (ladval.Store == null)
                    continue;
                if (ladval.Store.Dat == null)
                    continue;
                string key = ladval.Store.Address;
                if (string.IsNullOrEmpty(key))
                    continue;

                ILadVal ladval_ref = null;
                // On a repeated address, the later value replaces the earlier one when its data
                // size is greater or equal. For example, a 2-byte entry followed by a 4-byte entry
                // at the same address keeps the 4-byte one, and two equal sizes keep the last.
                if (!dic_add.TryGetValue(key, out ladval_ref))
                    dic_add.Add(key, ladval);
                else if (ladval_ref == null || ladval_ref.Store.Dat.SizeOf <= ladval.Store.Dat.SizeOf)
                    dic_add[key] = ladval;
            }

            // Tab order follows the dictionary's enumeration order of the kept values.
            List<ILadVal> lads = dic_add.Values.ToList();

            // Grows the caches until they cover every value. The next page always takes index
            // ti_pages.Count, so both lists stay aligned.
            while (ti_pages.Count < lads.Count)
            {
                ILadVal lad = lads[ti_pages.Count];
                TabItem tabitem = new TabItem();
                LadValWriteWidget ladvalwritepage = new LadValWriteWidget();
                tabitem.Content = ladvalwritepage;
                ladvalwritepage.RequestWrite += UI_Page_RequestWrite;
                ti_pages.Add(tabitem);
                ui_pages.Add(ladvalwritepage);
            }
            // Attaches cached tabs in index order, so TC_Main.Items[i] is ti_pages[i]. This relies
            // on the tab control holding no other items.
            while (TC_Main.Items.Count < lads.Count)
            {
                int ti_i = TC_Main.Items.Count;
                TabItem tabitem = ti_pages[ti_i];
                TC_Main.Items.Add(tabitem);
            }
            // Surplus tabs are detached from the end but stay in the caches for reuse.
            while (TC_Main.Items.Count > lads.Count)
            {
                int ti_i = TC_Main.Items.Count - 1;
                TC_Main.Items.RemoveAt(ti_i);
            }
            // Rebinds every visible page, including reused ones, to its new value and header.
            for (int i = 0; i < lads.Count; ++i)
            {
                ILadVal ladval = lads[i];
                TabItem tabitem = ti_pages[i];
                LadValWriteWidget ladvalwritepage = ui_pages[i];
                tabitem.Header = ladval.ShowName;
                ladvalwritepage.Core = ladval;
            }
            // Each rebuild selects the first tab again.
            TC_Main.SelectedIndex = 0;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Re-raises a widget's request with the dialog as sender and the widget's arguments
        /// unchanged.
        /// </summary>
        private void UI_Page_RequestWrite(object sender, LadUnitWriteEventArgs e)
        {
            RequestWrite?.Invoke(this, e);
        }

        #endregion

        #region RequestWrite

        public event LadUnitWriteEventHandler RequestWrite;

        #endregion
    }

    /// <summary>
    /// LadUnitWrite 事件参数
    /// </summary>
    public class LadUnitWriteEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the five arguments as given. They are exposed only through the read-only
        /// properties below.
        /// </summary>
        public LadUnitWriteEventArgs(LadUnitWriteEvent _e, IValInfo _valinfo, IValStore _originstore, IValDataType _datatype, string _writetext)
        {
            e = _e;
            valinfo = _valinfo;
            originstore = _originstore;
            datatype = _datatype;
            writetext = _writetext;
        }

        LadUnitWriteEvent e;
        IValInfo valinfo;
        IValStore originstore;
        IValDataType datatype;
        string writetext;

        public LadUnitWriteEvent E => e;
        public IValInfo ValInfo => valinfo;
        public IValStore OriginStore => originstore;
        public IValDataType DataType => datatype;
        public string WriteText => writetext;
    }
}
