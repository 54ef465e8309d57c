/*
 * Edits the colour table that the rest of the configuration dialog shows, for a chosen usage and
 * status. Setting UsageList selects its first usage. Selecting a usage rebuilds StatusList from
 * the Common.App.RS entry, and that in turn selects the first status. Edits made through the
 * WinForms colour picker or through the shared ConfigAlphaDialog are appended to Modifies.
 * GetColor searches Modifies from newest to oldest before it falls back to Common.App.RS. While
 * the view is visible it keeps its AppConfigDialog ancestor in root, so each edit can refresh the
 * demo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Configs.Views
{
    using System.Windows.Media;
    using Common.Configs;
    using Common.Configs.Colors;
    using Common.Dialogs;
    using Common.UI;
    using Common.UI.Colors;
    using Configs.Colors;

    public partial class ConfigColorView : UserControl
    {
        /// <summary>
        /// Set when the view becomes visible and cleared when it is hidden; while it is null, edits
        /// do not refresh the demo.
        /// </summary>
        AppConfigDialog root;
        /// <summary>
        /// A single instance is reused for every alpha edit, and its Yes handler is attached once,
        /// here.
        /// </summary>
        ConfigAlphaDialog alphadialog;

        public ConfigColorView()
        {
            alphadialog = new ConfigAlphaDialog();
            alphadialog.Yes += AlphaDialog_Yes;
            InitializeComponent();
        }

        public static readonly DependencyProperty UsageListProperty = DependencyProperty.Register("UsageList", typeof(IList<IConfigColorUsage>), typeof(ConfigColorView), new PropertyMetadata(new IConfigColorUsage[0], OnPropertyChanged_UsageList));
        public IList<IConfigColorUsage> UsageList
        {
            get
            {
                return (IList<IConfigColorUsage>)GetValue(UsageListProperty);
            }
            set
            {
                SetValue(UsageListProperty, value);
            }
        }
        static void OnPropertyChanged_UsageList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigColorView)
                (d as ConfigColorView).OnUsageListChanged(e);
        }
        protected virtual void OnUsageListChanged(DependencyPropertyChangedEventArgs e)
        {
            // An empty list gives null, which clears the selection.
            SelectedUsage = UsageList.FirstOrDefault();
        }

        public static readonly DependencyProperty StatusListProperty = DependencyProperty.Register("StatusList", typeof(IList<IConfigColorStatus>), typeof(ConfigColorView), new PropertyMetadata(new IConfigColorStatus[0], OnPropertyChanged_StatusList));
        public IList<IConfigColorStatus> StatusList
        {
            get
            {
                return (IList<IConfigColorStatus>)GetValue(StatusListProperty);
            }
            set
            {
                SetValue(StatusListProperty, value);
            }
        }
        static void OnPropertyChanged_StatusList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigColorView)
                (d as ConfigColorView).OnUsageStatusChanged(e);
        }
        protected virtual void OnUsageStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            SelectedStatus = StatusList.FirstOrDefault();
        }

        public static readonly DependencyProperty SelectedUsageProperty = DependencyProperty.Register("SelectedUsage", typeof(IConfigColorUsage), typeof(ConfigColorView), new PropertyMetadata(null, OnPropertyChanged_SelectedUsage));
        public IConfigColorUsage SelectedUsage
        {
            get
            {
                return (IConfigColorUsage)GetValue(SelectedUsageProperty);
            }
            set
            {
                SetValue(SelectedUsageProperty, value);
            }
        }
        static void OnPropertyChanged_SelectedUsage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigColorView)
                (d as ConfigColorView).OnSelectedUsageChanged(e);
        }
        protected virtual void OnSelectedUsageChanged(DependencyPropertyChangedEventArgs e)
        {
            if (SelectedUsage == null)
                return;

            // If Common.App.RS has no entry for this usage, StatusList is left as it was.
            var _usageunit = Common.App.RS[SelectedUsage.Usage.E];

            if (_usageunit == null)
                return;

            // Assigning a new list fires OnUsageStatusChanged, so a change of usage also moves
            // SelectedStatus to the first status of the new usage.
            StatusList = _usageunit.UnitExists.Select((_unit) =>
            {
                return new ConfigColorStatus(_unit.Status);
            }).Cast<IConfigColorStatus>().ToList();
        }

        public static readonly DependencyProperty SelectedStatusProperty = DependencyProperty.Register("SelectedStatus", typeof(IConfigColorStatus), typeof(ConfigColorView), new PropertyMetadata(null, OnPropertyChanged_SelectedStatus));
        public IConfigColorStatus SelectedStatus
        {
            get
            {
                return (IConfigColorStatus)GetValue(SelectedStatusProperty);
            }
            set
            {
                SetValue(SelectedStatusProperty, value);
            }
        }
        static void OnPropertyChanged_SelectedStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigColorView)
                (d as ConfigColorView).OnSelectedStatusChanged(e);
        }
        protected virtual void OnSelectedStatusChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Holds the edits in the order they were made; an edit for a pair that was already edited
        /// is appended, not replaced.
        /// </summary>
        public static readonly DependencyProperty ModifiesProperty = DependencyProperty.Register("Modifies", typeof(IList<IConfigColorModify>), typeof(ConfigColorView), new PropertyMetadata(new List<IConfigColorModify>(), OnPropertyChanged_Modifies));
        public IList<IConfigColorModify> Modifies
        {
            get
            {
                return (IList<IConfigColorModify>)GetValue(ModifiesProperty);
            }
            set
            {
                SetValue(ModifiesProperty, value);
            }
        }
        static void OnPropertyChanged_Modifies(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigColorView)
                (d as ConfigColorView).OnModifiesChanged(e);
        }
        protected virtual void OnModifiesChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// After clearing, GetColor returns the Common.App.RS colours again.
        /// </summary>
        public void Reset()
        {
            Modifies.Clear();
        }

        /// <summary>
        /// Returns null unless both a usage and a status are selected.
        /// </summary>
        public ColorUnit GetSelectedColor()
        {
            if (SelectedUsage == null)
                return null ;

            if (SelectedStatus == null)
                return null ;

            return GetColor(SelectedUsage.Usage.E, SelectedStatus.Status.E);
        }
        public ColorUnit GetColor(Enum_ColorUsage eusage, Enum_ColorStatus estatus)
        {
            // Scans backwards so that the latest edit for a pair wins: if index 0 is red and index
            // 1 is blue for the same pair, the result is blue.
            for (int i = Modifies.Count() - 1; i >= 0; i--)
            {
                var _config = Modifies[i];
                if (_config.Usage.Usage.E == eusage)
                    if (_config.Status.Status.E == estatus)
                        return _config.Color;
            }

            // Falls back to the stored colour when the pair has no edit.
            return Common.App.RS[eusage, estatus];
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == UserControl.IsVisibleProperty)
            {
                // Only a real visibility transition changes root, so repeated notifications of the
                // same value leave it alone.
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                    root = this.FindAncestor<AppConfigDialog>();

                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                    root = null;
            }
        }

        private void BN_Setting_Click(object sender, RoutedEventArgs e)
        {
            // The WinForms dialog is disposed when the block exits, including on the early return
            // when nothing is selected.
            using (var _dialog = new System.Windows.Forms.ColorDialog())
            {
                var _unit = GetSelectedColor();
                if (_unit == null)
                    return;
                var _color = _unit.GetWinformColor();
                _dialog.Color = _color;

                if (Common.App.RS.CustomColors != null)
                    _dialog.CustomColors = Common.App.RS.CustomColors;

                if (_dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The picked colour is applied to the result of Clone, not to the unit that
                    // GetSelectedColor returned, and is then recorded as a new edit.
                    _unit = _unit.Clone();
                    _unit.SetWinformColorWithoutAlpha(_dialog.Color);

                    var _modify = new ConfigColorModify(SelectedUsage, SelectedStatus, _unit);
                    Modifies.Add(_modify);

                    if (root != null)
                        root.UpdateDemo();
                }

                // Custom colours are written back whether or not the user pressed OK.
                if (_dialog.CustomColors != null)
                    Common.App.RS.CustomColors = _dialog.CustomColors;
            }
        }
        private void BN_Alpha_Click(object sender, RoutedEventArgs e)
        {
            var _unit = GetSelectedColor();
            if (_unit == null)
                return;
            // Only solid brushes can have their alpha edited; any other brush type makes the
            // button do nothing.
            var _brush = _unit.Brush as SolidColorBrush;

            if (_brush == null)
                return;

            // Setting Brush makes the dialog recompute its AlphaPercentage from this brush before
            // it is shown.
            alphadialog.Brush = _brush;
            Common.App.MW.DialogEnter(alphadialog);
        }
        private void AlphaDialog_Yes(object sender, RoutedEventArgs e)
        {
            // Depends on the selection being the same as when BN_Alpha_Click opened the dialog.
            // The alpha is read from the dialog's Brush, which the dialog rebuilds whenever
            // AlphaPercentage changes.
            var _unit = GetSelectedColor();
            _unit = _unit.Clone();
            _unit.SetAlpha(alphadialog.Brush.Color.A);

            var _modify = new ConfigColorModify(SelectedUsage, SelectedStatus, _unit);
            Modifies.Add(_modify);

            if (root != null)
                root.UpdateDemo();

            return;
        }

        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
            // Import and export are delegated to Common.App.MC, not done in this view.
            Common.App.MC.Execute(Enum_MUICommand.ImportAppConfig);
        }
        private void BN_Export_Click(object sender, RoutedEventArgs e)
        {
            Common.App.MC.Execute(Enum_MUICommand.ExportAppConfig);
        }
    }
}
