/*
 * Builds, each time the control becomes visible, a list of export categories from the current
 * project: programs, function blocks, element lists, initial-value lists, monitor lists, chart
 * paths and an empty interaction category, each holding items the user can tick. Dependency
 * properties hold that list, the selected category, the chosen target path and a preferred
 * category that decides which category is selected after each rebuild. Buttons tick or untick
 * every item of the selected category, choose a target path with a file or folder dialog that
 * depends on the category, and raise Yes or No for the host. Dispose disposes every category and
 * clears the list.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.Values;
using Draverio.Dialogs.Projects.Exports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// ExportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportDialog : UserControl, IDialog, IDialogWithMaxSize, IDisposable
    {
        /// <summary>
        /// The default value is one empty array shared by all instances; because Dispose assigns
        /// null, readers of TypeList must still allow for null.
        /// </summary>
        public static readonly DependencyProperty TypeListProperty = DependencyProperty.Register(
            "TypeList", typeof(IEnumerable<IExportType>), typeof(ExportDialog), new PropertyMetadata(new IExportType[0], OnPropertyChanged_TypeList));
        public static readonly DependencyProperty SelectedTypeProperty = DependencyProperty.Register(
            "SelectedType", typeof(IExportType), typeof(ExportDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedType));
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register(
            "FilePath", typeof(string), typeof(ExportDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_FilePath));
        /// <summary>
        /// Holds the category to select after each rebuild; it survives rebuilds because
        /// InitializeTypeList reads it rather than resetting it.
        /// </summary>
        public static readonly DependencyProperty SelectedTypePreviewProperty = DependencyProperty.Register(
            "SelectedTypePreview", typeof(Enum_ExportType), typeof(ExportDialog), new PropertyMetadata(Enum_ExportType.Program, OnPropertyChanged_SelectedTypePreview));
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        public ExportDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting TypeList to null also runs OnTypeListChanged, which then sets SelectedType to
        /// null through the null-conditional call.
        /// </summary>
        public void Dispose()
        {
            if (null != TypeList) foreach (IExportType extype in TypeList) extype.Dispose();
            TypeList = null;
        }

        public IEnumerable<IExportType> TypeList
        {
            get { return (IEnumerable<IExportType>)GetValue(TypeListProperty); }
            // Only this class and subclasses assign the list; InitializeTypeList does so on every
            // rebuild.
            protected set { SetValue(TypeListProperty, value); }
        }
        static void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnTypeListChanged(e);
        }
        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Runs on every assignment, including null from Dispose, so the first category (or
            // null) becomes selected before any caller picks a different one.
            SelectedType = TypeList?.FirstOrDefault();
        }
        public IExportType SelectedType
        {
            get { return (IExportType)GetValue(SelectedTypeProperty); }
            set { SetValue(SelectedTypeProperty, value); }
        }
        static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnSelectedTypeChanged(e);
        }
        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }
        static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnFilePathChanged(e);
        }
        protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public Enum_ExportType SelectedTypePreview
        {
            get { return (Enum_ExportType)GetValue(SelectedTypePreviewProperty); }
            set { SetValue(SelectedTypePreviewProperty, value); }
        }
        static void OnPropertyChanged_SelectedTypePreview(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnSelectedTypePreviewChanged(e);
        }
        protected virtual void OnSelectedTypePreviewChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        void InitializeTypeList()
        {
            List<ExportType> list = new List<ExportType>();
            ExportType extype = null;
            ExportItem exitem;

            // Every category below is filled from this one project object, read when the dialog is
            // shown, so the list matches the project at that moment.
            IProject proj = App.MC.Pro;

            extype = new ExportType(Enum_ExportType.Program);
            list.Add(extype);
            foreach (var lad in proj.Lads)
            {
                extype.Items.Add(new ExportItem(Enum_ExportItem.None, extype, lad));
            }

            extype = new ExportType(Enum_ExportType.FuncBlock);
            list.Add(extype);
            foreach (var fbk in proj.Fbks)
            {
                extype.Items.Add(new ExportItem(Enum_ExportItem.None, extype, fbk));
            }

            extype = new ExportType(Enum_ExportType.ElemList);
            list.Add(extype);
            // The element-list category starts with one default-table item wrapping proj.VES.All,
            // followed by one plain item per user list from index 0 to UserCount - 1.
            exitem = new ExportItem(Enum_ExportItem.DefaultTable, extype, proj.VES.All);
            extype.Items.Add(exitem);
            for (int i = 0, i1 = proj.VES.UserCount; i < i1; i++)
            {
                IValElemList user = proj.VES.GetUser(i);
                ExportItem item = new ExportItem(Enum_ExportItem.None, extype, user);
                extype.Items.Add(item);
            }

            extype = new ExportType(Enum_ExportType.InitList);
            list.Add(extype);
            for (int i = 0, i1 = proj.VIS.Count; i < i1; i++)
            {
                IValInitList mi = proj.VIS[i];
                // Only index 0 is flagged as the default table; with three initial-value lists the
                // items are DefaultTable, None, None.
                ExportItem item = new ExportItem(
                    0 == i ? Enum_ExportItem.DefaultTable : Enum_ExportItem.None,
                    extype, mi);
                extype.Items.Add(item);
            }

            extype = new ExportType(Enum_ExportType.MoniList);
            list.Add(extype);
            for (int i = 0, i1 = proj.VMS.Count; i < i1; i++)
            {
                IValMoniList mi = proj.VMS[i];
                // Same rule as the initial-value lists: the monitor list at index 0 is the default
                // table and the rest are plain items.
                ExportItem item = new ExportItem(
                    0 == i ? Enum_ExportItem.DefaultTable : Enum_ExportItem.None,
                    extype, mi);
                extype.Items.Add(item);
            }

            extype = new ExportType(Enum_ExportType.Chart);
            list.Add(extype);
            // Chart items are taken only from the first entry of VPS, one item per path item it
            // holds.
            var pathl = proj.VPS[0];
            for (int i = 0, i1 = pathl.Count; i < i1; i++)
            {
                IValPathItem pi = pathl[i];
                ExportItem item = new ExportItem(Enum_ExportItem.None, extype, pi);
                extype.Items.Add(item);
            }

            // The interaction category is added with no items, so Select All and Clear do nothing
            // while it is selected.
            extype = new ExportType(Enum_ExportType.Interaction);
            list.Add(extype);

            // This assignment first selects the Program category through OnTypeListChanged; the
            // next line then replaces that choice.
            this.TypeList = list;

            // Selects the category whose E equals SelectedTypePreview; if none matches,
            // FirstOrDefault yields null and SelectedType ends up null rather than the first
            // category.
            this.SelectedType = TypeList.FirstOrDefault(_extype => _extype.E == this.SelectedTypePreview);
            if (null != this.SelectedType)
            {
                this.SelectedTypePreview = this.SelectedType.E;
            }
        }

        public object Title { get { return App.LS["Dialog.Export"]; } }

        /// <summary>
        /// Size limits the host reads through IDialogWithMaxSize: 450 wide and 360 high.
        /// </summary>
        double IDialogWithMaxSize.MaxWidth { get { return 450; } }

        double IDialogWithMaxSize.MaxHeight { get { return 360; } }


        void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Rebuilds only on a false-to-true change of IsVisible, so each showing of the dialog
            // gets a fresh list, and hiding it does not trigger a rebuild.
            if (IsVisibleProperty == e.Property && !(bool)e.OldValue && (bool)e.NewValue)
            {
                this.InitializeTypeList();
            }
        }

        void BN_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // With no category selected, both Select All and Clear return without doing anything.
            if (null == SelectedType) return;
            foreach (var item in SelectedType.Items)
            {
                item.IsExport = true;
            }
        }

        void BN_Clear_Click(object sender, RoutedEventArgs e)
        {
            if (null == SelectedType) return;
            foreach (var item in SelectedType.Items)
            {
                item.IsExport = false;
            }
        }

        void BN_Config_Click(object sender, RoutedEventArgs e)
        {
        }

        void BN_File_Click(object sender, RoutedEventArgs e)
        {
            // Function blocks are exported to a folder, so a folder browser is shown, and either a
            // Yes or an OK result accepts the chosen path.
            if (Enum_ExportType.FuncBlock == SelectedType?.E)
            {
                System.Windows.Forms.FolderBrowserDialog fbd =
                    new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult dr = fbd.ShowDialog();
                fbd.Dispose();

                if (System.Windows.Forms.DialogResult.Yes == dr ||
                    System.Windows.Forms.DialogResult.OK == dr)
                {
                    this.FilePath = fbd.SelectedPath;
                }
            }
            else if (Enum_ExportType.Chart == SelectedType?.E && App.MC.Pro.VPS.Timelines.Count() > 0)
            {
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.Filter = string.Format("{0}|*.7z", Draverio.Common.Properties.Resources.ZippedFile);
                var result = sfd.ShowDialog();

                // SaveFileDialog.ShowDialog returns a nullable bool; only true changes FilePath,
                // so cancelling keeps the previous path.
                if (result == true) this.FilePath = sfd.FileName;
            }
            else
            {
                var sfd = new Microsoft.Win32.SaveFileDialog();
                // Three filter pairs in display order: CSV, TXT and JSON, each label taken from
                // shared resources.
                sfd.Filter = string.Format("{0}|*.csv|{1}|*.txt|{2}|*.json",
                    Draverio.Common.Properties.Resources.CsvFile,
                    Draverio.Common.Properties.Resources.TxtFile,
                    Draverio.Common.Properties.Resources.JsonFile);

                var result = sfd.ShowDialog();

                if (result == true) this.FilePath = sfd.FileName;
            }
        }
    }
}
