/*
 * Code-behind for the WPF control that edits TECAM key points in a data grid. Core holds the
 * FreeParams that owns the list, and KeyPoint holds the point the context menu acts on. Their
 * change hooks are empty virtual methods that derived controls can override. The menu adds a point
 * left or right of KeyPoint, or removes it, through Core. A right-click selects the row under the
 * mouse and refreshes which menu items are enabled. Ending a line-type cell edit writes the
 * ComboBox choice to the point's LineType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees
{
    /// <summary>
    /// Represents a control that edits the key points of TECAM.
    /// </summary>
    public partial class FreeView : UserControl
    {
        public FreeView()
        {
            this.InitializeComponent();
        }

        #region Dependency Property : Core
        public static readonly DependencyProperty CoreProperty =
                DependencyProperty.Register("Core", typeof(FreeParams), typeof(FreeView),
                new PropertyMetadata(null, new PropertyChangedCallback(FreeView.OnPropertyChanged_Core)));
        public FreeParams Core
        {
            get { return (FreeParams)this.GetValue(FreeView.CoreProperty); }
            set { this.SetValue(FreeView.CoreProperty, value); }
        }
        /// <summary>
        /// Forwards to the instance hook only when the owner is a FreeView.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FreeView)
                ((FreeView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Dependency Property : KeyPoint
        public static readonly DependencyProperty KeyPointProperty =
                DependencyProperty.Register("KeyPoint", typeof(FreeParamsKeyPoint), typeof(FreeView),
                new PropertyMetadata(null, new PropertyChangedCallback(FreeView.OnPropertyChanged_KeyPoint)));
        public FreeParamsKeyPoint KeyPoint
        {
            get { return (FreeParamsKeyPoint)this.GetValue(FreeView.KeyPointProperty); }
            set { this.SetValue(FreeView.KeyPointProperty, value); }
        }
        private static void OnPropertyChanged_KeyPoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FreeView)
                ((FreeView)d).OnKeyPointChanged(e);
        }
        protected virtual void OnKeyPointChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        //event
        private void MI_AddLeft_Click(object sender, RoutedEventArgs e)
        {
            // Core must be set whenever KeyPoint is, because these handlers dereference it.
            this.Core.AddLeft(this.KeyPoint);
        }
        private void MI_AddRight_Click(object sender, RoutedEventArgs e)
        {
            this.Core.AddRight(this.KeyPoint);
        }
        private void MI_Remove_Click(object sender, RoutedEventArgs e)
        {
            this.Core.Remove(this.KeyPoint);
        }

        private void CM_RightButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The first and last points are fixed ends. For example, with 4 points, ID 0 allows
            // only AddRight, ID 3 allows only AddLeft, and ID 1 allows all three items.
            this.MI_AddLeft.IsEnabled = (this.KeyPoint != null && this.KeyPoint.ID > 0);
            this.MI_AddRight.IsEnabled = (this.KeyPoint != null && this.KeyPoint.ID + 1 < this.Core.KeyPoints.Count);
            // Remove needs the point to be neither first nor last, so both end points always stay.
            this.MI_Remove.IsEnabled = (this.KeyPoint != null && this.KeyPoint.ID > 0 && this.KeyPoint.ID + 1 < this.Core.KeyPoints.Count);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancelled edits leave the key point unchanged.
            if (e.EditAction == DataGridEditAction.Cancel)
                return;
            if (!(e.Row.DataContext is FreeParamsKeyPoint))
                return;
            var keypoint = (FreeParamsKeyPoint)e.Row.DataContext;
            // Only the line-type column is written here, from the editing ComboBox's selected
            // item. Assigning LineType runs _SetLineType and its notifications.
            if (e.Column == this.ColumnL && e.EditingElement is ComboBox)
            {
                var cmb = (ComboBox)e.EditingElement;
                keypoint.LineType = (LineType)cmb.SelectedItem;
            }
        }

        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // iteratively traverse the visual tree
            while ((dep != null) &&
                   !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            DataGridRow row = dep as DataGridRow;
            if (row != null)
                row.IsSelected = true;

            // Repeats the enable rules from the menu's visibility handler, using whatever KeyPoint
            // holds at this moment.
            this.MI_AddLeft.IsEnabled = (this.KeyPoint != null && this.KeyPoint.ID > 0);
            this.MI_AddRight.IsEnabled = (this.KeyPoint != null && this.KeyPoint.ID + 1 < this.Core.KeyPoints.Count);
            this.MI_Remove.IsEnabled = (this.KeyPoint != null && this.KeyPoint.ID > 0 && this.KeyPoint.ID + 1 < this.Core.KeyPoints.Count);
        }
    }
}
