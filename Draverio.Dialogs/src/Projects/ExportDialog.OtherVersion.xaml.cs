/*
 * A WPF dialog that lets the user choose a kind of project content to export, tick the items of
 * that kind, and pick a destination path. Each time the control becomes visible,
 * InitializeTypeList rebuilds TypeList from App.MC.Pro. The TypeList change callback and a lookup
 * on SelectedTypePreview then decide which ExportType is selected. The Select All and Clear
 * buttons act only on the items of SelectedType. The file button opens a folder or save-file
 * dialog according to that selection. The Yes and No buttons only raise events for the host, and
 * Dispose releases the items of TypeList.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.Dialogs.Exports;
using Draverio.Dialogs.Projects.Exports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Forms = System.Windows.Forms;

namespace Draverio.Dialogs.Projects
{
    public partial class ExportDialog : UserControl, IDialog,IDialogWithMaxSize,IDisposable
    {
        public ExportDialog()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Casts every element of TypeList to IDisposable and disposes it, then clears the list.
        /// Setting TypeList to null runs OnTypeListChanged, whose null-conditional FirstOrDefault
        /// leaves SelectedType null too.
        /// </summary>
        public void Dispose()
        {
            if (TypeList != null)
            {
                foreach (var item in TypeList)
                    ((IDisposable)item).Dispose();
            }
            TypeList = null;
        }
#region TypeList 依存関係プロパティ
        /// <summary>
        /// The setter is protected, so only this class or a subclass can replace the list. The
        /// registered default is an empty array.
        /// </summary>
        public IEnumerable<IExportType> TypeList
        {
            get { return (IEnumerable<IExportType>)this.GetValue(TypeListProperty); }
            protected set { base.SetValue(TypeListProperty, value); }
        }
        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty TypeListProperty = DependencyProperty.Register(
            "TypeList", typeof(IEnumerable<IExportType>), typeof(ExportDialog),
            new PropertyMetadata(new IExportType[] { }, OnPropertyChanged_TypeList));
        private static void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnTypeListChanged(e);
        }
        /// <summary>
        /// Selects the first type, or null when the list is null or empty. InitializeTypeList
        /// overrides this choice right after assigning the list.
        /// </summary>
        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            var q = TypeList;
            SelectedType = q?.FirstOrDefault();
        }
#endregion
#region SelectedType 依存関係プロパティ
        public IExportType SelectedType
        {
            get { return (IExportType)this.GetValue(SelectedTypeProperty); }
            set { base.SetValue(SelectedTypeProperty, value); }
        }
        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty SelectedTypeProperty = DependencyProperty.Register(
            "SelectedType", typeof(IExportType), typeof(ExportDialog),
            new PropertyMetadata(null, OnPropertyChanged_SelectedType));
        private static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnSelectedTypeChanged(e);
        }
        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }
#endregion
#region FilePath 依存関係プロパティ
        public string FilePath
        {
            get { return (string)this.GetValue(FilePathProperty); }
            set { base.SetValue(FilePathProperty, value); }
        }
        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register(
            "FilePath", typeof(string), typeof(ExportDialog),
            new PropertyMetadata(string.Empty, OnPropertyChanged_FilePath));
        private static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnFilePathChanged(e);
        }
        protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e)
        {
        }
#endregion
        /// <summary>
        /// Names the export type that should be selected after a rebuild. It starts as Ladder and
        /// stays on the control between InitializeTypeList calls, which look it up in the new list.
        /// </summary>
        public Enum_ExportType SelectedTypePreview
        {
            get { return (Enum_ExportType)this.GetValue(SelectedTypePreviewProperty); }
            set { base.SetValue(SelectedTypePreviewProperty, value); }
        }
        /// <summary>依存プロパティ</summary>
        public static readonly DependencyProperty SelectedTypePreviewProperty = DependencyProperty.Register(
            "SelectedTypePreview", typeof(Enum_ExportType), typeof(ExportDialog),
            new PropertyMetadata(Enum_ExportType.Ladder, OnPropertyChanged_SelectedTypePreview));
        private static void OnPropertyChanged_SelectedTypePreview(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExportDialog) ((ExportDialog)d).OnSelectedTypePreviewChanged(e);
        }
        protected virtual void OnSelectedTypePreviewChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds a new list of ExportType groups from App.MC.Pro in this fixed order: Ladder,
        /// Function, Values, Inputs, Monitors, Timelines, Project. Each group is filled with
        /// ExportItem entries, and each entry wraps one project object.
        /// </summary>
        private void InitializeTypeList()
        {
            var list = new List<ExportType>();
            var etype = (ExportType)null;
            var pro = App.MC.Pro;
            // LADS 梯子
            etype = new ExportType(Enum_ExportType.Ladder);
            list.Add(etype);
            foreach (var lad in pro.Lads)
                etype.Items.Add(new ExportItem(Enum_ExportItem.Item, etype, lad));

            // FBKS ファンクション
            etype = new ExportType(Enum_ExportType.Function);
            list.Add(etype);
            foreach (var fbk in pro.Fbks)
                etype.Items.Add(new ExportItem(Enum_ExportItem.Item, etype, fbk));

            // VALL 変数
            etype = new ExportType(Enum_ExportType.Values);
            list.Add(etype);
            {
                // すべての変数
                var allItem = new ExportItem(Enum_ExportItem.TypeList, etype, pro.VES.All);
                // The Values group starts with one TypeList-kind entry wrapping pro.VES.All,
                // followed by one Item entry for each index below pro.VES.UserCount. With a
                // UserCount of 3 the group holds 4 entries.
                etype.Items.Add(allItem);
                for (int i = 0; i < pro.VES.UserCount; i++)
                {
                    var vall = pro.VES.GetUser(i);
                    var item2 = new ExportItem(Enum_ExportItem.Item, etype, vall);
                    etype.Items.Add(item2);
                }

                // VINS 入力変数
                etype = new ExportType(Enum_ExportType.Inputs);
                list.Add(etype);
                for (int i = 0; i < pro.VIS.Count; i++)
                {
                    var vall = pro.VIS[i];
                    // Here element 0 of pro.VIS itself becomes the TypeList-kind entry and every
                    // later element becomes an Item. With 5 elements that gives 1 TypeList entry
                    // and 4 Items, and with none the group stays empty.
                    var item = new ExportItem(i == 0 ? Enum_ExportItem.TypeList : Enum_ExportItem.Item, etype, vall);
                    etype.Items.Add(item);
                }

                // VMON 監視変数
                etype = new ExportType(Enum_ExportType.Monitors);
                list.Add(etype);
                for (int i = 0; i < pro.VMS.Count; i++)
                {
                    var vall = pro.VMS[i];
                    var item = new ExportItem(i == 0 ? Enum_ExportItem.TypeList : Enum_ExportItem.Item, etype, vall);
                    etype.Items.Add(item);
                }

                // VPATH 経路変数
                etype = new ExportType(Enum_ExportType.Timelines);
                list.Add(etype);
                // Only the first element of pro.VPS is walked, and each of its elements becomes an
                // Item entry.
                var tmlVps = pro.VPS[0];
                for (int i = 0; i < tmlVps.Count; i++)
                {
                    var tmlVp = tmlVps[i];
                    var item = new ExportItem(Enum_ExportItem.Item, etype, tmlVp);
                    etype.Items.Add(item);
                }
            }

            // プロジェクト
            etype = new ExportType(Enum_ExportType.Project);
            list.Add(etype);

            // This assignment runs OnTypeListChanged, which selects Ladder. The next line replaces
            // that with the group whose E equals SelectedTypePreview, or with null if no group
            // matches.
            this.TypeList = list;
            SelectedType = TypeList.FirstOrDefault(_extype => _extype.E == SelectedTypePreview);
            if (SelectedType != null)
                SelectedTypePreview = SelectedType.E;
        }
        public object Title { get { return App.LS["Dialog.Export"]; } }
        /// <summary>
        /// These are explicit interface implementations, so the host can read these limits without
        /// hiding the control's own FrameworkElement MaxWidth and MaxHeight.
        /// </summary>
        double IDialogWithMaxSize.MaxWidth => 450;
        double IDialogWithMaxSize.MaxHeight => 360;

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Forwards the click to Yes, passing this dialog as sender along with the original
        /// arguments. Nothing happens when no handler is attached.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The list is rebuilt only when IsVisible changes from false to true, so each opening
            // reflects the project as it is then. Hiding the dialog does nothing.
            if (e.Property == IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue)
                this.InitializeTypeList();
        }
        private void BN_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var q = SelectedType;
            if (q == null) return;
            // Marks every item of the selected group for export. With no selection the click is
            // ignored.
            foreach (var item in q.Items)
                item.IsExport = true;
        }
        private void BN_Clear_Click(object sender, RoutedEventArgs e)
        {
            var q = SelectedType;
            if (q == null) return;
            foreach (var item in q.Items)
                item.IsExport = false;
        }
        private void BN_Config_Click(object sender, RoutedEventArgs e)
        {
        }
        private void BN_File_Click(object sender, RoutedEventArgs e)
        {
            // Function picks a folder, and Timelines picks a .7z file when at least one timeline
            // exists. Every other case, including no selection or Timelines with none, picks a
            // .csv, .txt or .json file.
            if (SelectedType?.E == Enum_ExportType.Function)
            {
                var dlg = new Forms.FolderBrowserDialog();
                var result = dlg.ShowDialog();
                dlg.Dispose();
                // Both Yes and OK from the Windows Forms dialog count as acceptance. Any other
                // result leaves FilePath unchanged.
                if (new[] { Forms.DialogResult.Yes, Forms.DialogResult.OK }.Contains(result))
                    FilePath = dlg.SelectedPath;
            }
            else if (SelectedType?.E == Enum_ExportType.Timelines &&
                App.MC.Pro.VPS.Timelines.Count() > 0)
            {
                var dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.Filter = string.Format(
                    "{0}|*.7z", Common.Properties.Resources.ZippedFile);
                var result = dlg.ShowDialog();
                // ShowDialog returns a nullable bool, and only true stores the chosen name; false
                // or null leaves FilePath as it was.
                if (result == true) FilePath = dlg.FileName;
            }
            else
            {
                var dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.Filter = string.Format("{0}|*.csv|{1}|*.txt|{2}|*.json",
                    Common.Properties.Resources.CsvFile,
                    Common.Properties.Resources.TxtFile,
                    Common.Properties.Resources.JsonFile);
                var result = dlg.ShowDialog();
                if (result == true) FilePath = dlg.FileName;
            }
        }
    }
}
