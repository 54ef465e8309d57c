/*
 * Edits the word-trigger action of a UDV button. OnCoreChanged saves the action of the button
 * being left and loads the action of the button being shown. LoadCore picks a numeric type T from
 * DataType, and LoadCoreT unpacks the button's set-value action into Operation and the VX_ value
 * boxes through LoadF64. SaveCoreT does the reverse: it converts the double box values into T and
 * builds a new action on the button. Operation drives the radio buttons and which label/box pairs
 * are shown, and the radio buttons write Operation back. LoadCore and SaveCore do nothing while
 * DataType is null.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.UDVs.Editors.Dialogs {
    /// <summary>
    /// UDVWordTriggerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVWordTriggerSetting : UserControl {
        public UDVWordTriggerSetting() { InitializeComponent(); }

        /// <summary>
        /// The default list holds the remaining Enum_UDVDataType values wrapped as UDVDataType. It
        /// is built once and serves as the default for every instance. WPF does not raise the
        /// change callback for a default value, so DataType stays null until the list is set or
        /// DataType is assigned.
        /// </summary>
        public static readonly DependencyProperty DataTypeListProperty = DependencyProperty.Register("DataTypeList", typeof(IList<UDVDataType>), typeof(UDVWordTriggerSetting),
            new PropertyMetadata(Enum.GetValues(typeof(Enum_UDVDataType)).Cast<Enum_UDVDataType>()
                .Where(enumtype => {
                    // Boolean, Byte, SignedByte, Long and UnsignedLong are dropped, and any other
                    // value is offered.
                    switch (enumtype) {
                        case Enum_UDVDataType.Boolean: case Enum_UDVDataType.Byte:
                        case Enum_UDVDataType.SignedByte: case Enum_UDVDataType.Long:
                        case Enum_UDVDataType.UnsignedLong:
                            return false;
                    }
                    return true;
                })
                .Select(e => new UDVDataType(e))
                .ToArray(), OnPropertyChanged_DataTypeList));
        public IList<UDVDataType> DataTypeList {
            get { return (IList<UDVDataType>)GetValue(DataTypeListProperty); }
            set { SetValue(DataTypeListProperty, value); }
        }
        static void OnPropertyChanged_DataTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWordTriggerSetting) ((UDVWordTriggerSetting)d).OnDataTypeListChanged(e); }
        /// <summary>
        /// Replacing the list selects its first entry, or null when the list is empty. That
        /// selection in turn resets the bound boxes through OnDataTypeChanged.
        /// </summary>
        protected virtual void OnDataTypeListChanged(DependencyPropertyChangedEventArgs e) { DataType = DataTypeList.FirstOrDefault(); }

        public static readonly DependencyProperty DataTypeProperty = DependencyProperty.Register("DataType", typeof(UDVDataType), typeof(UDVWordTriggerSetting),
            new PropertyMetadata(null, OnPropertyChanged_DataType));
        public UDVDataType DataType {
            get { return (UDVDataType)GetValue(DataTypeProperty); }
            set { SetValue(DataTypeProperty, value); }
        }
        static void OnPropertyChanged_DataType(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWordTriggerSetting) ((UDVWordTriggerSetting)d).OnDataTypeChanged(e); }
        /// <summary>
        /// Sets the allowed range of the minimum and maximum boxes to the type's bounds and moves
        /// both values to those bounds, so switching type discards earlier limits. The button in
        /// Core is not reloaded. A null type leaves the boxes as they were.
        /// </summary>
        protected virtual void OnDataTypeChanged(DependencyPropertyChangedEventArgs e) {
            if (DataType != null) {
                VX_Mininum.Mininum = DataType.Mininum;
                VX_Maxinum.Maxinum = DataType.Maxinum;
                VX_Mininum.ValueD = DataType.Mininum;
                VX_Maxinum.ValueD = DataType.Maxinum;
            }
        }

        public static readonly DependencyProperty OperationProperty = DependencyProperty.Register("Operation", typeof(Enum_UDVWordTriggerOperation), typeof(UDVWordTriggerSetting),
            new PropertyMetadata(Enum_UDVWordTriggerOperation.None, new PropertyChangedCallback(OnPropertyChanged_Operation)));
        public Enum_UDVWordTriggerOperation Operation {
            get { return (Enum_UDVWordTriggerOperation)GetValue(OperationProperty); }
            set { SetValue(OperationProperty, value); }
        }
        static void OnPropertyChanged_Operation(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWordTriggerSetting) ((UDVWordTriggerSetting)d).OnOperationChanged(e); }
        /// <summary>
        /// Setting IsChecked raises the matching RB_n_Checked handler, which assigns the same
        /// Operation again. The dependency property does not call back for an unchanged value, so
        /// the loop stops there. With None, every radio button is unchecked.
        /// </summary>
        protected virtual void OnOperationChanged(DependencyPropertyChangedEventArgs e) {
            RB_0.IsChecked = Operation == Enum_UDVWordTriggerOperation.SetConst;
            RB_1.IsChecked = Operation == Enum_UDVWordTriggerOperation.OpenDigitBoard;
            RB_2.IsChecked = Operation == Enum_UDVWordTriggerOperation.OpenPasswordBox;
            RB_3.IsChecked = Operation == Enum_UDVWordTriggerOperation.Increase;
            RB_4.IsChecked = Operation == Enum_UDVWordTriggerOperation.Decrease;

            // Shown fields by operation: SetConst shows only the constant. OpenDigitBoard shows
            // minimum, maximum, NumberLess and Accuracy, and OpenPasswordBox shows the same
            // without Accuracy. Increase shows the constant and maximum, and Decrease shows the
            // constant and minimum. These match the values SaveCoreT packs for each operation.
            // None has no case, so the previous layout stays.
            switch (Operation) {
                case Enum_UDVWordTriggerOperation.SetConst:
                    TL_Const.Visibility = VX_Const.Visibility = Visibility.Visible;
                    TL_Mininum.Visibility = VX_Mininum.Visibility = Visibility.Collapsed;
                    TL_Maxinum.Visibility = VX_Maxinum.Visibility = Visibility.Collapsed;
                    TL_NumberLess.Visibility = VX_NumberLess.Visibility = Visibility.Collapsed;
                    TL_Accuracy.Visibility = VX_Accuracy.Visibility = Visibility.Collapsed;
                    break;
                case Enum_UDVWordTriggerOperation.OpenDigitBoard:
                    TL_Const.Visibility = VX_Const.Visibility = Visibility.Collapsed;
                    TL_Mininum.Visibility = VX_Mininum.Visibility = Visibility.Visible;
                    TL_Maxinum.Visibility = VX_Maxinum.Visibility = Visibility.Visible;
                    TL_NumberLess.Visibility = VX_NumberLess.Visibility = Visibility.Visible;
                    TL_Accuracy.Visibility = VX_Accuracy.Visibility = Visibility.Visible;
                    break;
                case Enum_UDVWordTriggerOperation.OpenPasswordBox:
                    TL_Const.Visibility = VX_Const.Visibility = Visibility.Collapsed;
                    TL_Mininum.Visibility = VX_Mininum.Visibility = Visibility.Visible;
                    TL_Maxinum.Visibility = VX_Maxinum.Visibility = Visibility.Visible;
                    TL_NumberLess.Visibility = VX_NumberLess.Visibility = Visibility.Visible;
                    TL_Accuracy.Visibility = VX_Accuracy.Visibility = Visibility.Collapsed;
                    break;
                case Enum_UDVWordTriggerOperation.Increase:
                    // Increase stores no minimum, so the hidden minimum box is moved back to its
                    // lower bound.
                    VX_Mininum.ValueD = VX_Mininum.Mininum;
                    TL_Const.Visibility = VX_Const.Visibility = Visibility.Visible;
                    TL_Mininum.Visibility = VX_Mininum.Visibility = Visibility.Collapsed;
                    TL_Maxinum.Visibility = VX_Maxinum.Visibility = Visibility.Visible;
                    TL_NumberLess.Visibility = VX_NumberLess.Visibility = Visibility.Collapsed;
                    TL_Accuracy.Visibility = VX_Accuracy.Visibility = Visibility.Collapsed;
                    break;
                case Enum_UDVWordTriggerOperation.Decrease:
                    // Decrease stores no maximum, so the hidden maximum box is moved back to its
                    // upper bound.
                    VX_Maxinum.ValueD = VX_Maxinum.Maxinum;
                    TL_Const.Visibility = VX_Const.Visibility = Visibility.Visible;
                    TL_Mininum.Visibility = VX_Mininum.Visibility = Visibility.Visible;
                    TL_Maxinum.Visibility = VX_Maxinum.Visibility = Visibility.Collapsed;
                    TL_NumberLess.Visibility = VX_NumberLess.Visibility = Visibility.Collapsed;
                    TL_Accuracy.Visibility = VX_Accuracy.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        /// <summary>
        /// Each handler maps one radio button to its operation. Unchecking raises no change, so
        /// Operation moves only when another button is picked.
        /// </summary>
        private void RB_0_Checked(object sender, RoutedEventArgs e) { Operation = Enum_UDVWordTriggerOperation.SetConst; }
        private void RB_1_Checked(object sender, RoutedEventArgs e) { Operation = Enum_UDVWordTriggerOperation.OpenDigitBoard; }
        private void RB_2_Checked(object sender, RoutedEventArgs e) { Operation = Enum_UDVWordTriggerOperation.OpenPasswordBox; }
        private void RB_3_Checked(object sender, RoutedEventArgs e) { Operation = Enum_UDVWordTriggerOperation.Increase; }
        private void RB_4_Checked(object sender, RoutedEventArgs e) { Operation = Enum_UDVWordTriggerOperation.Decrease; }



        /// <summary>
        /// Only IUDVButton values carrying the WordTrigger flag are loaded from or saved to by
        /// OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVWordTriggerSetting),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public IUDVObject Core {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWordTriggerSetting) ((UDVWordTriggerSetting)d).OnCoreChanged(e); }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // The outgoing button is saved before the incoming one is loaded, so edits go to the
            // button they were made on. Only buttons that carry the WordTrigger flag are handled, and
            // the panel is shown only for them.
            if (e.OldValue is IUDVButton && ((IUDVButton)e.OldValue).Flags.HasFlag(Enum_UDVFlag.WordTrigger)) {
                SaveCore((IUDVButton)e.OldValue);
                // Hiding happens before the incoming check, so if the new object is not a
                // word-trigger button the panel stays hidden. When neither object carries the
                // flag, Visibility is left unchanged.
                Visibility = Visibility.Collapsed;
            }
            if (e.NewValue is IUDVButton && ((IUDVButton)e.NewValue).Flags.HasFlag(Enum_UDVFlag.WordTrigger)) {
                LoadCore();
                Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Address text copied by SaveCoreT into the PLC value it writes to. When null, the new
        /// target keeps whatever text UDVPlcValue starts with.
        /// </summary>
        public static readonly DependencyProperty WritePlcValueProperty = DependencyProperty.Register("WritePlcValue", typeof(ILadVal), typeof(UDVWordTriggerSetting),
            new PropertyMetadata(null, OnPropertyChanged_WritePlcValue));
        public ILadVal WritePlcValue {
            get { return (ILadVal)GetValue(WritePlcValueProperty); }
            set { SetValue(WritePlcValueProperty, value); }
        }
        static void OnPropertyChanged_WritePlcValue(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWordTriggerSetting) ((UDVWordTriggerSetting)d).OnWritePlcValueChanged(e); }
        protected virtual void OnWritePlcValueChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Reads btn.Action back into the editor using element type T. An action of any other
        /// shape, or an E with no case, leaves Operation and the boxes holding the values of the
        /// previous button.
        /// </summary>
        protected void LoadCoreT<T>() {
            if (!(Core is IUDVButton)) return;
            IUDVButton btn = (IUDVButton)Core;

            // The argument layout matches SaveCoreT. Increase keeps the constant in Getter and the
            // maximum in Args[0], and Decrease keeps the constant and the minimum. OpenDigitBoard
            // Args are minimum, maximum, NumberLess and Accuracy, and OpenPasswordBox uses the
            // first three. The count guards let shorter arrays load without index errors, and a
            // missing entry leaves its box unchanged.
            if (btn.Action is IUDVSetValueSp) {
                IUDVSetValueSp sp = (IUDVSetValueSp)btn.Action;
                switch (sp.E) {
                    case Enum_UDVSetValueSp.Increase: Operation = Enum_UDVWordTriggerOperation.Increase;
                        VX_Const.ValueD = LoadF64<T>(sp.Getter);
                        if (sp.Args.Count() > 0) VX_Maxinum.ValueD = LoadF64<T>(sp.Args[0]);
                        break;
                    case Enum_UDVSetValueSp.Decrease: Operation = Enum_UDVWordTriggerOperation.Decrease;
                        VX_Const.ValueD = LoadF64<T>(sp.Getter);
                        if (sp.Args.Count() > 0) VX_Mininum.ValueD = LoadF64<T>(sp.Args[0]);
                        break;
                    case Enum_UDVSetValueSp.OpenDigitBoard: Operation = Enum_UDVWordTriggerOperation.OpenDigitBoard;
                        if (sp.Args.Count() > 0) VX_Mininum.ValueD = LoadF64<T>(sp.Args[0]);
                        if (sp.Args.Count() > 1) VX_Maxinum.ValueD = LoadF64<T>(sp.Args[1]);
                        if (sp.Args.Count() > 2) VX_NumberLess.ValueD = LoadF64<T>(sp.Args[2]);
                        if (sp.Args.Count() > 3) VX_Accuracy.ValueD = LoadF64<T>(sp.Args[3]);
                        break;
                    case Enum_UDVSetValueSp.OpenPasswordBox: Operation = Enum_UDVWordTriggerOperation.OpenPasswordBox;
                        if (sp.Args.Count() > 0) VX_Mininum.ValueD = LoadF64<T>(sp.Args[0]);
                        if (sp.Args.Count() > 1) VX_Maxinum.ValueD = LoadF64<T>(sp.Args[1]);
                        if (sp.Args.Count() > 2) VX_NumberLess.ValueD = LoadF64<T>(sp.Args[2]);
                        break;
                }
            } else if (btn.Action is IUDVSetValue) {
                IUDVSetValue set = (IUDVSetValue)btn.Action;
                Operation = Enum_UDVWordTriggerOperation.SetConst;
                VX_Const.ValueD = LoadF64<T>(set.Getter);
            }
        }
        /// <summary>
        /// Converts a stored value to double for the boxes. A raw T, as SaveCoreT places in Args,
        /// is wrapped in UDVValue&lt;T&gt;, while an IUDVValue&lt;T&gt;, as in Getter, is used
        /// directly. For T = UInt16 and a boxed ushort 250, the result is 250.0. An object of
        /// another type, such as one saved under a different data type, matches neither branch, and
        /// the converter is read without a source.
        /// </summary>
        protected double LoadF64<T>(object obj) {
            UDVConvert<T, double> c = new UDVConvert<T, double>();
            if (obj is T) c.Source = new UDVValue<T> { Value = (T)obj };
            else if (obj is IUDVValue<T>) c.Source = (IUDVValue<T>)obj;
            return c.Value;
        }
        /// <summary>
        /// Reads the button in Core in the selected data type, the counterpart of SaveCore; BCD
        /// values are read in the unsigned type of the same width.
        /// </summary>
        public void LoadCore() {
            // A null DataType, or a type with no case, loads nothing and leaves the editor
            // unchanged.
            switch (DataType?.E) {
                case Enum_UDVDataType.UnsignedShort: case Enum_UDVDataType.BcdShort: LoadCoreT<UInt16>(); break;
                case Enum_UDVDataType.UnsignedInt: case Enum_UDVDataType.BcdInt: LoadCoreT<UInt32>(); break;
                case Enum_UDVDataType.Short: LoadCoreT<Int16>(); break;
                case Enum_UDVDataType.Int: LoadCoreT<Int32>(); break;
                case Enum_UDVDataType.Float: LoadCoreT<float>(); break;
            }
        }
        /// <summary>
        /// Writes the editor state into btn, or into Core when btn is null. OnCoreChanged passes
        /// the outgoing button explicitly because Core already holds the new one when its callback
        /// runs.
        /// </summary>
        public void SaveCore(IUDVButton btn = null) {
            if (btn == null) btn = Core as IUDVButton;
            if (btn == null) return;

            // BCD types save through the unsigned type of the same width with isbcd set, matching
            // how LoadCore reads them. A null or unhandled type writes nothing.
            switch (DataType?.E) {
                case Enum_UDVDataType.UnsignedShort: SaveCoreT<UInt16>(btn); break;
                case Enum_UDVDataType.UnsignedInt: SaveCoreT<UInt32>(btn); break;
                case Enum_UDVDataType.Short: SaveCoreT<Int16>(btn); break;
                case Enum_UDVDataType.Int: SaveCoreT<Int32>(btn); break;
                case Enum_UDVDataType.Float: SaveCoreT<float>(btn); break;
                case Enum_UDVDataType.BcdShort: SaveCoreT<UInt16>(btn, true); break;
                case Enum_UDVDataType.BcdInt: SaveCoreT<UInt32>(btn, true); break;
            }
        }
        /// <summary>
        /// Replaces btn.Action with a new action whose Setter is a new PLC value of type T. c_read
        /// is reused for every conversion: its Source is set to a box value and its Value is read
        /// at once. Each Source assignment must therefore come before the Add or Getter that uses
        /// it.
        /// </summary>
        protected void SaveCoreT<T>(IUDVButton btn = null, bool isbcd = false) {
            if (btn == null) btn = Core as IUDVButton;
            if (btn == null) return;
            IUDVValue<T> read = new UDVPlcValue<T> {  };
            UDVConvert<Double, T> c_read = new UDVConvert<double, T>();
            // The address text is copied while read is still the UDVPlcValue<T>. After the BCD
            // wrap below, read is the wrapper, and this cast would no longer apply to it.
            if(WritePlcValue != null) ((UDVPlcValue<T>)read).PlcValue.Text = WritePlcValue.Text;
            // For BCD types the PLC value is wrapped in UDVBcdValue<T>. Setter, and Getter for the
            // digit-board and password-box actions, then use the wrapper.
            if (isbcd) read = new UDVBcdValue<T> { Source = read };
            // None has no case, so the button keeps its current action.
            switch (Operation) {
                case Enum_UDVWordTriggerOperation.SetConst:
                    c_read.Source = new UDVValue<double> { Value = VX_Const.ValueD };
                    // Example: T = Int16 with the constant box at 5.0 gives a Getter of
                    // UDVValue<short> holding the converted 5.
                    btn.Action = new UDVSetValue<T> { Setter = read, Getter = new UDVValue<T> { Value = c_read.Value } };
                    break;
                case Enum_UDVWordTriggerOperation.OpenDigitBoard:
                    var args0 = new List<Object>();
                    c_read.Source = new UDVValue<double> { Value = VX_Mininum.ValueD }; args0.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_Maxinum.ValueD }; args0.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_NumberLess.ValueD }; args0.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_Accuracy.ValueD }; args0.Add(c_read.Value);
                    // Getter and Setter are the same PLC value here, not a constant. Args hold
                    // converted T values in the order LoadCoreT reads them back.
                    btn.Action = new UDVSetValueSp<T> { Setter = read, Getter = read, E = Enum_UDVSetValueSp.OpenDigitBoard, Args = args0.ToArray() };
                    break;
                case Enum_UDVWordTriggerOperation.OpenPasswordBox:
                    var args1 = new List<Object>();
                    c_read.Source = new UDVValue<double> { Value = VX_Mininum.ValueD }; args1.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_Maxinum.ValueD }; args1.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_NumberLess.ValueD }; args1.Add(c_read.Value);
                    btn.Action = new UDVSetValueSp<T> { Setter = read, Getter = read, E = Enum_UDVSetValueSp.OpenPasswordBox, Args = args1.ToArray() };
                    break;
                case Enum_UDVWordTriggerOperation.Increase:
                    var args2 = new List<Object>();
                    // Increase stores only the maximum in Args and the constant in Getter.
                    // Decrease below stores the minimum in Args instead.
                    c_read.Source = new UDVValue<double> { Value = VX_Maxinum.ValueD }; args2.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_Const.ValueD };
                    btn.Action = new UDVSetValueSp<T> { Setter = read, Getter = new UDVValue<T> { Value = c_read.Value }, E = Enum_UDVSetValueSp.Increase, Args = args2.ToArray() };
                    break;
                case Enum_UDVWordTriggerOperation.Decrease:
                    var args3 = new List<Object>();
                    c_read.Source = new UDVValue<double> { Value = VX_Mininum.ValueD }; args3.Add(c_read.Value);
                    c_read.Source = new UDVValue<double> { Value = VX_Const.ValueD };
                    btn.Action = new UDVSetValueSp<T> { Setter = read, Getter = new UDVValue<T> { Value = c_read.Value }, E = Enum_UDVSetValueSp.Decrease, Args = args3.ToArray() };
                    break;
            }
        }
    }
}
