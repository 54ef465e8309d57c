/*
 * Dialog for editing the raw bytes of an object-dictionary item in three synchronized views:
 * decimal, prefixed hex and a space-separated raw byte dump. Setting Core copies the item's bytes
 * into Data, and each Data change rewrites all views except the one being typed in. Typed decimal
 * or hex text is converted into a new byte array whose width depends on the value's range or the
 * digit count. The Yes and No buttons only raise the IDialog events, and the host reads the edited
 * bytes from Data.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Common.Converters.Objects;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;

namespace Draverio.View.MotionControls.Dialogs
{
    /// <summary>
    /// SetObjectValueDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SetObjectValueDialog : UserControl, IDialog
    {
        public SetObjectValueDialog ()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core",
                typeof(IObjectItemWrapper),
                typeof(SetObjectValueDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        public IObjectItemWrapper Core
        {
            get
            {
                return (IObjectItemWrapper)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        private static void OnPropertyChanged_Core(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as SetObjectValueDialog)?.OnCoreChanged(e);
        }

        /// <summary>
        /// A null Core or null item data becomes an empty array, which OnDataChanged shows as
        /// cleared boxes.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Data = this.Core?.Data ?? new byte[0];
        }

        /// <summary>
        /// The default is a single shared empty array instance.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data",
                typeof(byte[]),
                typeof(SetObjectValueDialog),
                new PropertyMetadata(new byte[0], OnPropertyChanged_Data));

        public byte[] Data
        {
            get
            {
                return (byte[])this.GetValue(DataProperty);
            }
            set
            {
                this.SetValue(DataProperty, value);
            }
        }

        private static void OnPropertyChanged_Data(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as SetObjectValueDialog)?.OnDataChanged(e);
        }

        /// <summary>
        /// A null or empty array clears all three boxes; the ignore flags are checked so the box
        /// the user is typing in is not cleared under them.
        /// </summary>
        protected virtual void OnDataChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Data == null || this.Data.Length == 0)
            {
                if (!this._tx_decimal_ignore)
                {
                    this._tx_decimal_ignore = true;
                    this.TX_Decimal.Text = string.Empty;
                    this._tx_decimal_ignore = false;
                }
                if (!this._tx_hex_ignore)
                {
                    this._tx_hex_ignore = true;
                    this.TX_Hex.Text = string.Empty;
                    this._tx_hex_ignore = false;
                }
                this.TX_RawData.Text = string.Empty;
                return;
            }
            // Only lengths 1, 2 and 4 get a decimal rendering, as unsigned values; BitConverter
            // reads in the machine's byte order.
            if (!this._tx_decimal_ignore)
            {
                this._tx_decimal_ignore = true;
                if (this.Data.Length == 1)
                    this.TX_Decimal.Text = this.Data[0].ToString();
                else if (this.Data.Length == 2)
                    this.TX_Decimal.Text = BitConverter.ToUInt16(this.Data, 0).ToString();
                else if (this.Data.Length == 4)
                    this.TX_Decimal.Text = BitConverter.ToUInt32(this.Data, 0).ToString();
                this._tx_decimal_ignore = false;
            }
            // Example: Data {0x2C, 0x01} on a little-endian machine shows as 300 and 0x012C.
            if (!this._tx_hex_ignore)
            {
                this._tx_hex_ignore = true;
                if (this.Data.Length == 1)
                    this.TX_Hex.Text = string.Format("0x{0:X2}", this.Data[0]);
                else if (this.Data.Length == 2)
                    this.TX_Hex.Text = string.Format("0x{0:X4}", BitConverter.ToUInt16(this.Data, 0));
                else if (this.Data.Length == 4)
                    this.TX_Hex.Text = string.Format("0x{0:X8}", BitConverter.ToUInt32(this.Data, 0));
                this._tx_hex_ignore = false;
            }
            // The raw view has no ignore flag because it is never edited through a handler here,
            // so it is always refreshed.
            this.TX_RawData.Text = new QConverter_ByteArray()
            {
                IsHex = true,
                IsWith0x = false,
                IsSplit = true,
                SplitSymbol = ' ',
            }.ToSource(this.Data);
        }

        /// <summary>
        /// Caption text from the shared resources, for the host to show as the dialog's title.
        /// </summary>
        public object Title
        {
            get
            {
                return Common.Properties.Resources.MC_Value_Modify_Dialog;
            }
        }


        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Set while the decimal box is either being written or being parsed, so the two directions
        /// do not loop.
        /// </summary>
        private bool _tx_decimal_ignore = false;
        /// <summary>
        /// Picks the narrowest width that fits, trying the signed type before the unsigned one at
        /// each size. Example: "300" is outside sbyte and byte but inside Int16, so Data becomes
        /// two bytes; "-1" fits sbyte and becomes the single byte 0xFF.
        /// </summary>
        private void TX_Decimal_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this._tx_decimal_ignore)
                return;
            this._tx_decimal_ignore = true;
            try
            {
                // Parse errors and the explicit overflow both land in the catch below, which marks
                // the box and keeps the previous Data.
                var value = long.Parse(this.TX_Decimal.Text.Trim());
                if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
                    this.Data = new byte[] { (byte)value };
                else if (value >= byte.MinValue && value <= byte.MaxValue)
                    this.Data = new byte[] { (byte)value };
                else if (value >= Int16.MinValue && value <= Int16.MaxValue)
                    this.Data = BitConverter.GetBytes((Int16)value);
                else if (value >= byte.MinValue && value <= UInt16.MaxValue)
                    this.Data = BitConverter.GetBytes((UInt16)value);
                else if (value >= Int32.MinValue && value <= Int32.MaxValue)
                    this.Data = BitConverter.GetBytes((Int32)value);
                else if (value >= byte.MinValue && value <= uint.MaxValue)
                    this.Data = BitConverter.GetBytes((UInt32)value);
                else
                    throw new OverflowException(Common.Properties.Resources.MC_ValueOutOfRange);
                this.TX_Decimal.Decoration = Enum_MTextDecoration.None;
                this.TX_Decimal.ToolTip = null;
            }
            catch (Exception exp)
            {
                this.TX_Decimal.Decoration = Enum_MTextDecoration.ErrorRedWaveLine;
                this.TX_Decimal.ToolTip = exp.Message;
            }
            finally
            {
                // Reset in finally so that a failed parse does not block later updates from Data.
                this._tx_decimal_ignore = false;
            }
        }

        private bool _tx_hex_ignore = false;
        /// <summary>
        /// The width comes from the number of hex digits, not from the value. Example: "0x1F4"
        /// loses its prefix, has 3 digits, parses as UInt16 500 and becomes two bytes, so the
        /// decimal box shows 500.
        /// </summary>
        private void TX_Hex_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this._tx_hex_ignore)
                return;
            // A leading 0x in either case is passed to SafeSub before the digits are counted.
            var s = this.TX_Hex.Text.Trim();
            if (s.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                s = s.SafeSub(2);
            this._tx_hex_ignore = true;
            try
            {
                // Empty text falls into this branch, where byte.Parse throws and the box is marked
                // as an error.
                if (s.Length <= 2)
                    this.Data = new byte[] { byte.Parse(s, System.Globalization.NumberStyles.HexNumber) };
                else if (s.Length <= 4)
                    this.Data = BitConverter.GetBytes(UInt16.Parse(s, System.Globalization.NumberStyles.HexNumber));
                else if (s.Length <= 8)
                    this.Data = BitConverter.GetBytes(int.Parse(s, System.Globalization.NumberStyles.HexNumber));
                else
                    throw new OverflowException(Common.Properties.Resources.MC_ValueOutOfRange);
                this.TX_Hex.Decoration = Enum_MTextDecoration.None;
                this.TX_Hex.ToolTip = null;
            }
            catch (Exception exp)
            {
                this.TX_Hex.Decoration = Enum_MTextDecoration.ErrorRedWaveLine;
                this.TX_Hex.ToolTip = exp.Message;
            }
            finally
            {
                this._tx_hex_ignore = false;
            }
        }


        /// <summary>
        /// Only forwards to the Yes event; the host is expected to read Data afterwards.
        /// </summary>
        private void BN_Ensure_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        private void BN_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
