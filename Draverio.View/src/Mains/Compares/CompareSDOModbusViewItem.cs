/*
 * Holds one old/new pair of Modbus device entries for a row in the comparison list, and gives each
 * compared field a background brush for the old side and one for the new side. Each `*_Bg` getter
 * passes the same field from both items to a `CompareAndFill` overload. That overload returns
 * white when the values match or both are missing, and otherwise the side's highlight: light red
 * for old, light green for new. The brushes are static, so every row shares them. `Dispose` drops
 * both items, after which every getter returns the default brush.
 */
using System;
using System.Windows.Media;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;

namespace Draverio.View.Mains.Compares {
    /// <summary>比較画面:デバイス一覧:1項目</summary>
    public class CompareSDOModbusViewItem {

        /// <summary>背景:強調色 無</summary>
        public static Brush Brush_Default = Brushes.White;

        /// <summary>背景:強調色 削除</summary>
        public static Brush Brush_Removed = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xc0, 0xc0));

        /// <summary>背景:強調色 追加</summary>
        public static Brush Brush_Created = new SolidColorBrush(Color.FromArgb(0xff, 0xc0, 0xff, 0xc0));

        /// <summary>
        /// Freezing makes the shared brushes unmodifiable, so WPF can use them from any thread and
        /// across all rows without tracking changes.
        /// </summary>
        static CompareSDOModbusViewItem() {
            Brush_Default.Freeze();
            Brush_Removed.Freeze();
            Brush_Created.Freeze();
        }

        /// <summary>古いデバイス</summary>
        private ISDOModbusItem olditem;

        /// <summary>新しいデバイス</summary>
        private ISDOModbusItem newitem;

        /// <summary>コンストラクタ</summary>
        /// <param name="_olditem">古いデバイス</param>
        /// <param name="_newitem">新しいデバイス</param>
        public CompareSDOModbusViewItem(ISDOModbusItem _olditem, ISDOModbusItem _newitem) {
            // Either item may be null, for a device found on one side only; the getters use `?.`,
            // so with `olditem` null and `newitem` set, each field yields `Brush_Removed` on the
            // old side and `Brush_Created` on the new side.
            olditem = _olditem;
            newitem = _newitem;
        }

        /// <summary>解放</summary>
        public void Dispose() {
            // With both references null, every `*_Bg` getter hits the first check in
            // `CompareAndFill` and returns `Brush_Default`.
            olditem = null;
            newitem = null;
        }

        /// <summary>古いデバイス</summary>
        public ISDOModbusItem OldItem { get { return olditem; } }

        /// <summary>新しいデバイス</summary>
        public ISDOModbusItem NewItem { get { return newitem; } }

        /// <summary>古いデバイス</summary>
        public Brush Old_NodeId_Bg { get { return CompareAndFill(olditem?.NodeId, newitem?.NodeId, Brush_Removed); } }

        /// <summary>新しいデバイス</summary>
        public Brush New_NodeId_Bg { get { return CompareAndFill(olditem?.NodeId, newitem?.NodeId, Brush_Created); } }

        /// <summary>古いデバイス</summary>
        public Brush Old_RW_Bg { get { return CompareAndFill(olditem?.RW, newitem?.RW, Brush_Removed); } }

        /// <summary>新しいデバイス</summary>
        public Brush New_RW_Bg { get { return CompareAndFill(olditem?.RW, newitem?.RW, Brush_Created); } }

        /// <summary>古いデバイス</summary>
        public Brush Old_SlaveAddress_Bg { get { return CompareAndFill(olditem?.SlaveAddress, newitem?.SlaveAddress, Brush_Removed); } }

        /// <summary>新しいデバイス</summary>
        public Brush New_SlaveAddress_Bg { get { return CompareAndFill(olditem?.SlaveAddress, newitem?.SlaveAddress, Brush_Created); } }

        /// <summary>古いデバイス</summary>
        public Brush Old_SlaveCount_Bg { get { return CompareAndFill(olditem?.SlaveCount, newitem?.SlaveCount, Brush_Removed); } }

        /// <summary>新しいデバイス</summary>
        public Brush New_SlaveCount_Bg { get { return CompareAndFill(olditem?.SlaveCount, newitem?.SlaveCount, Brush_Created); } }

        /// <summary>古いデバイス</summary>
        public Brush Old_MasteAddress_Bg { get { return CompareAndFill(olditem?.MasteAddress, newitem?.MasteAddress, Brush_Removed); } }

        /// <summary>新しいデバイス</summary>
        public Brush New_MasteAddress_Bg { get { return CompareAndFill(olditem?.MasteAddress, newitem?.MasteAddress, Brush_Created); } }

        #region 比較と色付け

        /// <summary>比較と色付け処理</summary>
        private Brush CompareAndFill(ILadVal v0, ILadVal v1, Brush brush) {
            // Two missing values count as equal, so the cell stays white.
            if (v0 == null && v1 == null) { return Brush_Default; }
            // A value that exists on one side only always counts as a difference, whichever side
            // is missing.
            if (v0 == null) { return brush; }
            if (v1 == null) { return brush; }
            // Equality is whatever `ILadVal.CompareTo` reports as 0; for example, the same slave
            // address on both sides gives 0 and a white cell.
            if (v0.CompareTo(v1) == 0) { return Brush_Default; }
            return brush;
        }


        /// <summary>デバイス:オプション比較と色付け処理</summary>
        private Brush CompareAndFill(ISDOModbusRW rw0, ISDOModbusRW rw1, Brush brush) {
            // Same null rules as the `ILadVal` overload, but the read/write setting is compared
            // only through its `E` values with `==`, not through `CompareTo`.
            if (rw0 == null && rw1 == null) { return Brush_Default; }
            if (rw0 == null) { return brush; }
            if (rw1 == null) { return brush; }
            if (rw0.E == rw1.E) { return Brush_Default; }
            return brush;
        }
        #endregion

    }
}
