/*
 * A WPF control for picking a font usage and status, editing that font in the WinForms font
 * dialog, and keeping each edit as a pending modification. Setting the usage list selects its
 * first usage. Selecting a usage rebuilds the status list from App.FS, which in turn selects its
 * first status. GetFont reads the stored font, clones it and replays the modifications in list
 * order. While the control is visible it holds its enclosing AppConfigDialog so that an edit can
 * refresh that dialog's demo.
 */
namespace Draverio.Dialogs.Configs.Views {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Draverio.Common;
    using Draverio.Common.Configs;
    using Draverio.Common.UI;
    using Draverio.Common.UI.Fonts;
    using Draverio.Common.Configs.Fonts;
    using Draverio.Dialogs.Configs.Fonts;
    using FontDialog = System.Windows.Forms.FontDialog;
    using DialogResult = System.Windows.Forms.DialogResult;

    /// <summary>
    /// ConfigFontView.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigFontView : UserControl {

        public static readonly DependencyProperty UsageListProperty = DependencyProperty.Register("UsageList", typeof(IList<IConfigFontUsage>), typeof(ConfigFontView),
            new PropertyMetadata(new IConfigFontUsage[0], OnPropertyChanged_UsageList));
        public IList<IConfigFontUsage> UsageList {
            get => (IList<IConfigFontUsage>)GetValue(UsageListProperty);
            set => SetValue(UsageListProperty, value);
        }
        private static void OnPropertyChanged_UsageList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if(d is ConfigFontView _view) _view.OnUsageListChanged(e);
        }
        /// <summary>
        /// FirstOrDefault yields null for an empty list, and OnSelectedUsageChanged then returns
        /// early, leaving StatusList unchanged.
        /// </summary>
        protected virtual void OnUsageListChanged(DependencyPropertyChangedEventArgs e) {
            SelectedUsage = UsageList.FirstOrDefault();
        }

        public static readonly DependencyProperty StatusListProperty = DependencyProperty.Register("StatusList", typeof(IList<IConfigFontStatus>), typeof(ConfigFontView),
            new PropertyMetadata(new IConfigFontStatus[0], OnPropertyChanged_StatusList));
        public IList<IConfigFontStatus> StatusList {
            get => (IList<IConfigFontStatus>)GetValue(StatusListProperty);
            set => SetValue(StatusListProperty, value);
        }
        private static void OnPropertyChanged_StatusList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if(d is ConfigFontView _view) _view.OnUsageStatusChanged(e);
        }
        /// <summary>
        /// Replacing the status list always resets the selection to its first entry, or to null
        /// when the list is empty.
        /// </summary>
        protected virtual void OnUsageStatusChanged(DependencyPropertyChangedEventArgs e) {
            SelectedStatus = StatusList.FirstOrDefault();
        }

        public static readonly DependencyProperty SelectedUsageProperty = DependencyProperty.Register("SelectedUsage", typeof(IConfigFontUsage), typeof(ConfigFontView),
            new PropertyMetadata(null, OnPropertyChanged_SelectedUsage));
        public IConfigFontUsage SelectedUsage {
            get => (IConfigFontUsage)GetValue(SelectedUsageProperty);
            set => SetValue(SelectedUsageProperty, value);
        }
        private static void OnPropertyChanged_SelectedUsage(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if(d is ConfigFontView _view) _view.OnSelectedUsageChanged(e);
        }
        protected virtual void OnSelectedUsageChanged(DependencyPropertyChangedEventArgs e) {
            if(SelectedUsage == null) return;
            // If App.FS has no unit for this usage, the method returns and StatusList keeps the
            // previous usage's statuses.
            var _unit = App.FS[SelectedUsage.Usage.E];
            if(_unit == null) return;
            // Builds one status entry per existing unit. Assigning StatusList fires
            // OnUsageStatusChanged, which selects the first of them.
            StatusList = _unit.UnitExists.Select(_unit2 => new ConfigFontStatus(_unit2.Status)).Cast<IConfigFontStatus>().ToList();
        }

        public static readonly DependencyProperty SelectedStatusProperty = DependencyProperty.Register("SelectedStatus", typeof(IConfigFontStatus), typeof(ConfigFontView),
            new PropertyMetadata(null, OnPropertyChanged_SelectedStatus));
        public IConfigFontStatus SelectedStatus {
            get => (IConfigFontStatus)GetValue(SelectedStatusProperty);
            set => SetValue(SelectedStatusProperty, value);
        }
        private static void OnPropertyChanged_SelectedStatus(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if(d is ConfigFontView _view) _view.OnSelectedStatusChanged(e);
        }
        protected virtual void OnSelectedStatusChanged(DependencyPropertyChangedEventArgs e) {
        }

        public static readonly DependencyProperty ModifiesProperty = DependencyProperty.Register("Modifies", typeof(IList<IConfigFontModify>), typeof(ConfigFontView),
            new PropertyMetadata(new List<IConfigFontModify>(), OnPropertyChanged_Modifies));
        public IList<IConfigFontModify> Modifies {
            get => (IList<IConfigFontModify>)GetValue(ModifiesProperty);
            set => SetValue(ModifiesProperty, value);
        }
        private static void OnPropertyChanged_Modifies(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if(d is ConfigFontView _view) _view.OnModifiesChanged(e);
        }
        protected virtual void OnModifiesChanged(DependencyPropertyChangedEventArgs e) {
        }


        private AppConfigDialog root;


        public ConfigFontView() {
            // SetCurrentValue gives each instance its own list, so Add and Clear do not act on the
            // single List object given as the property's default metadata value.
            SetCurrentValue(ModifiesProperty, new List<IConfigFontModify>());
            InitializeComponent();
        }

        /// <summary>
        /// Clears the list in place, so any holder of the same list reference also sees it empty.
        /// </summary>
        public void Reset() {
            Modifies.Clear();
        }

        public FontUnit GetSelectedFont() {
            if(SelectedUsage == null) return null;
            if(SelectedStatus == null) return null;
            return GetFont(SelectedUsage.Usage.E, SelectedStatus.Status.E);
        }
        /// <summary>
        /// Matching usage alone copies family and size, so an edit to one status changes them for
        /// every status of that usage. Matching status too also runs Load on the edit's font. For
        /// example, with edits [U/S1: family A, size 12] and then [U/S2: family B, size 14],
        /// GetFont(U, S1) ends with family B and size 14, plus whatever Load copied from the first
        /// edit.
        /// </summary>
        public FontUnit GetFont(Enum_FontUsage eusage, Enum_FontStatus estatus) {
            var _font = App.FS[eusage, estatus];
            // The clone keeps the replayed edits off the font instance that App.FS returned.
            _font = _font.Clone();
            for(int _i = 0; _i < Modifies.Count(); _i++) {
                var _modify = Modifies[_i];
                if(_modify.Usage.Usage.E == eusage) {
                    _font.Family = _modify.Font.Family;
                    _font.FontSize = _modify.Font.FontSize;
                    if(_modify.Status.Status.E == estatus) {
                        _font.Load(_modify.Font);
                    }
                }
            }
            return _font;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // root is looked up when the control turns visible and dropped when it is hidden.
            // UpdateDemo is therefore reached only while the control is shown.
            if(e.Property == IsVisibleProperty) {
                if(!(bool)e.OldValue && (bool)e.NewValue) {
                    root = this.FindAncestor<AppConfigDialog>();
                }
                if((bool)e.OldValue && !(bool)e.NewValue) {
                    root = null;
                }
            }
        }

        private void BN_Setting_Click(object sender, RoutedEventArgs e) {
            using(var _fd = new FontDialog()) {
                var _font = GetSelectedFont();
                // With no usage or no status selected, it returns before the dialog is shown, and
                // the using block still disposes the dialog.
                if(_font == null) return;
                var _font_ = _font.GetWinformFont();
                var _color_ = _font.GetWinformColor();
                _fd.Font = _font_;
                _fd.Color = _color_;
                _fd.ShowColor = true;
                // On OK the edit is appended, never merged. Earlier edits stay in the list, and
                // GetFont lets later ones win. Nothing is written to App.FS here.
                if(_fd.ShowDialog() == DialogResult.OK) {
                    _font = _font.Clone();
                    _font.SetWinformFont(_fd.Font);
                    _font.SetWinformColor(_fd.Color);
                    var _modify = new ConfigFontModify(SelectedUsage, SelectedStatus, _font);
                    Modifies.Add(_modify);
                    // When the control is hidden, root is null and the demo refresh is skipped.
                    root?.UpdateDemo();
                }
            }
        }

        private void BN_Import_Click(object sender, RoutedEventArgs e) {
            // Import and export are handed to App.MC as commands. This control's pending
            // modifications are not touched.
            App.MC.Execute(Enum_MUICommand.ImportAppConfig);
        }

        private void BN_Export_Click(object sender, RoutedEventArgs e) {
            App.MC.Execute(Enum_MUICommand.ExportAppConfig);
        }



    }
}
