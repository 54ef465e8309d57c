/*
 * Backs a dialog that works on several history items at once and shows which of their settings
 * differ. The items go into OldCores, then StartEdit compares them field by field and raises a
 * flag in Uniform for each field where two items disagree; the Lang, Getter, DataType, ShowType,
 * TotalPoints and DecimalPoints buttons each lower one flag. The Yes and No buttons only raise the
 * matching events, leaving what follows to the listener. The Core, OldCores, Number and Uniform
 * change callbacks are empty, so these properties only hold values for bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Concurrent;


using Conv = System.Convert;

using Draverio.Common.Dialogs;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;


namespace Draverio.View.UDVs.Histories.Dialogs {
    /// <summary>
	/// UDVHistoryItemDialog.xaml 的交互逻辑
	/// </summary>
	public partial class UDVHistoryItemDialog : UserControl, IDialog {



        #region Prop

        /// <summary>
        /// StartEdit does not read Core; the comparison uses OldCores alone.
        /// </summary>
        public IUDVHistoryItem Core {
            get { return (IUDVHistoryItem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
             "Core", typeof(IUDVHistoryItem), typeof(UDVHistoryItemDialog),
             new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is UDVHistoryItemDialog s) s.OnCoreChanged(e);
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// The constructor assigns an empty ObservableCollection and the setter is protected, so
        /// callers fill this list in place before StartEdit; the flags are only computed when
        /// StartEdit runs.
        /// </summary>
        public IList<IUDVHistoryItem> OldCores {
            get { return (IList<IUDVHistoryItem>)GetValue(OldCoresProperty); }
            protected set { SetValue(OldCoresProperty, value); }
        }

        public static readonly DependencyProperty OldCoresProperty = DependencyProperty.Register(
             "OldCores", typeof(IList<IUDVHistoryItem>), typeof(UDVHistoryItemDialog),
             new PropertyMetadata(null, OnPropertyChanged_OldCores));

        private static void OnPropertyChanged_OldCores(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is UDVHistoryItemDialog s) s.OnOldCoresChanged(e);
        }
        protected void OnOldCoresChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Defaults to 1; no code in this class reads it.
        /// </summary>
        public int Number {
            get { return (int)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }

        public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(
             "Number", typeof(int), typeof(UDVHistoryItemDialog),
             new PropertyMetadata(1, OnPropertyChanged_Number));

        private static void OnPropertyChanged_Number(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is UDVHistoryItemDialog s) s.OnNumberChanged(e);
        }
        protected void OnNumberChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Must stay non-null: StartEdit and the button handlers write straight into it.
        /// </summary>
        public UDVHistoryItemUniformContext Uniform {
            get { return (UDVHistoryItemUniformContext)GetValue(UniformProperty); }
            set { SetValue(UniformProperty, value); }
        }

        public static readonly DependencyProperty UniformProperty = DependencyProperty.Register(
             "Uniform", typeof(UDVHistoryItemUniformContext), typeof(UDVHistoryItemDialog),
             new PropertyMetadata(null, OnPropertyChanged_Uniform));

        private static void OnPropertyChanged_Uniform(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is UDVHistoryItemDialog s) s.OnUniformChanged(e);
        }
        protected void OnUniformChanged(DependencyPropertyChangedEventArgs e) {
        }



        #endregion


        #region Inter


        /// <summary>
        /// Looked up from App.LS by key on every read rather than cached.
        /// </summary>
        public object Title {
            get {
                return Draverio.Common.App.LS["Dialog.UDV.HistoryItem"];
            }
        }



        /// <summary>
        /// Each field keeps a reference value taken from the first item that has one, and any later
        /// item with a different value sets that field's flag. All flags are cleared first, so a
        /// second call starts fresh, and an empty OldCores leaves every flag false. Example:
        /// TotalPoints of 100, -1 and 200 give reference 100, skip -1 as unset, and set
        /// IsTotalPointsNotUniform at 200.
        /// </summary>
        public void StartEdit() {
            IUDVHistoryLanguage lang = null;
            IValStore store = null;
            IUDVHistoryItemDataType dataType = null;
            IUDVHistoryItemShowType showType = null;
            int totalPoints = -1;
            int decimalPoints = -1;
            bool? isscaled = null;
            double? profit = null;
            double? offset = null;

            this.Uniform.IsLanguageNotUniform = false;
            this.Uniform.IsGetterNotUniform = false;
            this.Uniform.IsDataTypeNotUniform = false;
            this.Uniform.IsShowTypeNotUniform = false;
            this.Uniform.IsTotalPointsNotUniform = false;
            this.Uniform.IsDecimalPointsNotUniform = false;
            this.Uniform.IsScaledNotUniform = false;
            this.Uniform.IsProfitNotUniform = false;
            this.Uniform.IsOffsetNotUniform = false;
            foreach (IUDVHistoryItem hisitem in this.OldCores) {
                // Languages are compared with != rather than Equals, unlike the Store check below.
                if (hisitem.Language != null) {
                    if (lang == null) lang = hisitem.Language;
                    else if (lang != hisitem.Language) this.Uniform.IsLanguageNotUniform = true;
                }
                // Only PLC-value getters take part; a null PlcValue or null Store is skipped by
                // the ?. and the null test, and stores are compared with Equals.
                if (hisitem.Getter is IUDVPlcValue plc) {
                    if (((IMonitorViewportElement)plc.PlcValue)?.Store != null) {
                        if (store == null) store = (plc.PlcValue).Store;
                        else if (!store.Equals((plc.PlcValue).Store)) this.Uniform.IsGetterNotUniform = true;
                    }
                }
                // Data types, and show types below, are compared by their E member, so distinct
                // objects with the same E count as equal.
                if (hisitem.DataType != null) {
                    if (dataType == null) dataType = hisitem.DataType;
                    else if (dataType.E != hisitem.DataType.E) this.Uniform.IsDataTypeNotUniform = true;
                }
                if (hisitem.ShowType != null) {
                    if (showType == null) showType = hisitem.ShowType;
                    else if (showType.E != hisitem.ShowType.E) this.Uniform.IsShowTypeNotUniform = true;
                }
                // -1 marks no reference yet, so any negative TotalPoints on an item is treated as
                // unset and never flags a difference; DecimalPoints below works the same way.
                if (hisitem.TotalPoints >= 0) {
                    if (totalPoints < 0) totalPoints = hisitem.TotalPoints;
                    else if (totalPoints != hisitem.TotalPoints) this.Uniform.IsTotalPointsNotUniform = true;
                }
                if (hisitem.DecimalPoints >= 0) {
                    if (decimalPoints < 0) decimalPoints = hisitem.DecimalPoints;
                    else if (decimalPoints != hisitem.DecimalPoints) this.Uniform.IsDecimalPointsNotUniform = true;
                }
                // These three fields have no skip test: each item is compared, and null in the
                // local only means no reference has been taken yet.
                if (isscaled == null) isscaled = hisitem.IsScaled;
                else if (isscaled != hisitem.IsScaled) this.Uniform.IsScaledNotUniform = true;
                if (profit == null) profit = hisitem.Profit;
                else if (profit != hisitem.Profit) this.Uniform.IsProfitNotUniform = true;
                if (offset == null) offset = hisitem.Offset;
                else if (offset != hisitem.Offset) this.Uniform.IsOffsetNotUniform = true;
            }

        }



        /// <summary>
        /// The dialog is passed as sender, with the button's own routed arguments.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e) {
            this.Yes?.Invoke(this, e); 
        }

        private void BN_No_Click(object sender, RoutedEventArgs e) {
            this.No?.Invoke(this, e);
        }

        /// <summary>
        /// Clearing a flag only changes Uniform; no item in OldCores is modified by these handlers.
        /// </summary>
        private void BN_Lang_Click(object sender, RoutedEventArgs e) {
            this.Uniform.IsLanguageNotUniform = false;
        }

        private void BN_DataType_Click(object sender, RoutedEventArgs e) {
            this.Uniform.IsDataTypeNotUniform = false;
        }

        private void BN_ShowType_Click(object sender, RoutedEventArgs e) {
            this.Uniform.IsShowTypeNotUniform = false;
        }

        private void BN_Getter_Click(object sender, RoutedEventArgs e) {
            this.Uniform.IsGetterNotUniform = false;
        }



        private void BN_TotalPoints_Click(object sender, RoutedEventArgs e) {
            this.Uniform.IsTotalPointsNotUniform = false;
        }

        private void BN_DecimalPoints_Click(object sender, RoutedEventArgs e) {
            this.Uniform.IsDecimalPointsNotUniform = false;
        }


        /// <summary>
        /// InitializeComponent runs before OldCores and Uniform are set, so bindings first see null
        /// and pick up the new values through the dependency-property change notifications.
        /// </summary>
        public UDVHistoryItemDialog() : base() {
            this.InitializeComponent();
            this.OldCores = new ObservableCollection<IUDVHistoryItem>();
            this.Uniform = new UDVHistoryItemUniformContext();
        }



		#endregion





	}


    /// <summary>
    /// Nine flags, one per compared field, each true when StartEdit found the items disagreeing on
    /// it.
    /// </summary>
    public class UDVHistoryItemUniformContext : INotifyPropertyChanged{

        private bool islanguagenotuniform = false;
        private bool isgetternotuniform = false;
        private bool isdatatypenotuniform = false;
        private bool isshowtypenotuniform = false;
        private bool istotalpointsnotuniform = false;
        private bool isdecimalpointsnotuniform = false;
        private bool isscalednotuniform = false;
        private bool isprofitnotuniform = false;
        private bool isoffsetnotuniform = false;
        
        /// <summary>
        /// Each setter returns early on an unchanged value, so the resets at the start of StartEdit
        /// notify only flags that were true; the name passed to IvProp must match the property name
        /// or bindings won't refresh.
        /// </summary>
        public bool IsLanguageNotUniform { get => this.islanguagenotuniform; set { if (value == islanguagenotuniform) return; islanguagenotuniform = value; this.IvProp("IsLanguageNotUniform"); } }
        public bool IsGetterNotUniform { get => this.isgetternotuniform; set { if (value == isgetternotuniform) return; isgetternotuniform = value; this.IvProp("IsGetterNotUniform"); } }
        public bool IsDataTypeNotUniform { get => this.isdatatypenotuniform; set { if (value == isdatatypenotuniform) return; isdatatypenotuniform = value; this.IvProp("IsDataTypeNotUniform"); } }
        public bool IsShowTypeNotUniform { get => this.isshowtypenotuniform; set { if (value == isshowtypenotuniform) return; isshowtypenotuniform = value; this.IvProp("IsShowTypeNotUniform"); } }
        public bool IsTotalPointsNotUniform { get => this.istotalpointsnotuniform; set { if (value == istotalpointsnotuniform) return; istotalpointsnotuniform = value; this.IvProp("IsTotalPointsNotUniform"); } }
        public bool IsDecimalPointsNotUniform { get => this.isdecimalpointsnotuniform; set { if (value == isdecimalpointsnotuniform) return; isdecimalpointsnotuniform = value; this.IvProp("IsDecimalPointsNotUniform"); } }
        public bool IsScaledNotUniform { get => this.isscalednotuniform; set { if (value == isscalednotuniform) return; isscalednotuniform = value; this.IvProp("IsScaledNotUniform"); } }
        public bool IsProfitNotUniform { get => this.isprofitnotuniform; set { if (value == isprofitnotuniform) return; isprofitnotuniform = value; this.IvProp("IsProfitNotUniform"); } }
        public bool IsOffsetNotUniform { get => this.isoffsetnotuniform; set { if (value == isoffsetnotuniform) return; isoffsetnotuniform = value; this.IvProp("IsOffsetNotUniform"); } }
        
        
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged synchronously on the caller's thread; with no subscribers nothing
        /// happens.
        /// </summary>
        protected void IvProp(string name) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

}
