/*
 * A floating label shown while rows or columns are dragged in an MDataGrid. It shows an insert
 * message chosen from the S properties and sets its Canvas position to the grid cell given by TX
 * and TY. Each of the six dependency properties calls Update when it changes. Update runs again
 * once the control is loaded and has found its enclosing MDataGrid, which it releases on unload.
 * Whenever SX is non-negative, the column message takes priority over any row message.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.DataGrids
{
    using Draverio.Common;
    using Draverio.Common.Properties;

    public partial class MDataGridMovingLabel : UserControl
    {
        /// <summary>
        /// SX and SY default to -1; with both negative, Update leaves the message text as it was.
        /// </summary>
        public static readonly DependencyProperty SXProperty = DependencyProperty.Register("SX", typeof(int), typeof(MDataGridMovingLabel), new PropertyMetadata(-1, OnPropertyChanged_SX));
        public static readonly DependencyProperty SYProperty = DependencyProperty.Register("SY", typeof(int), typeof(MDataGridMovingLabel), new PropertyMetadata(-1, OnPropertyChanged_SY));
        /// <summary>
        /// SW and SH are the counts shown in the message; values above 1 select the plural wording.
        /// </summary>
        public static readonly DependencyProperty SWProperty = DependencyProperty.Register("SW", typeof(int), typeof(MDataGridMovingLabel), new PropertyMetadata(0, OnPropertyChanged_SW));
        public static readonly DependencyProperty SHProperty = DependencyProperty.Register("SH", typeof(int), typeof(MDataGridMovingLabel), new PropertyMetadata(0, OnPropertyChanged_SH));
        /// <summary>
        /// TX and TY default to -1, and Update positions the label only when both are non-negative.
        /// </summary>
        public static readonly DependencyProperty TXProperty = DependencyProperty.Register("TX", typeof(int), typeof(MDataGridMovingLabel), new PropertyMetadata(-1, OnPropertyChanged_TX));
        public static readonly DependencyProperty TYProperty = DependencyProperty.Register("TY", typeof(int), typeof(MDataGridMovingLabel), new PropertyMetadata(-1, OnPropertyChanged_TY));

        /// <summary>
        /// The enclosing grid, found on load and cleared on unload; while it is null, Update skips
        /// both the new-row check and positioning.
        /// </summary>
        private MDataGrid parent;

        public MDataGridMovingLabel()
        {
            this.InitializeComponent();
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        public int SX
        {
            get { return (int)this.GetValue(SXProperty); }
            set { this.SetValue(SXProperty, value); }
        }

        private static void OnPropertyChanged_SX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridMovingLabel)
                ((MDataGridMovingLabel)d).OnSXChanged(e);
        }

        /// <summary>
        /// Virtual so that a subclass can extend the reaction; the base recomputes text and
        /// position.
        /// </summary>
        protected virtual void OnSXChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public int SY
        {
            get { return (int)this.GetValue(SYProperty); }
            set { this.SetValue(SYProperty, value); }
        }

        private static void OnPropertyChanged_SY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridMovingLabel)
                ((MDataGridMovingLabel)d).OnSYChanged(e);
        }

        protected virtual void OnSYChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public int SW
        {
            get { return (int)this.GetValue(SWProperty); }
            set { this.SetValue(SWProperty, value); }
        }

        private static void OnPropertyChanged_SW(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridMovingLabel)
                ((MDataGridMovingLabel)d).OnSWChanged(e);
        }

        protected virtual void OnSWChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public int SH
        {
            get { return (int)this.GetValue(SHProperty); }
            set { this.SetValue(SHProperty, value); }
        }

        private static void OnPropertyChanged_SH(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridMovingLabel)
                ((MDataGridMovingLabel)d).OnSHChanged(e);
        }

        protected virtual void OnSHChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public int TX
        {
            get { return (int)this.GetValue(TXProperty); }
            set { this.SetValue(TXProperty, value); }
        }

        private static void OnPropertyChanged_TX(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridMovingLabel)
                ((MDataGridMovingLabel)d).OnTXChanged(e);
        }

        protected virtual void OnTXChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public int TY
        {
            get { return (int)this.GetValue(TYProperty); }
            set { this.SetValue(TYProperty, value); }
        }

        private static void OnPropertyChanged_TY(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridMovingLabel)
                ((MDataGridMovingLabel)d).OnTYChanged(e);
        }

        protected virtual void OnTYChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// 更新界面上的信息及坐标
        /// </summary>
        public void Update()
        {
            // 使用文字
            if (this.SX >= 0)
            {
                if (this.SW > 1)
                    this.TL_Message.Text = string.Format(Draverio.Common.Properties.Resources.Format_InsertColumnsHere_0Column_1Count, this.SX, this.SW);
                else
                    this.TL_Message.Text = string.Format(Draverio.Common.Properties.Resources.Format_InsertColumnHere_0Column, this.SX);
            }
            else if (this.SY >= 0)
            {
                // A row index at or past the grid's item count is the slot after the last row, so
                // the new-row message wins regardless of SH: with 3 items and SY 3, this branch is
                // taken.
                if (this.parent != null && this.SY >= this.parent.ItemsSource.Cast<object>().Count())
                    this.TL_Message.Text = string.Format(Draverio.Common.Properties.Resources.Format_InsertNewRowHere);
                else if (this.SH > 1)
                    this.TL_Message.Text = string.Format(Draverio.Common.Properties.Resources.Format_InsertRowsHere_0Row_1Count, this.SY, this.SH);
                else
                    this.TL_Message.Text = string.Format(Draverio.Common.Properties.Resources.Format_InsertRowHere_0Row, this.SY);
            }

            // 使用坐标
            if (this.parent != null && this.TX >= 0 && this.TY >= 0 && this.Parent is UIElement)
            {
                // The label's logical Parent must be a UIElement to serve as the reference; the
                // point for cell (TX, TY) relative to it becomes Canvas Left and Top.
                var position = this.parent.GetRelatePoint((UIElement)this.Parent, this.TX, this.TY, false, false);
                this.parent.GetRelatePoint((UIElement)this.Parent, this.TX, this.TY, true, true);

                Canvas.SetLeft(this, position.X);
                Canvas.SetTop(this, position.Y);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The grid is looked up on load because the ancestor chain exists only once the
            // control is in the tree; Update then refreshes using it.
            this.parent = WPFExtends.FindAncestor<MDataGrid>(this);
            this.Update();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // After unload, later Update calls behave as if no grid were found.
            this.parent = null;
        }
    }
}
