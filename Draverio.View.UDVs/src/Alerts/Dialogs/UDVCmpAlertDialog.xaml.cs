/*
 * Edits a comparison alert through a dialog control. Core is the alert being worked on. Assigning
 * it pushes its count into CB_Count and its type into SelectedType, and exposes its items through
 * Items. While these pushes run, loading flags stop the change handlers from writing the same
 * values back into Core. Later user changes to the combo box or the type flow into Core through
 * SetCount and Core.Type. Apply validates the project, name and PLC values, then adds Core to the
 * project's alerts or copies it into OldCore. Yes and No only raise events for the host.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
    /// <summary>
    /// UDVCmpAlertDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UDVCmpAlertDialog : UserControl, IDialog
    {
        public UDVCmpAlertDialog()
        {
            InitializeComponent();

            // The combo box is filled here, before any Core can be assigned, so the SelectedIndex
            // set in OnCoreChanged always has entries to select.
            this.CB_Count_Initialize();
        }

        /// <summary>
        /// OldCore 依赖属性
        /// </summary>
        public static readonly DependencyProperty OldCoreProperty
            = DependencyProperty.Register(
                "OldCore",
                typeof(IUDVCmpAlert), typeof(UDVCmpAlertDialog),
                new PropertyMetadata(null, OnPropertyChanged_OldCore));

        /// <summary>
        /// Target alert for an edit: when IsNew is false, Apply copies Core into this object, so
        /// Core acts as a working copy.
        /// </summary>
        public IUDVCmpAlert OldCore
        {
            get
            {
                return (IUDVCmpAlert)this.GetValue(OldCoreProperty);
            }
            set
            {
                this.SetValue(OldCoreProperty, value);
            }
        }
        static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVCmpAlertDialog)
            {
                ((UDVCmpAlertDialog)d).OnOldCoreChanged(e);
            }
        }
        protected void OnOldCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        

        /// <summary>
        /// Core 依赖属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register(
                "Core",
                typeof(IUDVCmpAlert), typeof(UDVCmpAlertDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// Working alert that the dialog's controls read from and write into; a new value refreshes
        /// the count, type and item list.
        /// </summary>
        public IUDVCmpAlert Core
        {
            get
            {
                return (IUDVCmpAlert)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVCmpAlertDialog)
            {
                ((UDVCmpAlertDialog)d).OnCoreChanged(e);
            }
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Core != null)
            {
                // Raising the flag makes CB_Count_SelectionChanged return early, so this
                // programmatic selection does not call SetCount on the Core just loaded.
                this._cb_count_loading = true;
                // Integer division picks the entry: a Count of 10 selects index 2, and because the
                // list holds 0 to 511 in order, index 2 holds the value 2.
                this.CB_Count.SelectedIndex = this.Core.Count / 4;
                this._cb_count_loading = false;

                // With the flag raised, OnSelectedTypeChanged still switches grid visibility but
                // skips writing the type back into Core.Type.
                this._selectedtype_loading = true;
                this.SelectedType = this.Core.Type;
                this._selectedtype_loading = false;

                // Items is rebuilt from Core itself, wrapped in QListFace, instead of being copied
                // into a separate list.
                this.Items = new QListFace<IUDVCmpAlertItem>(this.Core);
            }
            else
            {
                // With no Core, the controls fall back to index 0, no type and an empty item list;
                // the flags are still raised around each change.
                this._cb_count_loading = true;
                this.CB_Count.SelectedIndex = 0;
                this._cb_count_loading = false;

                this._selectedtype_loading = true;
                this.SelectedType = null;
                this._selectedtype_loading = false;

                this.Items = new List<IUDVCmpAlertItem>();
            }
        }



        /// <summary>
        /// IsNew 依赖属性
        /// </summary>
        public static readonly DependencyProperty IsNewProperty
            = DependencyProperty.Register(
                "IsNew",
                typeof(bool), typeof(UDVCmpAlertDialog),
                new PropertyMetadata(false, OnPropertyChanged_IsNew));

        public bool IsNew
        {
            get
            {
                return (bool)this.GetValue(IsNewProperty);
            }
            set
            {
                this.SetValue(IsNewProperty, value);
            }
        }
        static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVCmpAlertDialog)
            {
                ((UDVCmpAlertDialog)d).OnIsNewChanged(e);
            }
        }
        protected void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        

        /// <summary>
        /// SelectedType 依赖属性
        /// </summary>
        public static readonly DependencyProperty SelectedTypeProperty
            = DependencyProperty.Register(
                "SelectedType",
                typeof(IUDVCmpAlertType), typeof(UDVCmpAlertDialog),
                new PropertyMetadata(null, OnPropertyChanged_SelectedType));

        public IUDVCmpAlertType SelectedType
        {
            get
            {
                return (IUDVCmpAlertType)this.GetValue(SelectedTypeProperty);
            }
            set
            {
                this.SetValue(SelectedTypeProperty, value);
            }
        }
        static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVCmpAlertDialog)
            {
                ((UDVCmpAlertDialog)d).OnSelectedTypeChanged(e);
            }
        }
        protected void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // At most one grid shows: DG_Cmp for ValueCompare and DG_Val for Value. A null type or
            // any other type collapses both grids.
            this.DG_Cmp.Visibility = this.SelectedType?.E == Enum_UDVCmpAlertType.ValueCompare ? Visibility.Visible : Visibility.Collapsed;
            this.DG_Val.Visibility = this.SelectedType?.E == Enum_UDVCmpAlertType.Value ? Visibility.Visible : Visibility.Collapsed;

            // Visibility is updated before this return, so loaded types still show the right grid
            // even though they are not written back.
            if (this._selectedtype_loading == true)
            {
                return;
            }
            if (this.Core == null)
            {
                return;
            }

            // This is the only place a user's type choice reaches Core.
            this.Core.Type = this.SelectedType;
        }



        /// <summary>
        /// Items 依赖属性
        /// </summary>
        public static readonly DependencyProperty ItemsProperty
            = DependencyProperty.Register(
                "Items",
                typeof(IList<IUDVCmpAlertItem>), typeof(UDVCmpAlertDialog),
                new PropertyMetadata(new List<IUDVCmpAlertItem>(), OnPropertyChanged_Items));

        public IList<IUDVCmpAlertItem> Items
        {
            get
            {
                return (IList<IUDVCmpAlertItem>)this.GetValue(ItemsProperty);
            }
            set
            {
                this.SetValue(ItemsProperty, value);
            }
        }
        static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVCmpAlertDialog)
            {
                ((UDVCmpAlertDialog)d).OnItemsChanged(e);
            }
        }
        protected void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {

        }



        /// <summary>
        /// Title text comes from the App.LS lookup under a fixed key.
        /// </summary>
        public object Title => App.LS["UDV.Dialogs.Alert.Cmp"];

        private bool _cb_count_loading = false;
        private bool _selectedtype_loading = false;
        /// <summary>
        /// The list holds the 512 values 0 to 511, in order, so SelectedIndex equals the selected
        /// number, and SetCount can use the index directly.
        /// </summary>
        private void CB_Count_Initialize()
        {
            var _data = new List<int> { };
            for (int i = 0; i < 512; i++) _data.Add(i);
            this.CB_Count.ItemsSource = _data;
        }



        /// <summary>
        /// Returns true on success. Each failed check throws. The catch shows only the first
        /// failure's message through App.MW.ShowUnder and returns false, so nothing is added or
        /// loaded once any check has failed.
        /// </summary>
        public bool Apply()
        {
            try
            {
                IUDVProject _project = App.MC.UDV;
                if (_project == null)
                {
                    throw new Exception("未加载UDV工程。");
                }
                if (this.Core == null)
                {
                    throw new Exception("未加载数据核。");
                }
                if (string.IsNullOrEmpty(this.Core.Name))
                {
                    throw new Exception(Draverio.Common.Properties.Resources.Message_NameEmpty);
                }

                // The alert's own Getter must be an IUDVPlcValue with a non-null Store before any
                // item is checked.
                if (!(this.Core.Getter is IUDVPlcValue))
                {
                    throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
                }
                if (((IUDVPlcValue)this.Core.Getter).Store == null)
                {
                    throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
                }

                // Each item is checked by the interfaces it implements. An item implementing
                // neither interface passes unchecked, and one implementing both gets both sets of
                // checks.
                for (int i = 0; i < this.Core.Count; i++)
                {
                    if (this.Core[i] is IUDVCmpAlertCmpItem)
                    {
                        var _item = this.Core[i] as IUDVCmpAlertCmpItem;

                        // Comparison items need both Getter and UDVLimit to be IUDVPlcValue
                        // objects with a Store.
                        if (!(_item.Getter is IUDVPlcValue))
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
                        }
                        if (((IUDVPlcValue)_item.Getter).Store == null)
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
                        }

                        if (!(_item.UDVLimit is IUDVPlcValue))
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
                        }
                        if (((IUDVPlcValue)_item.UDVLimit).Store == null)
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
                        }
                    }
                    if (this.Core[i] is IUDVCmpAlertValItem)
                    {
                        var _item = this.Core[i] as IUDVCmpAlertValItem;

                        // Value items need both Getter and UDVCompare to be IUDVPlcValue objects
                        // with a Store.
                        if (!(_item.Getter is IUDVPlcValue))
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
                        }
                        if (((IUDVPlcValue)_item.Getter).Store == null)
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
                        }

                        if (!(_item.UDVCompare is IUDVPlcValue))
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
                        }
                        if (((IUDVPlcValue)_item.UDVCompare).Store == null)
                        {
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
                        }
                    }
                }


                // A new alert first has its name passed through GetUniqueName over the existing
                // alerts' names, then is added to the project.
                if (this.IsNew)
                {
                    this.Core.Name = _project.Alerts.GetUniqueName(this.Core.Name, _alert => _alert.Name, this.Core);
                    _project.Alerts.Add(this.Core);
                }
                else
                {
                    // When editing, OldCore loads Core's state and then has its own name run
                    // through GetUniqueName. If OldCore is null, nothing is stored, but Apply
                    // still returns true.
                    if (this.OldCore != null)
                    {
                        this.OldCore.Load(this.Core);
                        this.OldCore.Name = _project.Alerts.GetUniqueName(this.OldCore.Name, _alert => _alert.Name, this.OldCore);
                    }
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);

                return false;
            }

            return true;
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Forwards the selected number to Core.SetCount. It skips changes made while loading,
        /// changes with no Core, and an index of -1, which means nothing is selected.
        /// </summary>
        private void CB_Count_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._cb_count_loading == true)
            {
                return;
            }
            if (this.Core == null)
            {
                return;
            }
            if (this.CB_Count.SelectedIndex < 0)
            {
                return;
            }

            this.Core.SetCount(this.CB_Count.SelectedIndex);
        }
        /// <summary>
        /// Only raises Yes; Apply is not called here, so the host decides when to validate and
        /// save.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
        /// <summary>
        /// Raises No without touching Core or OldCore.
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
