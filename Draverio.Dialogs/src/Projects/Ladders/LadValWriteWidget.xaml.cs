/*
 * Edit panel for writing or forcing a value into a ladder value's store. Setting Core filters the
 * system's data types down to those compatible with the store and selects the store's own type. It
 * then fills the address label and WriteText, and shows only the buttons that fit: force buttons
 * for an X or Y base, ON/OFF for BOOL, and a plain write otherwise. When the user picks another
 * data type, WriteText is parsed under the old type into a raw bit pattern and reformatted under
 * the new one. Each button click goes through IvRequestWrite, which packs store, parent, type and
 * text into RequestWrite.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// LadValWriteWidget.xaml の相互作用ロジック
    /// </summary>
    public partial class LadValWriteWidget : UserControl
    {
        public LadValWriteWidget()
        {
            InitializeComponent();
        }

        public ILadVal Core
        {
            get
            {
                return (ILadVal)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        // 依存関係プロパティの定義
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(ILadVal),
            typeof(LadValWriteWidget),
            new PropertyMetadata(
                null,
                new PropertyChangedCallback(OnPropertyChanged_Core)
            ));

        // 依存関係プロパティの値が変化したイベント
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it casts the owner back to the instance before handing
            // over the change.
            if (d is LadValWriteWidget) ((LadValWriteWidget)d).OnCoreChanged(e);
        }

        // コアが変わった
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The chain store, then parent, then system uses null-conditional steps, so any
            // missing link leaves system null, the type list empty and no type selected.
            var store = Core?.Store;
            var parent = store?.Parent;
            var system = parent?.Parent;

            var typelist = new List<IValDataType>();
            if (system != null)
            {
                // Only types that can show the store's data are kept. Example: a 2-byte store gets
                // WORD, UWORD, BCD and HEX, while a 4-byte FLOAT store gets only FLOAT. Store is
                // non-null inside this block because system is reached through it.
                foreach (var dt in system.GetDataTypes())
                {
                    switch (dt.E)
                    {
                        case Enum_IValDataType.BOOL:
                            if (store.Dat.E == Enum_IValDataType.BOOL) typelist.Add(dt);
                            break;
                        case Enum_IValDataType.WORD:
                        case Enum_IValDataType.UWORD:
                        case Enum_IValDataType.BCD:
                        case Enum_IValDataType.HEX:
                            if (store.Dat.SizeOf == 2) typelist.Add(dt);
                            break;
                        case Enum_IValDataType.DWORD:
                        case Enum_IValDataType.UDWORD:
                        case Enum_IValDataType.DBCD:
                        case Enum_IValDataType.DHEX:
                            // A 4-byte FLOAT store is kept out of the integer 4-byte types, so a
                            // float is only offered as FLOAT.
                            if (store.Dat.SizeOf == 4 && store.Dat.E != Enum_IValDataType.FLOAT)
                                typelist.Add(dt);
                            break;
                        case Enum_IValDataType.FLOAT:
                            if (store.Dat.E == Enum_IValDataType.FLOAT)
                                typelist.Add(dt);
                            break;
                    }
                }
            }
            // The list is assigned before the selection below, so the chosen type is one of its
            // entries.
            DataTypeList = typelist;

            // The flag makes OnCurrentDataTypeChanged skip conversion while a new Core loads.
            // Without it, the previous store's text would be reparsed under the new store's type
            // before being replaced a few lines below.
            this.currentdatatype_changing = true;
            if (store != null)
            {
                // FirstOrDefault gives null when the store's type was filtered out or the list is
                // empty, and a null type later stops IvRequestWrite from raising.
                CurrentDataType = typelist.FirstOrDefault(_dt => _dt.E == store.Dat.E);
            }
            else
            {
                CurrentDataType = null;
            }
            this.currentdatatype_changing = false;

            if (store != null)
            {
                // The label shows the store's address followed by " = ", and the edit text starts
                // from the store's current ShowValue.
                this.TB_Addr.Text = string.Format("{0} = ", store.Address);
                WriteText = store.ShowValue;
            }
            else
            {
                this.TB_Addr.Text = "";
                WriteText = "";
            }

            // The X/Y base test comes before the BOOL test, so an X or Y bit shows only the force
            // buttons even if its type is BOOL. Exactly one group of buttons is visible for a
            // non-null store.
            if (store == null)
            {
                BN_W.Visibility = Visibility.Collapsed;
                BN_WON.Visibility = Visibility.Collapsed;
                BN_WOFF.Visibility = Visibility.Collapsed;
                BN_FON.Visibility = Visibility.Collapsed;
                BN_FOFF.Visibility = Visibility.Collapsed;
                BN_FCANCEL.Visibility = Visibility.Collapsed;
                BN_FCANCEL_ALL.Visibility = Visibility.Collapsed;
            }
            else if (store.Bas?.E == Enum_IValBaseType.X || store.Bas?.E == Enum_IValBaseType.Y)
            {
                BN_W.Visibility = Visibility.Collapsed;
                BN_WON.Visibility = Visibility.Collapsed;
                BN_WOFF.Visibility = Visibility.Collapsed;
                BN_FON.Visibility = Visibility.Visible;
                BN_FOFF.Visibility = Visibility.Visible;
                BN_FCANCEL.Visibility = Visibility.Visible;
                BN_FCANCEL_ALL.Visibility = Visibility.Visible;
            }
            else if (store.Dat?.E == Enum_IValDataType.BOOL)
            {
                BN_W.Visibility = Visibility.Collapsed;
                BN_WON.Visibility = Visibility.Visible;
                BN_WOFF.Visibility = Visibility.Visible;
                BN_FON.Visibility = Visibility.Collapsed;
                BN_FOFF.Visibility = Visibility.Collapsed;
                BN_FCANCEL.Visibility = Visibility.Collapsed;
                BN_FCANCEL_ALL.Visibility = Visibility.Collapsed;
            }
            else
            {
                BN_W.Visibility = Visibility.Visible;
                BN_WON.Visibility = Visibility.Collapsed;
                BN_WOFF.Visibility = Visibility.Collapsed;
                BN_FON.Visibility = Visibility.Collapsed;
                BN_FOFF.Visibility = Visibility.Collapsed;
                BN_FCANCEL.Visibility = Visibility.Collapsed;
                BN_FCANCEL_ALL.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Holds the types produced in OnCoreChanged; its change hook does nothing.
        /// </summary>
        public IList<IValDataType> DataTypeList
        {
            get
            {
                return (IList<IValDataType>)this.GetValue(DataTypeListProperty);
            }
            set
            {
                this.SetValue(DataTypeListProperty, value);
            }
        }

        // 依存関係プロパティの定義
        public static readonly DependencyProperty DataTypeListProperty = DependencyProperty.Register(
            "DataTypeList",
            typeof(IList<IValDataType>),
            typeof(LadValWriteWidget),
            new PropertyMetadata(
                null,
                new PropertyChangedCallback(OnPropertyChanged_DataTypeList)
            ));

        // 依存関係プロパティの値が変化したイベント
        private static void OnPropertyChanged_DataTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValWriteWidget) ((LadValWriteWidget)d).OnDataTypeListChanged(e);
        }

        // データタイプリストが変わった
        protected void OnDataTypeListChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The selected display type; IvRequestWrite sends it with the text, and a user change
        /// triggers text conversion.
        /// </summary>
        public IValDataType CurrentDataType
        {
            get
            {
                return (IValDataType)this.GetValue(CurrentDataTypeProperty);
            }
            set
            {
                this.SetValue(CurrentDataTypeProperty, value);
            }
        }

        // 依存関係プロパティの定義
        public static readonly DependencyProperty CurrentDataTypeProperty = DependencyProperty.Register(
            "CurrentDataType",
            typeof(IValDataType),
            typeof(LadValWriteWidget),
            new PropertyMetadata(
                null,
                new PropertyChangedCallback(OnPropertyChanged_CurrentDataType)
            ));

        // 依存関係プロパティの値が変化したイベント
        private static void OnPropertyChanged_CurrentDataType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValWriteWidget) ((LadValWriteWidget)d).OnCurrentDataTypeChanged(e);
        }

        // カレントデータタイプが変わった
        private bool currentdatatype_changing;

        /// <summary>
        /// Conversion runs only for a user change with both the old and new type set. The old
        /// type's size picks the 16- or 32-bit branch, and a new type not listed in the matching
        /// switch leaves WriteText untouched.
        /// </summary>
        protected void OnCurrentDataTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.currentdatatype_changing == false)
            {
                var oldcdt = e.OldValue as IValDataType;
                var newcdt = e.NewValue as IValDataType;

                if (oldcdt != null && newcdt != null)
                {
                    // The text is first turned into the raw unsigned bit pattern of the old type,
                    // then that pattern is printed in the new type.
                    if (oldcdt.SizeOf == 2)
                    {
                        // A failed TryParse sets its out value to 0, so text that does not parse
                        // under the old type becomes 0 after the switch.
                        UInt16 uv = 0;
                        Int16 iv = 0;
                        switch (oldcdt.E)
                        {
                            case Enum_IValDataType.WORD:
                                // Signed text is reinterpreted as bits: "-1" gives iv -1, then uv
                                // 0xFFFF (65535).
                                if (Int16.TryParse(WriteText, out iv))
                                    uv = (UInt16)iv;
                                break;
                            case Enum_IValDataType.UWORD:
                                UInt16.TryParse(WriteText, out uv);
                                break;
                            case Enum_IValDataType.BCD:
                                // Decimal digits are packed one per nibble: "1234" becomes 0x1234.
                                // Only the last four digits survive, so "12345" becomes 0x2345.
                                if (UInt16.TryParse(WriteText, out uv))
                                    uv = (UInt16)(uv % 10 | ((uv / 10) % 10 << 4) | ((uv / 100) % 10 << 8) | ((uv / 1000) % 10 << 12));
                                break;
                            case Enum_IValDataType.HEX:
                                // An optional 0x prefix in any case is accepted, and the rest is
                                // parsed as hex.
                                if (WriteText.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                                    UInt16.TryParse(WriteText.SafeSub(2), System.Globalization.NumberStyles.HexNumber, null, out uv);
                                else
                                    UInt16.TryParse(WriteText, System.Globalization.NumberStyles.HexNumber, null, out uv);
                                break;
                        }

                        switch (newcdt.E)
                        {
                            case Enum_IValDataType.WORD:
                                // The cast reinterprets the bits, so 0xFFFF shows as -1.
                                iv = (Int16)uv;
                                WriteText = "" + iv;
                                break;
                            case Enum_IValDataType.UWORD:
                                WriteText = "" + uv;
                                break;
                            case Enum_IValDataType.BCD:
                                // Nibbles are unpacked as decimal digits: 0x1234 shows as 1234. A
                                // nibble above 9 still counts by its value, so 0x00AB gives
                                // 10*10+11 = 111.
                                uv = (UInt16)((uv & 15) + (((uv >> 4) & 15) * 10) + (((uv >> 8) & 15) * 100) + (((uv >> 12) & 15) * 1000));
                                WriteText = "" + uv;
                                break;
                            case Enum_IValDataType.HEX:
                                // Always four uppercase digits without a prefix, for example 255
                                // becomes "00FF", which the HEX parse above reads back.
                                WriteText = string.Format("{0:X4}", uv);
                                break;
                        }
                    }
                    else if (oldcdt.SizeOf == 4)
                    {
                        // Same scheme as the 16-bit branch, widened to 32 bits and eight digits or
                        // nibbles.
                        UInt32 uv = 0;
                        Int32 iv = 0;
                        switch (oldcdt.E)
                        {
                            case Enum_IValDataType.DWORD:
                                if (Int32.TryParse(WriteText, out iv))
                                    uv = (UInt32)iv;
                                break;
                            case Enum_IValDataType.UDWORD:
                                UInt32.TryParse(WriteText, out uv);
                                break;
                            case Enum_IValDataType.DBCD:
                                // "12345678" becomes 0x12345678, and digits beyond the eighth are
                                // dropped.
                                if (UInt32.TryParse(WriteText, out uv))
                                    uv = (uv % 10) | ((uv / 10 % 10) << 4) | ((uv / 100 % 10) << 8) | ((uv / 1000 % 10) << 12) | ((uv / 10000 % 10) << 16) | ((uv / 100000 % 10) << 20) | ((uv / 1000000 % 10) << 24) | ((uv / 10000000 % 10) << 28);
                                break;
                            case Enum_IValDataType.DHEX:
                                if (WriteText.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                                    UInt32.TryParse(WriteText.SafeSub(2), System.Globalization.NumberStyles.HexNumber, null, out uv);
                                else
                                    UInt32.TryParse(WriteText, System.Globalization.NumberStyles.HexNumber, null, out uv);
                                break;
                        }
                        switch (newcdt.E)
                        {
                            case Enum_IValDataType.DWORD:
                                iv = (Int32)uv;
                                WriteText = "" + iv;
                                break;
                            case Enum_IValDataType.UDWORD:
                                WriteText = "" + uv;
                                break;
                            case Enum_IValDataType.DBCD:
                                // Eight nibbles are unpacked as decimal digits, so 0x12345678
                                // shows as 12345678.
                                uv = ((uv & 15) + (((uv >> 4) & 15) * 10) + (((uv >> 8) & 15) * 100) + (((uv >> 12) & 15) * 1000)
                                    + (((uv >> 16) & 15) * 10000) + (((uv >> 20) & 15) * 100000) + (((uv >> 24) & 15) * 1000000) + (((uv >> 28) & 15) * 10000000));
                                WriteText = "" + uv;
                                break;
                            case Enum_IValDataType.DHEX:
                                // Eight uppercase hex digits, for example 255 becomes "000000FF".
                                WriteText = string.Format("{0:X8}", uv);
                                break;
                        }
                    }
                }
            }
        }

        public string WriteText
        {
            get
            {
                return (string)this.GetValue(WriteTextProperty);
            }
            set
            {
                this.SetValue(WriteTextProperty, value);
            }
        }

        // 依存関係プロパティの定義
        public static readonly DependencyProperty WriteTextProperty = DependencyProperty.Register(
            "WriteText",
            typeof(string),
            typeof(LadValWriteWidget),
            new PropertyMetadata(
                string.Empty,
                new PropertyChangedCallback(OnPropertyChanged_WriteText)
            ));

        // 依存関係プロパティの値が変化したイベント
        private static void OnPropertyChanged_WriteText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValWriteWidget) ((LadValWriteWidget)d).OnWriteTextChanged(e);
        }

        // ライトテキストが変わった
        protected void OnWriteTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        // 書込み要求
        public event LadUnitWriteEventHandler RequestWrite;

        // 書込み発行
        protected void IvRequestWrite(LadUnitWriteEvent _e)
        {
            // Nothing is raised when the store has no parent or no data type is selected, and the
            // text is passed on as typed, without checks here.
            var store = this.Core?.Store;
            var info = store?.Parent;
            if (info == null) return;
            var datatype = CurrentDataType;
            if (datatype == null) return;
            var text = WriteText;

            // The handler receives the request kind together with the store's parent, the store,
            // the chosen type and the text.
            var e = new LadUnitWriteEventArgs(_e, info, store, datatype, text);
            RequestWrite?.Invoke(this, e);
        }

        private void BN_W_Click(object sender, RoutedEventArgs e)
        {
            IvRequestWrite(LadUnitWriteEvent.Write);
        }

        private void BN_WON_Click(object sender, RoutedEventArgs e)
        {
            // WriteText is set before the request, so the event carries the literal "ON" and the
            // box shows what was sent.
            WriteText = "ON";
            IvRequestWrite(LadUnitWriteEvent.Write);
        }

        private void BN_WOFF_Click(object sender, RoutedEventArgs e)
        {
            WriteText = "OFF";
            IvRequestWrite(LadUnitWriteEvent.Write);
        }

        /// <summary>
        /// Force sends ON or OFF like the write buttons but with the Force kind. These buttons are
        /// shown only for X or Y bases.
        /// </summary>
        private void BN_FON_Click(object sender, RoutedEventArgs e)
        {
            WriteText = "ON";
            IvRequestWrite(LadUnitWriteEvent.Force);
        }

        private void BN_FOFF_Click(object sender, RoutedEventArgs e)
        {
            WriteText = "OFF";
            IvRequestWrite(LadUnitWriteEvent.Force);
        }

        private void BN_FCANCEL_Click(object sender, RoutedEventArgs e)
        {
            // Cancel requests still carry the current WriteText, since IvRequestWrite always sends
            // it.
            IvRequestWrite(LadUnitWriteEvent.CancelForce);
        }

        private void BN_FCANCEL_ALL_Click(object sender, RoutedEventArgs e)
        {
            IvRequestWrite(LadUnitWriteEvent.CancelAllForce);
        }
    }
}
