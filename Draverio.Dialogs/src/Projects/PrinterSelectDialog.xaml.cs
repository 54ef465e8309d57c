/*
 * A print-selection dialog that groups the current project's printable content into categories,
 * each holding items with an export tick. Every time the dialog turns visible, InitializeTypeList
 * rebuilds all categories from the project and keeps the ticks of items whose Data is still
 * present. Assigning the new TypeList fires OnTypeListChanged, which reselects a category, and
 * InitializeTypeList then reselects by SelectedTypePreview. The select-all and clear buttons
 * change only the selected category's items. The Yes, No and Preview buttons only raise events, so
 * the host decides what each one does.
 */
namespace Draverio.Dialogs.Projects
{
    using Draverio.Common;
    using Draverio.Common.Dialogs;
    using Draverio.Dialogs.Projects.Exports;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.FuncBlocks;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Dialogs.Printers;
    using Draverio.Dialogs.Projects.Printers;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// PrinterSelectDialog 的交互逻辑
    /// </summary>
    public partial class PrinterSelectDialog : IDialog, IDisposable
    {
        public PrinterSelectDialog()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
        }

        public IEnumerable<IPrintType> TypeList
        {
            // The setter is protected, so outside code reads the list but replaces it only through
            // InitializeTypeList. The default is an empty array, so before the first opening the
            // list is empty rather than null.
            get { return (IEnumerable<IPrintType>)GetValue(TypeListProperty); }
            protected set { SetValue(TypeListProperty, value); }
        }
        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(IEnumerable<IPrintType>), typeof(PrinterSelectDialog), new PropertyMetadata(new IPrintType[] { }, new PropertyChangedCallback(OnPropertyChanged_TypeList)));
        private static void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrinterSelectDialog)
                ((PrinterSelectDialog)d).OnTypeListChanged(e);
        }
        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old SelectedType belongs to the replaced list, so the entry with the same E is
            // looked up in the new list. If no entry matches, or the list is null, SelectedType
            // becomes null.
            if (SelectedType != null)
            {
                SelectedType = TypeList?.FirstOrDefault(_type => _type.E == SelectedType.E);
            }
            else
            {
                // With no earlier selection, the first category is taken, which is the ladder
                // category when the list comes from InitializeTypeList.
                SelectedType = TypeList?.FirstOrDefault();
            }
        }

        public IPrintType SelectedType
        {
            get { return (IPrintType)GetValue(SelectedTypeProperty); }
            set { SetValue(SelectedTypeProperty, value); }
        }
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(IPrintType), typeof(PrinterSelectDialog), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_SelectedType)));
        private static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrinterSelectDialog)
                ((PrinterSelectDialog)d).OnSelectedTypeChanged(e);
        }
        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e) { }

        public Enum_PrintType SelectedTypePreview
        {
            get { return (Enum_PrintType)GetValue(SelectedTypePreviewProperty); }
            set { SetValue(SelectedTypePreviewProperty, value); }
        }
        public static readonly DependencyProperty SelectedTypePreviewProperty =
            DependencyProperty.Register("SelectedTypePreview", typeof(Enum_PrintType), typeof(PrinterSelectDialog), new PropertyMetadata(Enum_PrintType.Program, new PropertyChangedCallback(OnPropertyChanged_SelectedTypePreview)));
        private static void OnPropertyChanged_SelectedTypePreview(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrinterSelectDialog)
                ((PrinterSelectDialog)d).OnSelectedTypePreviewChanged(e);
        }
        protected virtual void OnSelectedTypePreviewChanged(DependencyPropertyChangedEventArgs e) { }
        
        /// <summary>
        /// Categories are built in a fixed order: Program, FuncBlock, ElemList, InitList, MoniList,
        /// Chart. Each category is created even when it gets no items. Ticks carry over per
        /// category: an item is ticked only if the previous list's category with the same E held a
        /// ticked item with the same Data.
        /// </summary>
        public void InitializeTypeList()
        {
            var types = new List<PrintType>();
            var type = default(PrintType);
            var item = default(IPrintItem);

            var oldType = SelectedType;
            var proj = App.MC.Pro;

            type = new PrintType(Enum_PrintType.Program);
            // The previous list is looked up before TypeList is replaced at the end of the method,
            // so ticks from the last opening stay readable while the new items are built.
            var oldtype_ctl = TypeList?.FirstOrDefault(_oldtype => _oldtype.E == Enum_PrintType.Program);
            types.Add(type);
            foreach (var lad in proj.Lads)
            {
                var printitem = new PrintItem(Enum_PrintItem.None, type, lad);
                type.Items.Add(printitem);
                // For example, if ladders A and B were ticked and ladder C was added since, A and
                // B stay ticked, C starts unticked, and a deleted ladder simply drops out.
                printitem.IsExport = oldtype_ctl?.Items?.FirstOrDefault(
                    _olditem => _olditem.Data == lad && _olditem.IsExport) != null;
            }

            type = new PrintType(Enum_PrintType.FuncBlock);
            var oldtype_fbk = TypeList?.FirstOrDefault(_oldtype => _oldtype.E == Enum_PrintType.FuncBlock);
            types.Add(type);
            foreach (var fbk in proj.Fbks)
            {
                var printitem = new PrintItem(Enum_PrintItem.None, type, fbk);
                type.Items.Add(printitem);
                printitem.IsExport = oldtype_fbk?.Items?.FirstOrDefault(
                    _olditem => _olditem.Data == fbk && _olditem.IsExport) != null;
            }

            type = new PrintType(Enum_PrintType.ElemList);
            var oldtype_val_all = TypeList?.FirstOrDefault(_oldtype => _oldtype.E == Enum_PrintType.ElemList);
            types.Add(type);


            // The whole-variable entry is the DefaultTable item and goes first, ahead of the per-user
            // elements below. UserCount of zero leaves only this entry.
            item = new PrintItem(Enum_PrintItem.DefaultTable, type, proj.VES.All);
            type.Items.Add((PrintItem)item);
            ((PrintItem)item).IsExport = null != oldtype_val_all?.Items?.FirstOrDefault(
                _olditem => _olditem.Data == proj.VES.All && _olditem.IsExport);

            // Per-user elements are fetched by index from 0 to UserCount minus one and follow the
            // DefaultTable entry in that order.
            for (int i = 0; i < proj.VES.UserCount; i++)
            {
                var valelem = proj.VES.GetUser(i);
                var printitem = new PrintItem(Enum_PrintItem.None, type, valelem);
                type.Items.Add(printitem);
                printitem.IsExport = oldtype_val_all?.Items?.FirstOrDefault(
                    _olditem => _olditem.Data == valelem && _olditem.IsExport) != null;
            }

            type = new PrintType(Enum_PrintType.InitList);
            var oldtype_val_init = TypeList?.FirstOrDefault(_oldtype => _oldtype.E == Enum_PrintType.InitList);
            types.Add(type);
            for (int i = 0; i < proj.VIS.Count; i++)
            {
                var valinitlist = proj.VIS[i];
                // Only the first list, index 0, is marked DefaultTable. The rest are None, so an empty
                // VIS yields a category with no items.
                var printitem = new PrintItem(i == 0 ? Enum_PrintItem.DefaultTable : Enum_PrintItem.None, type, valinitlist);
                type.Items.Add(printitem);
                printitem.IsExport = oldtype_val_init?.Items?.FirstOrDefault(
                    _olditem => _olditem.Data == valinitlist && _olditem.IsExport) != null;
            }

            type = new PrintType(Enum_PrintType.MoniList);
            var oldtype_val_moni = TypeList?.FirstOrDefault(_oldtype => _oldtype.E == Enum_PrintType.MoniList);
            types.Add(type);
            for (int i = 0; i < proj.VMS.Count; i++)
            {
                var valmoni = proj.VMS[i];
                var printitem = new PrintItem(i == 0 ? Enum_PrintItem.DefaultTable : Enum_PrintItem.None, type, valmoni);
                type.Items.Add(printitem);
                printitem.IsExport = oldtype_val_moni?.Items?.FirstOrDefault(
                    _olditem => _olditem.Data == valmoni && _olditem.IsExport) != null;
            }

            type = new PrintType(Enum_PrintType.Chart);
            var oldtype_path = TypeList?.FirstOrDefault(_oldtype => _oldtype.E == Enum_PrintType.Chart);
            types.Add(type);
            // Only the first path list in VPS supplies Chart items. Each entry of that list
            // becomes one item.
            var pathlist = proj.VPS[0];
            for (int i = 0; i < pathlist.Count; i++)
            {
                var pathitem = pathlist[i];
                var printitem = new PrintItem(Enum_PrintItem.None, type, pathitem);
                type.Items.Add(printitem);
                printitem.IsExport = oldtype_path?.Items?.FirstOrDefault(
                    _olditem => _olditem.Data == pathitem && _olditem.IsExport) != null;
            }

            // Setting TypeList runs OnTypeListChanged, which sets a selection first. The next line
            // then overrides that selection.
            TypeList = types;

            // SelectedTypePreview defaults to Program, so the first opening shows the ladder
            // category. Every category is always created, so this match normally succeeds.
            SelectedType = TypeList.FirstOrDefault(_extype => _extype.E == SelectedTypePreview);
            if (SelectedType != null)
                SelectedTypePreview = SelectedType.E;
        }
        
        /// <summary>
        /// The dialog title is a fixed resource string and does not depend on the selection.
        /// </summary>
        public object Title { get { return Draverio.Common.Properties.Resources.Print_PageName_Selection; } }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event RoutedEventHandler Preview;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised with the dialog as sender and the button's routed args. With no
            // handler attached, the click does nothing.
            if (Yes != null) Yes(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) No(this, e);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The list is rebuilt only on the change from hidden to visible. Hiding the dialog
            // keeps the current list and ticks, and each reopening rebuilds from the project as it
            // is at that moment.
            if (e.Property == UIElement.IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue)
		    {
                InitializeTypeList();
            }
        }

        private void BN_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // With no category selected, nothing is changed.
            if (SelectedType == null) return;
            foreach (var item in SelectedType.Items)
            {
                // Only the shown category is ticked. Items in the other categories keep their
                // state.
                item.IsExport = true;
            }
        }

        private void BN_Clear_Click(object sender, RoutedEventArgs e)
        {
            // As with select-all, only the selected category's items are cleared.
            if (SelectedType == null) return;
            foreach (var item in SelectedType.Items)
            {
                item.IsExport = false;
            }
        }

        private void BN_Config_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BN_Preview_Click(object sender, RoutedEventArgs e)
        {
            // Preview is only announced through this event. The dialog builds no preview itself.
            if (Preview != null) Preview(this, e);
        }
    }
}
