/*
 * Holds the old/new Modbus item pairs shown by the Modbus comparison view and colours each of
 * their fields. When the control becomes visible, a global setting picks between the classic grid
 * and the normal grid. Each CompareModbusViewItem pairs an old and a new item. For every compared
 * field it exposes two background brushes: the old side uses the red-tinted Removed brush and the
 * new side uses the green-tinted Created brush. Both turn white only when the field matches. The
 * three brushes are frozen statics shared by every row.
 */
using Draverio.Common;
using Draverio.Common.Compares.Modbuses;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Draverio.View.Mains.Compares
{
    public partial class CompareModbusView : UserControl
    {
        /// <summary>
        /// The default is a single empty array shared by all instances, so calling Add on the
        /// default list throws; callers replace the whole list instead.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IList<CompareModbusViewItem>), typeof(CompareModbusView), new PropertyMetadata(new CompareModbusViewItem[0], OnPropertyChanged_Items));

        public IList<CompareModbusViewItem> Items
        {
            get { return (IList<CompareModbusViewItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        /// <summary>
        /// Static WPF callback that forwards to the instance hook; the type test keeps other owners
        /// from being cast.
        /// </summary>
        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CompareModbusView)
            {
                ((CompareModbusView)d).OnItemsChanged(e);
            }
        }
        /// <summary>
        /// Empty hook for subclasses to react to a new Items list.
        /// </summary>
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public CompareModbusView()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The setting is read again each time the control turns visible, so a change takes
            // effect on the next show, not while the view stays open.
            if(e.Property == IsVisibleProperty &&
                this.IsVisible)
            {
                bool useclassic = Draverio.Common.App.MC.GS.UseClassicModbus;
                this.UI_ClassicDataGrid.Visibility = useclassic ? Visibility.Visible : Visibility.Collapsed;
                this.UI_DataGrid.Visibility = useclassic ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }

    public class CompareModbusViewItem : IDisposable
    {
        /// <summary>
        /// Static brushes used as cell backgrounds by every row.
        /// </summary>
        public static Brush Brush_Default;
        public static Brush Brush_Removed;
        public static Brush Brush_Created;

        static CompareModbusViewItem()
        {
            Brush_Default = Brushes.White;
            Brush_Removed = new SolidColorBrush(Color.FromArgb(255, 255, 192, 192));
            Brush_Created = new SolidColorBrush(Color.FromArgb(255, 192, 255, 192));
            // Frozen brushes are immutable and can be used from any thread, which lets all rows
            // share them.
            Brush_Default.Freeze();
            Brush_Removed.Freeze();
            Brush_Created.Freeze();
        }

        private IModbusItem olditem;
        private IModbusItem newitem;

        public CompareModbusViewItem(IModbusItem _olditem, IModbusItem _newitem)
        {
            this.olditem = _olditem;
            this.newitem = _newitem;
        }

        /// <summary>
        /// Only drops the references; afterwards both sides are null, so every brush property
        /// returns Brush_Default.
        /// </summary>
        public void Dispose()
        {
            olditem = null;
            newitem = null;
        }

        public IModbusItem OldItem
        {
            get { return olditem; }
        }

        public IModbusItem NewItem
        {
            get { return newitem; }
        }

        #region SlavePort porpoty

        /// <summary>
        /// Old_ and New_ properties use the same comparison and differ only in the highlight brush.
        /// If the old SlavePort differs from the new one, the old cell turns red and the new cell
        /// turns green.
        /// </summary>
        public Brush Old_SlavePort_Bg
        {
            get { return CompareAndFill(olditem?.SlavePort, newitem?.SlavePort, Brush_Removed); }
        }

        public Brush New_SlavePort_Bg
        {
            get { return CompareAndFill(olditem?.SlavePort, newitem?.SlavePort, Brush_Created); }
        }
        #endregion

        #region HandleCode porpoty
        public Brush Old_HandleCode_Bg
        {
            get { return CompareAndFill(olditem?.HandleCode, newitem?.HandleCode, Brush_Removed); }
        }

        public Brush New_HandleCode_Bg
        {
            get { return CompareAndFill(olditem?.HandleCode, newitem?.HandleCode, Brush_Created); }
        }
        #endregion

        #region SlaveAddress

        public Brush Old_SlaveAddress_Bg
        {
            get { return CompareAndFill(olditem?.SlaveAddress, newitem?.SlaveAddress, Brush_Removed); }
        }

        public Brush New_SlaveAddress_Bg
        {
            get { return CompareAndFill(olditem?.SlaveAddress, newitem?.SlaveAddress, Brush_Created); }
        }
        #endregion

        #region SlaveCount

        public Brush Old_SlaveCount_Bg
        {
            get { return CompareAndFill(olditem?.SlaveCount, newitem?.SlaveCount, Brush_Removed); }
        }

        public Brush New_SlaveCount_Bg
        {
            get { return CompareAndFill(olditem?.SlaveCount, newitem?.SlaveCount, Brush_Created); }
        }

        #endregion

        #region MasteAddress

        public Brush Old_MasteAddress_Bg
        {
            get { return CompareAndFill(olditem?.MasteAddress, newitem?.MasteAddress, Brush_Removed); }
        }

        public Brush New_MasteAddress_Bg
        {
            get { return CompareAndFill(olditem?.MasteAddress, newitem?.MasteAddress, Brush_Created); }
        }

        #endregion

        #region TriggerMode

        public Brush Old_TriggerMode_Bg
        {
            get { return CompareAndFill(olditem?.TriggerMode, newitem?.TriggerMode, Brush_Removed); }
        }

        public Brush New_TriggerMode_Bg
        {
            get { return CompareAndFill(olditem?.TriggerMode, newitem?.TriggerMode, Brush_Created); }
        }

        #endregion

        #region TriggerBit

        public Brush Old_TriggerBit_Bg
        {
            get { return CompareAndFill(olditem?.TriggerBit, newitem?.TriggerBit, Brush_Removed); }
        }

        public Brush New_TriggerBit_Bg
        {
            get { return CompareAndFill(olditem?.TriggerBit, newitem?.TriggerBit, Brush_Created); }
        }

        #endregion

        #region func

        /// <summary>
        /// Rules: both null gives default; exactly one null gives the highlight; otherwise values
        /// equal by CompareTo give default. For a row with no old item, every old-side value is
        /// null, so each field whose new value is set gets highlighted.
        /// </summary>
        private Brush CompareAndFill(ILadVal v0, ILadVal v1, Brush brush)
        {
            if (v0 == null && v1 == null) return Brush_Default;
            if (v0 == null) return brush;
            if (v1 == null) return brush;
            if (v0.CompareTo(v1) == 0) return Brush_Default;
            return brush;
        }

        /// <summary>
        /// Codes are judged equal by their E member alone.
        /// </summary>
        private Brush CompareAndFill(IModbusCode c0, IModbusCode c1, Brush brush)
        {
            if (c0 == null && c1 == null) return Brush_Default;
            if (c0 == null) return brush;
            if (c1 == null) return brush;
            if (c0.E == c1.E) return Brush_Default;
            return brush;
        }

        /// <summary>
        /// Trigger modes are also compared only through E, with the same null rules as above.
        /// </summary>
        private Brush CompareAndFill(IModbusTriggerMode mode0, IModbusTriggerMode mode1, Brush brush)
        {
            if (mode0 == null && mode1 == null) return Brush_Default;
            if (mode0 == null) return brush;
            if (mode1 == null) return brush;
            if (mode0.E == mode1.E) return Brush_Default;
            return brush;
        }

        #endregion
    }
}
