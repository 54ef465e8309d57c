/*
 * Implements an import dialog as a WPF user control that keeps all of its state in dependency
 * properties: the list of import kinds, the chosen kind, the file path, the target item, a target
 * name and three mode flags of which at most one is set true at a time. Each time the control
 * turns visible it rebuilds the kind list from App.MC.Pro and reselects the kind matching
 * SelectedTypePreview. Changing TypeList selects a kind, and changing SelectedType resets Target,
 * TargetName and the mode flags from that kind's capabilities. Setting any mode flag true clears
 * the other two. A file button opens a picker filtered by the chosen kind, and the Yes and No
 * buttons raise events so the host can read the collected values.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Scripts;
using Draverio.Dialogs.Projects.Imports;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// ImportDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ImportDialog : UserControl, IDialog
    {
        public ImportDialog()
        {
            InitializeComponent();
        }

        #region TypeList

        /// <summary>
        /// インポートする対象の一覧
        /// </summary>
        public IEnumerable<IImportType> TypeList
        {
            get { return (IEnumerable<IImportType>)GetValue(TypeListProperty); }
            set { SetValue(TypeListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TypeList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(IEnumerable<IImportType>), typeof(ImportDialog),
                new PropertyMetadata(new IImportType[0], OnPropertyChanged_TypeList));

        /// <summary>
        /// <see cref="TypeList"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the static callback to the instance so a subclass can override
            // OnTypeListChanged; the type check ignores any other DependencyObject, and the same
            // pattern is used by every callback below.
            if (d is ImportDialog obj)
                obj.OnTypeListChanged(e);
        }

        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Selects the first kind of the new list, or null when the list is null or empty;
            // assigning SelectedType then runs OnSelectedTypeChanged, which resets the rest of the
            // dialog state.
            SelectedType = TypeList?.FirstOrDefault();
        }

        #endregion
        #region SelectedType

        /// <summary>
        /// 選択したインポートする対象
        /// </summary>
        public IImportType SelectedType
        {
            get { return (IImportType)GetValue(SelectedTypeProperty); }
            set { SetValue(SelectedTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(IImportType), typeof(ImportDialog),
                new PropertyMetadata(null, OnPropertyChanged_SelectedType));

        /// <summary>
        /// <see cref="SelectedType"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnSelectedTypeChanged(e);
        }

        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Target falls back to the first item of the kind, or null when the kind or its Items
            // is null or has no items.
            Target = SelectedType?.Items?.FirstOrDefault();
            TargetName = SelectedType?.DefaultCreateName;
            // Picks one mode in priority order: keep origin, then create, then add to existing.
            // Example: CanKeepOrigin false and CanCreate true sets IsCreate, whose change handler
            // clears the other two flags.
            if (SelectedType?.CanKeepOrigin ?? false)
                IsKeepOrigin = true;
            else if (SelectedType?.CanCreate ?? false)
                IsCreate = true;
            else if (SelectedType?.CanAddInExist ?? false)
                IsAddInExist = true;
            else
                IsCreate = IsAddInExist = IsKeepOrigin = false;
        }

        #endregion
        #region SelectedTypePreview

        /// <summary>
        /// プレビューしたインポートする対象
        /// </summary>
        public Enum_ImportType SelectedTypePreview
        {
            // Holds the kind to reselect when the list is rebuilt, so the choice survives closing
            // and reopening the dialog; it starts as Ladder.
            get { return (Enum_ImportType)GetValue(SelectedTypePreviewProperty); }
            set { SetValue(SelectedTypePreviewProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedTypePreview.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedTypePreviewProperty =
            DependencyProperty.Register("SelectedTypePreview", typeof(Enum_ImportType), typeof(ImportDialog),
                new PropertyMetadata(Enum_ImportType.Ladder, OnPropertyChanged_SelectedTypePreview));

        /// <summary>
        /// <see cref="SelectedTypePreview"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_SelectedTypePreview(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnSelectedTypePreviewChanged(e);
        }

        /// <summary>
        /// Empty hook kept so subclasses can react to preview changes.
        /// </summary>
        protected virtual void OnSelectedTypePreviewChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region FilePath

        /// <summary>
        /// インポートをするファイルのパス
        /// </summary>
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FilePath.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(ImportDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_FilePath));

        /// <summary>
        /// <see cref="FilePath"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnFilePathChanged(e);
        }

        /// <summary>
        /// Empty hook; FilePath is set only by the file button or a binding and is never cleared
        /// when the list is rebuilt.
        /// </summary>
        protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion
        #region IsCreate

        /// <summary>
        /// 新規作成するか
        /// </summary>
        public bool IsCreate
        {
            // Defaults to true while the other two flags default to false, so the starting state
            // already has exactly one mode set.
            get { return (bool)GetValue(IsCreateProperty); }
            set { SetValue(IsCreateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsCreate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCreateProperty =
            DependencyProperty.Register("IsCreate", typeof(bool), typeof(ImportDialog),
                new PropertyMetadata(true, OnPropertyChanged_IsCreate));

        /// <summary>
        /// <see cref="IsCreate"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_IsCreate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnIsCreateChanged(e);
        }

        protected virtual void OnIsCreateChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true clears the others; setting it false clears nothing, so all
            // three can end up false. Clearing the others runs their handlers, which return at
            // once because their values are false, so the chain stops there.
            if (IsCreate)
                IsAddInExist = IsKeepOrigin = false;
        }

        #endregion
        #region IsAddInExist

        /// <summary>
        /// 既存情報に追加するか
        /// </summary>
        public bool IsAddInExist
        {
            get { return (bool)GetValue(IsAddInExistProperty); }
            set { SetValue(IsAddInExistProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsAddInExist.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsAddInExistProperty =
            DependencyProperty.Register("IsAddInExist", typeof(bool), typeof(ImportDialog),
                new PropertyMetadata(false, OnPropertyChanged_IsAddInExist));

        /// <summary>
        /// <see cref="IsAddInExist"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_IsAddInExist(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnIsAddInExistChanged(e);
        }

        protected virtual void OnIsAddInExistChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same exclusion rule as OnIsCreateChanged, applied from the add-to-existing side.
            if (IsAddInExist)
                IsCreate = IsKeepOrigin = false;
        }

        #endregion
        #region IsKeepOrigin

        /// <summary>
        /// 名称をそのまま使用するか
        /// </summary>
        public bool IsKeepOrigin
        {
            get { return (bool)GetValue(IsKeepOriginProperty); }
            set { SetValue(IsKeepOriginProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsKeepOrigin.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsKeepOriginProperty =
            DependencyProperty.Register("IsKeepOrigin", typeof(bool), typeof(ImportDialog),
                new PropertyMetadata(false, OnPropertyChanged_IsKeepOrigin));

        /// <summary>
        /// <see cref="IsKeepOrigin"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_IsKeepOrigin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnIsKeepOriginChanged(e);
        }

        protected virtual void OnIsKeepOriginChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same exclusion rule, applied from the keep-origin side.
            if (IsKeepOrigin)
                IsCreate = IsAddInExist = false;
        }

        #endregion
        #region TargetName

        /// <summary>
        /// 入力した名称
        /// </summary>
        public string TargetName
        {
            // Starts from the selected kind's DefaultCreateName and is replaced whenever
            // SelectedType changes, discarding any text typed for the previous kind.
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TargetName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(ImportDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_TargetName));

        /// <summary>
        /// <see cref="TargetName"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_TargetName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnTargetNameChanged(e);
        }

        protected virtual void OnTargetNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region Target

        /// <summary>
        /// 既存情報に追加する場合の選択された対象
        /// </summary>
        public IImportItem Target
        {
            // Set to the first item of the selected kind on each kind change; the host reads it
            // when the add-to-existing mode is used.
            get { return (IImportItem)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Target.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(IImportItem), typeof(ImportDialog),
                new PropertyMetadata(null, OnPropertyChanged_Target));

        /// <summary>
        /// <see cref="Target"/>の変更時に呼ばれるデリゲート
        /// </summary>
        /// <param name="d">変更の発生したオブジェクト</param>
        /// <param name="e">イベントに関する情報</param>
        private static void OnPropertyChanged_Target(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImportDialog obj)
                obj.OnTargetChanged(e);
        }

        protected virtual void OnTargetChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Looked up from App.LS each time it is read, using the key "Dialog.Import".
        /// </summary>
        public object Title => App.LS["Dialog.Import"];

        #region Method

        /// <summary>
        /// Builds one ImportType per kind in a fixed order: Ladder, SubLadder, CFunction, VarList,
        /// VarInitial, VarMonitor, VarCsv. The items of each kind come from the project at call
        /// time, so a rebuild picks up project changes.
        /// </summary>
        private void InitializeTypeList()
        {
            List<ImportType> extypelst = new List<ImportType>();
            ImportType extype = null;
            var pro = App.MC.Pro;

            // Ladders
            extype = new ImportType(Enum_ImportType.Ladder);
            // The kind is added to the list before its items are filled in; the list holds the
            // same object, so items added afterwards still appear.
            extypelst.Add(extype);
            // One Entity item per entry in pro.Lads; a project without any gives the kind an empty
            // Items list.
            foreach (var lad in pro.Lads)
                extype.Items.Add(new ImportItem(Enum_ImportItem.Entity, extype, lad));

            // SubLadder
            extype = new ImportType(Enum_ImportType.SubLadder);
            // SubLadder gets a single Create item with no entity instead of project contents, so
            // its Target is that placeholder item.
            extype.Items.Add(new ImportItem(Enum_ImportItem.Create, extype, null));
            extypelst.Add(extype);

            // CFunction
            extype = new ImportType(Enum_ImportType.CFunction);
            extypelst.Add(extype);
            foreach (var fbk in pro.Fbks)
                extype.Items.Add(new ImportItem(Enum_ImportItem.Entity, extype, fbk));

            // VarList
            extype = new ImportType(Enum_ImportType.VarList);
            extypelst.Add(extype);
            {
                // The list starts with an Upper item wrapping pro.VES.All, followed by one Entity
                // item for each index from 0 to UserCount minus 1.
                var impit_user = new ImportItem(Enum_ImportItem.Upper, extype, pro.VES.All);
                extype.Items.Add(impit_user);
                for (int i = 0; i < pro.VES.UserCount; i++)
                {
                    var exit_user = new ImportItem(Enum_ImportItem.Entity, extype, pro.VES.GetUser(i));
                    extype.Items.Add(exit_user);
                }
            }

            // VarInitial
            extype = new ImportType(Enum_ImportType.VarInitial);
            extypelst.Add(extype);
            for (int i = 0; i < pro.VIS.Count; i++)
            {
                var val_init = pro.VIS[i];
                // The first entry becomes Upper and the rest Entity; with Count 3 the items are
                // Upper, Entity, Entity, and with Count 0 the kind has no items.
                var exit_init = new ImportItem(i == 0 ? Enum_ImportItem.Upper : Enum_ImportItem.Entity, extype, val_init);
                extype.Items.Add(exit_init);
            }

            // VarMonitor
            extype = new ImportType(Enum_ImportType.VarMonitor);
            extypelst.Add(extype);
            for (int i = 0; i < pro.VMS.Count; i++)
            {
                var val_moni = pro.VMS[i];
                // Same Upper-then-Entity layout as VarInitial, built from pro.VMS.
                var exit_moni = new ImportItem(i == 0 ? Enum_ImportItem.Upper : Enum_ImportItem.Entity, extype, val_moni);
                extype.Items.Add(exit_moni);
            }

            // VarCsvPath
            extype = new ImportType(Enum_ImportType.VarCsv);
            extypelst.Add(extype);
            {
                // Only the first element of pro.VPS is read; each of its entries becomes an Entity
                // item.
                var vpl = pro.VPS[0];
                for (int i = 0; i < vpl.Count; i++)
                {
                    var path_files = vpl[i];
                    var exit_files = new ImportItem(Enum_ImportItem.Entity, extype, path_files);
                    extype.Items.Add(exit_files);
                }
            }

            // Assigning the list first selects its first kind through OnTypeListChanged; the next
            // line then replaces that choice with the kind matching SelectedTypePreview, or with
            // null if no kind matches.
            TypeList = extypelst;
            // The kinds are new objects on every rebuild, so this assignment always counts as a
            // change and resets Target, TargetName and the mode flags, dropping edits from an
            // earlier showing.
            SelectedType = TypeList.FirstOrDefault(_extype => _extype.E == SelectedTypePreview);
            if (SelectedType != null)
                SelectedTypePreview = SelectedType.E;
        }

        // 多数ファイルを受理するための
        public string[] SplitFileNames(string filepath)
        {
            // Undoes the join done in BN_File_Click: "a.c;b.h" gives two names, and a single path
            // without a semicolon gives a one-element array.
            return filepath.Split(';');
        }

        #endregion

        #region Event

        /// <summary>
        /// 【はい】ボタンのイベントハンドラ
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 【いいえ】ボタンのイベントハンドラ
        /// </summary>
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Passes this dialog as the sender together with the button's event data; the host is
            // expected to read the dialog's properties from the sender.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Same as Yes, for the cancel path.
            No?.Invoke(this, e);
        }

        private void BN_File_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // The file filter and the multiselect setting depend on the selected kind's E value.
            if (SelectedType.E == Enum_ImportType.CFunction)
            {
                // A single filter entry whose pattern covers .c, .h and .o together; this is the
                // only branch that allows several files.
                ofd.Filter = $"{Common.Properties.Resources.CFile}(*.c);{Common.Properties.Resources.HFile}(*.h);{Common.Properties.Resources.OFile}(*.o)|*.c;*.h;*.o";
                ofd.Multiselect = true;
            }
            else if (SelectedType.E == Enum_ImportType.VarCsv)
            {
                // Filter entries are label and pattern pairs separated by bars, giving three
                // choices here; the first entry, csv, is the default shown.
                ofd.Filter = $"{Common.Properties.Resources.CsvFile}|*.csv|{Common.Properties.Resources.TxtFile}|*.txt|{Common.Properties.Resources.ZippedFile}(*.7z)|*.7z";
                ofd.Multiselect = false;
            }
            else if (SelectedType.E == Enum_ImportType.Ladder)
            {
                ofd.Filter = $"{Common.Properties.Resources.CsvFile}|*.csv|{Common.Properties.Resources.TxtFile}|*.txt|{Common.Properties.Resources.JsonFile}|*.json";
                ofd.Multiselect = false;
            }
            else if (SelectedType.E == Enum_ImportType.SubLadder)
            {
                ofd.Filter = $"{Common.Properties.Resources.TxtFile}|*.txt";
                ofd.Multiselect = false;
            }
            else
            {
                // Covers every kind not matched above, such as VarList, VarInitial and VarMonitor.
                ofd.Filter = $"{Common.Properties.Resources.CsvFile}|*.csv|{Common.Properties.Resources.TxtFile}|*.txt";
                ofd.Multiselect = false;
            }

            // ShowDialog returns a nullable bool; comparing with true treats cancel and null alike
            // and leaves FilePath unchanged.
            if (ofd.ShowDialog() == true)
            {
                // Several chosen files are joined with a semicolon, the separator that
                // SplitFileNames splits on; a single file chosen under multiselect yields a path
                // with no separator.
                if (ofd.Multiselect == true)
                    FilePath = string.Join(";", ofd.FileNames);
                else
                    FilePath = ofd.FileName;
            }
        }

        #endregion

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first so normal property-change handling still happens before the
            // extra check.
            base.OnPropertyChanged(e);

            // Reacts only to the hidden-to-shown transition of IsVisible; hiding the dialog does
            // nothing, and each showing rebuilds the list.
            if (e.Property == IsVisibleProperty
                && !(bool)e.OldValue && (bool)e.NewValue)
            {
                InitializeTypeList();
            }
        }
    }
}
