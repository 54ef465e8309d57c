/*
 * Lets the user edit a CsvWriteConfig for CSV export through radio buttons and check boxes, and
 * reports the outcome through Yes and No events. Setting Config pushes its values into the
 * controls, and each Checked handler writes one choice back into the current Config and switches
 * which related panel or check box is shown. The two zero check boxes mirror a single
 * MinimumRemap2Zero flag, and only the one that matches the scan orientation is visible.
 */
using System;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Dialogs;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.IO.Csvs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Dialogs
{
    public partial class CADCsvExportDialog : UserControl, IDialog
    {
        public CADCsvExportDialog()
        {
            InitializeComponent();
            // Config must be assigned after InitializeComponent because the change callback uses
            // the named controls, and those exist only once the XAML has loaded.
            Config = new CsvWriteConfig();
        }
        public CsvWriteConfig Config
        {
            get { return (CsvWriteConfig)GetValue(ConfigProperty); }
            set { SetValue(ConfigProperty, value); }
        }
        public static readonly DependencyProperty ConfigProperty =
            DependencyProperty.Register("Config", typeof(CsvWriteConfig), typeof(CADCsvExportDialog), 
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChnaged_Config)));
        /// <summary>
        /// The property registration needs a static callback, so this one forwards the change to
        /// the instance that owns the property.
        /// </summary>
        private static void OnPropertyChnaged_Config(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADCsvExportDialog)
                ((CADCsvExportDialog)d).OnConfigChanged(e);
        }
        /// <summary>
        /// With a null Config every comparison is false, so all radios clear and both zero boxes
        /// collapse. A box that changes to checked here raises its Checked handler. That handler
        /// writes the same value back into Config, and for Span or Number it also sets SP_Span and
        /// SP_Number visibility, which this method never sets directly.
        /// </summary>
        protected void OnConfigChanged(DependencyPropertyChangedEventArgs e)
        {
            RX_X.IsChecked = Config?.Orientation == Enum_CsvScanOrientation.Horizontal;
            RX_Y.IsChecked = Config?.Orientation == Enum_CsvScanOrientation.Vertical;
            RX_Inc.IsChecked = Config?.Direction == Enum_CsvScanDirection.Positive;
            RX_Dec.IsChecked = Config?.Direction == Enum_CsvScanDirection.Negative;
            RX_PointAsRow.IsChecked = Config?.Layout == Enum_CsvLayoutOrientation.PointAsRow;
            RX_PointAxColumn.IsChecked = Config?.Layout == Enum_CsvLayoutOrientation.PointAsColumn;
            RX_Span.IsChecked = Config?.SizeFrom == Enum_CsvSizeFrom.Span;
            RX_Number.IsChecked = Config?.SizeFrom == Enum_CsvSizeFrom.Number;
            CK_X_Zero.Visibility = Config?.Orientation==Enum_CsvScanOrientation.Horizontal?
                Visibility.Visible:Visibility.Collapsed;
            CK_Y_Zero.Visibility = Config?.Orientation==Enum_CsvScanOrientation.Vertical?
                Visibility.Visible:Visibility.Collapsed;
            // Both boxes show the same flag, and only one of them is visible, chosen by the
            // orientation above.
            CK_X_Zero.IsChecked = Config?.MinimumRemap2Zero ?? false;
            CK_Y_Zero.IsChecked = Config?.MinimumRemap2Zero ?? false;
        }

        public object Title
        {
            get { return App.LS["Dialog.CAD.Csv.Export"]; }
        }
        /// <summary>
        /// The Yes and No button handlers raise these with this dialog as sender, so a handler can
        /// read Config from it.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void UI_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void UI_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// The radio handlers act only on Checked. When the other choice in a group becomes
        /// unchecked, no handler runs, so Config holds the last checked option. Without a Config,
        /// the visibility changes still follow the choice.
        /// </summary>
        private void RX_X_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.Orientation = Enum_CsvScanOrientation.Horizontal;
            CK_X_Zero.Visibility = Visibility.Visible;
            CK_Y_Zero.Visibility = Visibility.Collapsed;
        }

        private void RX_Y_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.Orientation = Enum_CsvScanOrientation.Vertical;
            CK_X_Zero.Visibility = Visibility.Collapsed;
            CK_Y_Zero.Visibility = Visibility.Visible;
        }

        private void RX_Inc_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.Direction = Enum_CsvScanDirection.Positive;
        }

        private void RX_Dec_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.Direction = Enum_CsvScanDirection.Negative;
        }

        private void RX_PointAsRow_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.Layout = Enum_CsvLayoutOrientation.PointAsRow;
        }

        private void RX_PointAxColumn_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.Layout = Enum_CsvLayoutOrientation.PointAsColumn;
        }

        private void RX_Span_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.SizeFrom = Enum_CsvSizeFrom.Span;
            SP_Span.Visibility = Visibility.Visible;
            SP_Number.Visibility = Visibility.Collapsed;
        }

        private void RX_Number_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.SizeFrom = Enum_CsvSizeFrom.Number;
            SP_Span.Visibility = Visibility.Collapsed;
            SP_Number.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Setting the other box raises that box's own handler, which sets the same flag and then
        /// sets this box to the value it already has. WPF raises no event when IsChecked does not
        /// change, so the mirroring stops after one round.
        /// </summary>
        private void CK_X_Zero_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.MinimumRemap2Zero = true;
            CK_Y_Zero.IsChecked = true;
        }

        private void CK_X_Zero_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.MinimumRemap2Zero = false;
            CK_Y_Zero.IsChecked = false;
        }

        private void CK_Y_Zero_Checked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.MinimumRemap2Zero = true;
            CK_X_Zero.IsChecked = true;
        }

        private void CK_Y_Zero_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Config != null) Config.MinimumRemap2Zero = false;
            CK_X_Zero.IsChecked = false;
        }

    }
}
