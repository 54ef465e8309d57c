/*
 * Builds the list of exportable configuration types each time the dialog becomes visible, and lets
 * the user tick the items of the selected type and pick an .xml target path. At present the list
 * holds one AppConfig type with Font, Key, MenuBar and Color items. The rebuild reselects the type
 * that matches SelectedTypePreview. Select All and Clear set IsExport on every item of the
 * selected type. Yes and No raise events with the dialog as sender. Dispose disposes each type and
 * empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Configs.Views
{
    using Common.Dialogs;
    using Configs.Exports;
    using Common.Dialogs.Exports;

    public partial class ConfigExportDialog : UserControl, IDialog, IDialogWithMaxSize, IDisposable
    {
        public ConfigExportDialog()
        {
            InitializeComponent();
        }
        public void Dispose()
        {
            // After disposal the list is set to null, and the change callback then sets
            // SelectedType to null through the ?. operator.
            if (ConfigTypeList != null)
                foreach (var _item in ConfigTypeList)
                    _item.Dispose();

            ConfigTypeList = null;

            return;
        }

        public static readonly DependencyProperty ConfigTypeListProperty = DependencyProperty.Register("ConfigTypeList", typeof(IEnumerable<IExportType>), typeof(ConfigExportDialog), new PropertyMetadata(new IExportType[0], OnPropertyChanged_ConfigTypeList));
        public IEnumerable<IExportType> ConfigTypeList
        {
            get
            {
                return (IEnumerable<IExportType>)GetValue(ConfigTypeListProperty);
            }
            // The setter is protected, so outside code can read the list but not replace it.
            protected set
            {
                SetValue(ConfigTypeListProperty, value);
            }
        }
        static void OnPropertyChanged_ConfigTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigExportDialog)
                (d as ConfigExportDialog).OnConfigTypeListChanged(e);
        }
        protected virtual void OnConfigTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // The null-conditional handles the null that Dispose assigns; an empty list also gives
            // a null selection.
            SelectedType = ConfigTypeList?.FirstOrDefault();
        }

        public static readonly DependencyProperty SelectedTypeProperty = DependencyProperty.Register("SelectedType", typeof(IExportType), typeof(ConfigExportDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedType));
        public IExportType SelectedType
        {
            get
            {
                return (IExportType)GetValue(SelectedTypeProperty);
            }
            set
            {
                SetValue(SelectedTypeProperty, value);
            }
        }
        static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigExportDialog)
                (d as ConfigExportDialog).OnSelectedTypeChanged(e);
        }
        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ConfigExportDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_FilePath));
        public string FilePath
        {
            get
            {
                return (string)GetValue(FilePathProperty);
            }
            set
            {
                SetValue(FilePathProperty, value);
            }
        }
        static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigExportDialog)
                (d as ConfigExportDialog).OnFilePathChanged(e);
        }
        protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Remembers the type chosen last time, so rebuilding the list selects the same type again;
        /// AppConfig is used before any choice has been made.
        /// </summary>
        public static readonly DependencyProperty SelectedTypePreviewProperty = DependencyProperty.Register("SelectedTypePreview", typeof(Enum_ExportType), typeof(ConfigExportDialog), new PropertyMetadata(Enum_ExportType.AppConfig, OnPropertyChanged_SelectedTypePerview));
        public Enum_ExportType SelectedTypePreview
        {
            get
            {
                return (Enum_ExportType)GetValue(SelectedTypePreviewProperty);
            }
            set
            {
                SetValue(SelectedTypePreviewProperty, value);
            }
        }
        static void OnPropertyChanged_SelectedTypePerview(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigExportDialog)
                (d as ConfigExportDialog).OnSeletedTypePerviewChanged(e);
        }
        protected virtual void OnSeletedTypePerviewChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds new ConfigExportType and ConfigExportItem objects on every call, so ticks from an
        /// earlier showing are not kept.
        /// </summary>
        private void InitializeConfigTypeList()
        {
            var _list = new List<ConfigExportType>();

            {
                var _etype = Enum_ExportType.AppConfig;
                var _type = new ConfigExportType(_etype);
                _list.Add(_type);

                #region Items

                _type.Items.Add(new ConfigExportItem(Enum_ExportItem.Font, _type));
                _type.Items.Add(new ConfigExportItem(Enum_ExportItem.Key, _type));
                _type.Items.Add(new ConfigExportItem(Enum_ExportItem.MenuBar, _type));
                _type.Items.Add(new ConfigExportItem(Enum_ExportItem.Color, _type));

                #endregion
            }

            // This assignment already selects the first type through the change callback. The next
            // line replaces that selection with the type matching SelectedTypePreview, or with
            // null if none matches.
            ConfigTypeList = _list;
            SelectedType = ConfigTypeList.FirstOrDefault((_type) => {
                return _type.E == SelectedTypePreview;
            });
            // SelectedTypePreview is updated only when a match was found, so an unmatched value
            // stays remembered.
            if (SelectedType != null)
                SelectedTypePreview = SelectedType.E;
        }

        public object Title
        {
            get
            {
                return Common.App.LS["Dialog.Export"];
            }
        }

        /// <summary>
        /// Explicit interface members, so these size limits are visible only through
        /// IDialogWithMaxSize and not as the control's own MaxWidth and MaxHeight.
        /// </summary>
        double IDialogWithMaxSize.MaxWidth { get { return 450d; } }

        double IDialogWithMaxSize.MaxHeight { get { return 360d; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null)
                Yes(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null)
                No(this, e);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == UserControl.IsVisibleProperty)
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                    InitializeConfigTypeList();

            return;
        }

        private void BN_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedType == null)
                return;

            // If the selected type has no items, nothing changes.
            foreach (var _item in SelectedType.Items)
                _item.IsExport = true;
        }
        private void BN_Clear_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedType == null)
                return;

            foreach (var _item in SelectedType.Items)
                _item.IsExport = false;
        }

        private void BN_File_Click(object sender, RoutedEventArgs e)
        {
            var _dialog = new Microsoft.Win32.SaveFileDialog();
            // Produces the filter "Config|*.xml", which shows only XML files.
            _dialog.Filter = string.Format("{0}|*.xml", "Config");

            // ShowDialog returns bool?, and a null result counts as cancel; on cancel FilePath
            // keeps its previous value.
            if (_dialog.ShowDialog() ?? false)
                FilePath = _dialog.FileName;

            return;
        }
    }
}
