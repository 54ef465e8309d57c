/*
 * Builds, each time the control becomes visible, a list of import kinds from the project returned
 * by App.MC.Pro, each kind holding that project's entries as items. The user then picks a kind, a
 * target entry, one of three modes and one or more files before the control raises Yes or No.
 * Choosing a kind through SelectedType resets Target, TargetName and the mode flags from that
 * kind's first item and its capabilities. The three mode flags clear each other through their
 * change callbacks, so at most one is true at a time. SelectedTypePreview decides which kind is
 * chosen when the list is rebuilt, and BN_File_Click fills FilePath, which SplitFileNames splits
 * back into paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Dialogs.Imports;

using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;

using Draverio.Common.Programs.Values;

using Draverio.Dialogs.Projects.Imports;

using CommonResources = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Projects
{
    public partial class ImportDialog : UserControl, IDialog
    {
        /// <summary>
        /// Loads the XAML-defined content; TypeList stays empty until the control is first shown.
        /// </summary>
        public ImportDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to an empty array; assigning a new sequence runs OnTypeListChanged, which
        /// selects its first kind.
        /// </summary>
        public IEnumerable<IImportType> TypeList
        {
            get => (IEnumerable<IImportType>)GetValue(TypeListProperty);
            set => SetValue(TypeListProperty, value);
        }

        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(IEnumerable<IImportType>), typeof(ImportDialog),
                new PropertyMetadata(new IImportType[0], OnPropertyChanged_TypeList));

        static void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnTypeListChanged(e); }

        /// <summary>
        /// A null or empty list gives a null SelectedType. InitializeTypeList replaces this choice
        /// right afterwards with the kind matching SelectedTypePreview.
        /// </summary>
        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
            => SelectedType = TypeList?.FirstOrDefault();

        public IImportType SelectedType
        {
            get => (IImportType)GetValue(SelectedTypeProperty);
            set => SetValue(SelectedTypeProperty, value);
        }

        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(IImportType), typeof(ImportDialog),
                new PropertyMetadata(null, OnPropertyChanged_SelectedType));

        static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnSelectedTypeChanged(e); }

        /// <summary>
        /// Runs on every change of SelectedType, including a change to null. InitializeTypeList
        /// creates new ImportType objects each time, so each showing re-runs this and discards the
        /// previous Target, TargetName and mode choice.
        /// </summary>
        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Target becomes null when the kind is null or has no items; TargetName becomes null
            // when the kind is null.
            Target = SelectedType?.Items?.FirstOrDefault();
            TargetName = SelectedType?.DefaultCreateName;

            // Picks the first mode the kind allows, in the order keep origin, create, add in
            // existing, and setting that flag true clears the other two through its own callback.
            // Example: CanKeepOrigin false, CanCreate true and CanAddInExist true give IsCreate
            // true and the other two false.
            if (SelectedType?.CanKeepOrigin ?? false)
            {
                IsKeepOrigin = true;
            }
            else if (SelectedType?.CanCreate ?? false)
            {
                IsCreate = true;
            }
            else if (SelectedType?.CanAddInExist ?? false)
            {
                IsAddInExist = true;
            }
            else IsKeepOrigin = IsCreate = IsAddInExist = false;
        }

        /// <summary>
        /// Not used by any change callback; InitializeTypeList matches it against each kind's E to
        /// choose the kind on each showing.
        /// </summary>
        public Enum_ImportType SelectedTypePreview
        {
            get => (Enum_ImportType)GetValue(SelectedTypePreviewProperty);
            set => SetValue(SelectedTypePreviewProperty, value);
        }

        /// <summary>
        /// This defaults to Program, so the first showing opens on the ladder type when it exists.
        /// </summary>
        public static readonly DependencyProperty SelectedTypePreviewProperty =
            DependencyProperty.Register("SelectedTypePreview", typeof(Enum_ImportType), typeof(ImportDialog),
                new PropertyMetadata(Enum_ImportType.Program, OnPropertyChanged_SelectedTypePreview));

        static void OnPropertyChanged_SelectedTypePreview(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnSelectedTypePreviewChanged(e); }

        protected virtual void OnSelectedTypePreviewChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Holds one path, or for multi-select several paths joined with ';'. InitializeTypeList
        /// does not reset it, so it keeps its value across showings.
        /// </summary>
        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }

        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(ImportDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_FilePath));

        static void OnPropertyChanged_FilePath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnFilePathChanged(e); }

        protected virtual void OnFilePathChanged(DependencyPropertyChangedEventArgs e)
        { }

        public bool IsCreate
        {
            get => (bool)GetValue(IsCreateProperty);
            set => SetValue(IsCreateProperty, value);
        }

        /// <summary>
        /// Defaults to true, so create is the selected mode before any kind is chosen, while the
        /// other two flags default to false.
        /// </summary>
        public static readonly DependencyProperty IsCreateProperty =
            DependencyProperty.Register("IsCreate", typeof(bool), typeof(ImportDialog),
                new PropertyMetadata(true, OnPropertyChanged_IsCreate));

        static void OnPropertyChanged_IsCreate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnIsCreateChanged(e); }

        /// <summary>
        /// Only a change to true acts: it clears the other two flags, whose callbacks then see
        /// false and do nothing, so the chain stops after one level. Turning a flag off never turns
        /// another on.
        /// </summary>
        protected virtual void OnIsCreateChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsCreate)
            {
                IsAddInExist = false;
                IsKeepOrigin = false;
            }
        }

        public bool IsAddInExist
        {
            get => (bool)GetValue(IsAddInExistProperty);
            set => SetValue(IsAddInExistProperty, value);
        }

        public static readonly DependencyProperty IsAddInExistProperty =
            DependencyProperty.Register("IsAddInExist", typeof(bool), typeof(ImportDialog),
                new PropertyMetadata(false, OnPropertyChanged_IsAddInExist));

        static void OnPropertyChanged_IsAddInExist(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnIsAddInExistChanged(e); }

        /// <summary>
        /// Same exclusive rule as OnIsCreateChanged, here clearing create and keep origin.
        /// </summary>
        protected virtual void OnIsAddInExistChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsAddInExist)
            {
                IsCreate = false;
                IsKeepOrigin = false;
            }
        }

        public bool IsKeepOrigin
        {
            get => (bool)GetValue(IsKeepOriginProperty);
            set => SetValue(IsKeepOriginProperty, value);
        }

        public static readonly DependencyProperty IsKeepOriginProperty =
            DependencyProperty.Register("IsKeepOrigin", typeof(bool), typeof(ImportDialog),
                new PropertyMetadata(false, OnPropertyChanged_IsKeepOrigin));

        static void OnPropertyChanged_IsKeepOrigin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnIsKeepOriginChanged(e); }

        /// <summary>
        /// Same exclusive rule, here clearing create and add in existing.
        /// </summary>
        protected virtual void OnIsKeepOriginChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsKeepOrigin)
            {
                IsCreate = false;
                IsAddInExist = false;
            }
        }

        public string TargetName
        {
            get => (string)GetValue(TargetNameProperty);
            set => SetValue(TargetNameProperty, value);
        }

        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(ImportDialog),
                new PropertyMetadata(string.Empty, OnPropertyChanged_TargetName));

        static void OnPropertyChanged_TargetName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnTargetNameChanged(e); }

        protected virtual void OnTargetNameChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Set to the chosen kind's first item on each kind change, so the user's earlier pick is
        /// lost when the kind changes.
        /// </summary>
        public IImportItem Target
        {
            get => (IImportItem)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(IImportItem), typeof(ImportDialog),
                new PropertyMetadata(null, OnPropertyChanged_Target));

        static void OnPropertyChanged_Target(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is ImportDialog t) t.OnTargetChanged(e); }

        protected virtual void OnTargetChanged(DependencyPropertyChangedEventArgs e)
        { }

        public object Title => App.LS["Dialog.Import"];

        /// <summary>
        /// Rebuilds six kinds from the current project state in the order Program, FuncBlock,
        /// ElemList, InitList, MoniList, Chart, and assigns them together at the end. It runs on
        /// each hidden-to-visible transition, so project entries added since the last showing
        /// appear.
        /// </summary>
        private void InitializeTypeList()
        {
            List<ImportType> types = new List<ImportType>();

            // Reused for each kind; the loops below add items to whichever kind it last pointed
            // to.
            ImportType newtype = null;

            // Init Ladder

            var proj = App.MC.Pro;

            newtype = new ImportType(Enum_ImportType.Program);
            types.Add(newtype);

            // Adds one None item per entry of proj.Lads, in enumeration order. An empty collection
            // leaves the kind with no items, and choosing it then gives a null Target.
            foreach (var _ in proj.Lads)
            {
                newtype.Items.Add(new ImportItem(Enum_ImportItem.None, newtype, _));
            }

            // Init FuncBlock

            newtype = new ImportType(Enum_ImportType.FuncBlock);
            types.Add(newtype);

            foreach (var _ in proj.Fbks)
            {
                newtype.Items.Add(new ImportItem(Enum_ImportItem.None, newtype, _));
            }

            // Init Values

            newtype = new ImportType(Enum_ImportType.ElemList);
            types.Add(newtype);

            {
                // The "all values" entry is always the first item of this type and is marked
                // DefaultTable. The user value entries follow in index order as None items.
                var ves = new ImportItem(Enum_ImportItem.DefaultTable, newtype, proj.VES.All);
                newtype.Items.Add(ves);

                // Example: a UserCount of 2 gives three items: the DefaultTable entry for
                // proj.VES.All, then GetUser(0) and GetUser(1).
                for (int i = 0; i < proj.VES.UserCount; i++)
                {
                    var eb = proj.VES.GetUser(i);

                    var eve = new ImportItem(Enum_ImportItem.None, newtype, eb);
                    newtype.Items.Add(eve);
                }
            }

            newtype = new ImportType(Enum_ImportType.InitList);
            types.Add(newtype);

            // Example: a VIS.Count of 3 gives the items DefaultTable, None, None; a count of 0
            // leaves the kind empty.
            for (int i = 0; i < proj.VIS.Count; i++)
            {
                var vil = proj.VIS[i];

                // Only the first init list gets DefaultTable. Every later list is marked None.
                var vie = new ImportItem(i == 0 ? Enum_ImportItem.DefaultTable : Enum_ImportItem.None, newtype, vil);
                newtype.Items.Add(vie);
            }

            newtype = new ImportType(Enum_ImportType.MoniList);
            types.Add(newtype);

            for (int i = 0; i < proj.VMS.Count; i++)
            {
                var vml = proj.VMS[i];

                // The same rule applies here: the first monitor list is DefaultTable and the rest are
                // None.
                var vme = new ImportItem(i == 0 ? Enum_ImportItem.DefaultTable : Enum_ImportItem.None, newtype, vml);
                newtype.Items.Add(vme);
            }

            newtype = new ImportType(Enum_ImportType.Chart);
            types.Add(newtype);

            {
                // Path items come only from the first element of VPS, one None item per entry.
                var vpl = proj.VPS[0];

                // Only proj.VPS[0] is read, so VPS must hold at least one element whenever the
                // control is shown.
                for (int i = 0; i < vpl.Count; i++)
                {
                    var vpi = vpl[i];

                    var vpe = new ImportItem(Enum_ImportItem.None, newtype, vpi);
                    newtype.Items.Add(vpe);
                }

                // Runs only after all six kinds are filled. It first triggers OnTypeListChanged,
                // which selects the Program kind, and the next line then replaces that selection.
                TypeList = types;
                // On the first showing the preview is Program, so the ladder kind is chosen. If no
                // kind's E matches, SelectedType becomes null and OnSelectedTypeChanged clears
                // Target, TargetName and all three mode flags.
                SelectedType = TypeList.FirstOrDefault(_extype => _extype.E == SelectedTypePreview);

                if (SelectedType != null) SelectedTypePreview = SelectedType.E;
            }
        }

        /// <summary>
        /// Splits on ';', the separator BN_File_Click uses for multiple files. Example: "a.c;b.h"
        /// gives two paths, a single path gives a one-element array, and an empty string gives one
        /// empty element.
        /// </summary>
        public string[] SplitFileNames(string filepath)
            => filepath.Split(';');

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Raises Yes with this control as sender and the button's event args; with no handlers
        /// attached, nothing happens.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
            => Yes?.Invoke(this, e);

        private void BN_No_Click(object sender, RoutedEventArgs e)
            => No?.Invoke(this, e);

        /// <summary>
        /// Builds the file filter from the chosen kind; only FuncBlock allows several files to be
        /// picked.
        /// </summary>
        private void BN_File_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();

            if (SelectedType.E == Enum_ImportType.FuncBlock)
            {
                // Forms a single filter entry whose description names all three file kinds and
                // whose pattern shows .c, .h and .o files together.
                dialog.Filter = $"{CommonResources.CFile}(*.c);" +
                                $"{CommonResources.HFile}(*.h);" +
                                $"{CommonResources.OFile}(*.o)|*.c;*.h;*.o";
                dialog.Multiselect = true;
            }
            else if (SelectedType.E == Enum_ImportType.Chart)
            {
                // Forms three separate filter entries, each a description followed by its pattern
                // after '|'. The user switches between them, and the first entry is selected by
                // default.
                dialog.Filter = $"{CommonResources.CsvFile}|*.csv|" +
                                $"{CommonResources.TxtFile}|*.txt|" +
                                $"{CommonResources.ZippedFile}(*.7z)|*.7z";
                dialog.Multiselect = false;
            }
            else if (SelectedType.E == Enum_ImportType.Program)
            {
                dialog.Filter = $"{CommonResources.CsvFile}|*.csv|" +
                                $"{CommonResources.TxtFile}|*.txt|" +
                                $"{CommonResources.JsonFile}|*.json";
                dialog.Multiselect = false;
            }
            else
            {
                // Every other kind, including the three list kinds, offers only csv and txt
                // entries.
                dialog.Filter = $"{CommonResources.CsvFile}|*.csv|" +
                                $"{CommonResources.TxtFile}|*.txt";
                dialog.Multiselect = false;
            }

            // ShowDialog returns a nullable bool, so only a confirmed choice updates FilePath;
            // cancelling keeps the previous value.
            if (dialog.ShowDialog() == true)
            {
                // Example: picking a.c and b.h stores their full paths as "a.c;b.h", which
                // SplitFileNames splits again.
                if (dialog.Multiselect) FilePath = string.Join(";", dialog.FileNames);
                else FilePath = dialog.FileName;
            }
        }

        /// <summary>
        /// Calls the base first so normal property handling still runs.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Reacts only when IsVisible goes from false to true; hiding the control or changing
            // other properties does nothing here.
            if (e.Property == IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue)
            {
                InitializeTypeList();
            }
        }
    }
}
